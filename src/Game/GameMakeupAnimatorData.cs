/*
 * Picks the next face animation clip for the makeup scene. With LoopStandby set it always returns
 * the standby clip. Otherwise it returns a pose clip whenever m_RandomCount is zero or below and
 * resets the count to 2, so two basic clips follow each pose: pose, basic, basic, pose. Init fills
 * the two lists that GetNextAnimData reads.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class GameMakeupAnimatorData : GameSceneRoleAnimatorDataBase
    {
        public bool LoopStandby { get; set; }

        protected override void Init()
        {
            m_basicData = new List<CCAnimationData>()
            {
                GameAnimatorData.Face_standby,
            };

            // Both entries are the same clip, so any index into this list yields
            // Face_Expression03.
            m_PoseData = new List<CCAnimationData>()
            {
                GameAnimatorData.Face_Expression03,
                GameAnimatorData.Face_Expression03,
            };
        }

        public override CCAnimationData GetNextAnimData()
        {
            if (LoopStandby)
            {
                return m_basicData[0];
            }

            if (m_RandomCount <= 0)
            {
                m_RandomCount = 2;
                int m_PoseIndex = GetRandomIndex();
                return m_PoseData[m_PoseIndex];
            }
            else
            {
                m_RandomCount--;
                int m_BasicIndex = UnityEngine.Random.Range(0, m_basicData.Count);
                return m_basicData[m_BasicIndex];
            }
        }
    }
}
