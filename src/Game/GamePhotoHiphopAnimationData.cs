using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Photo booth idle and poses of the hip-hop dancer; the booth has no clips of its own, so it uses the dress-up ones.
    /// </summary>
    public class GamePhotoHiphopAnimationData : GameSceneRoleAnimatorDataBase
    {
        protected override void Init()
        {
            m_basicData = new List<CCAnimationData>()
            {
                GameAnimatorData.CA_Dressup_Hiphop_Idle
            };

            m_PoseData = new List<CCAnimationData>()
            {
                GameAnimatorData.CA_Dressup_Hiphop_Pose01,
                GameAnimatorData.CA_Dressup_Hiphop_Pose02,
                GameAnimatorData.CA_Dressup_Hiphop_Pose03,
            };
        }
    }
}
