/*
 * Hip-hop counterpart of the ballet animation data with its own clip lists: the basic list holds
 * only the idle clip, and poses come from m_PoseData through GetRandomIndex.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenmeNia;

namespace Game
{
    public class GameDressHiphopAnimationData : GameSceneRoleAnimatorDataBase
    {
        protected override void Init()
        {
            // With a single basic clip, Random.Range(0, 1) below is always 0, so every non-pose
            // step returns idle.
            m_basicData = new List<CCAnimationData>() { GameAnimatorData.CA_Dressup_Hiphop_Idle };

            m_PoseData = new List<CCAnimationData>{
                GameAnimatorData.CA_Dressup_Hiphop_Pose03,
                GameAnimatorData.CA_Dressup_Hiphop_Pose03
            };
        }

        public override CCAnimationData GetNextAnimData()
        {
            if (m_RandomCount <= 0)
            {
                // Gives 4 to 6 basic steps between poses, since the int upper bound is exclusive.
                m_RandomCount = Random.Range(4, 7);
                //随机选出一个动画作用于角色
                int r = GetRandomIndex();
                return m_PoseData[r];
            }
            else
            {
                m_RandomCount--;
                int aniIndex = Random.Range(0, m_basicData.Count);
                return m_basicData[aniIndex];
            }
        }
    }
}
