using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Photo booth idle and poses of the ballet dancer; the booth has no clips of its own, so it uses the dress-up ones.
    /// </summary>
    public class GamePhotoBalletAnimationData : GameSceneRoleAnimatorDataBase
    {
        protected override void Init()
        {
            m_basicData = new List<CCAnimationData>()
            {
                GameAnimatorData.CA_Dressup_Ballet_Idle
            };

            m_PoseData = new List<CCAnimationData>()
            {
                GameAnimatorData.CA_Dressup_Ballet_Pose01,
            };
        }
    }
}
