/*
 * Hip-hop animation set for the map. Init puts one idle clip in the basic list and lists Pose03
 * twice in the pose list, so whichever pose entry is chosen it is Pose03.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class GameMapHiphopAnimationData : GameSceneRoleAnimatorDataBase
    {

        protected override void Init()
        {
            //所有状态随机
            m_basicData = new List<CCAnimationData>()
            {
                GameAnimatorData.CA_Dressup_Hiphop_Idle
            };

            m_PoseData = new List<CCAnimationData>()
            {
                GameAnimatorData.CA_Dressup_Hiphop_Pose03,
                GameAnimatorData.CA_Dressup_Hiphop_Pose03,
            };
        }
    }
}
