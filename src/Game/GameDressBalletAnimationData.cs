/*
 * Chooses the ballet dress-up animations: after each randomly picked pose, GetNextAnimData returns
 * 4 to 6 random basic clips before the next pose.
 */
using UnityEngine;
using ZenmeNia;

namespace Game
{
    public class GameDressBalletAnimationData : GameSceneRoleAnimatorDataBase
    {
        protected override void Init()
        {
            base.Init();
        }

        public override CCAnimationData GetNextAnimData()
        {
            if (m_RandomCount <= 0)
            {
                // Random.Range with ints excludes the upper bound, so the countdown is 4, 5 or 6.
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
