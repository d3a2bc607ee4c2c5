/*
 * Supplies a repeating animation sequence: one pose, then two picks from the basic list, then
 * another pose, where each pose differs from the one before. The constructor calls the virtual
 * Init, so a subclass override runs before that subclass's own constructor body.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ZenmeNia;
namespace Game
{
    public class GameReplaceAnimationDataBase : IRelaceAnimationData
    {
		protected GameAnimatorData GameAnimatorData;
		protected List<GameAnimationDataModel> m_basicData;
		protected List<GameAnimationDataModel> m_PoseData;
		protected int m_RandomCount;
        protected int mOldIndex = -1;
		public GameReplaceAnimationDataBase()
		{
			GameAnimatorData = TallenorRoot.GetInstance<GameAnimatorData>();
			Init();
		}
		
		protected virtual void Init()
		{
			m_basicData = new List<GameAnimationDataModel>() {
				GameAnimatorData.replace_idle,
			};
            
            m_PoseData = new List<GameAnimationDataModel>() {
				GameAnimatorData.replace_pose1,
				GameAnimatorData.replace_pose2
            };
		}


        public virtual GameAnimationDataModel GetNextAnimData()
        {
            // m_RandomCount starts at 0, so the first call returns a pose and resets the count to
            // 2.
            if (m_RandomCount <= 0)
            {
                m_RandomCount = 2;
				int random = GetRandomIndex();
				return m_PoseData[random];
            }
            int _random = UnityEngine.Random.Range(0, m_basicData.Count);
			m_RandomCount--;
			return m_basicData[_random];
        }
        
        protected virtual int GetRandomIndex()
        {
            int _random = UnityEngine.Random.Range(0, m_PoseData.Count);
            // A repeat of the last pose index rerolls by recursion; with two poses they alternate
            // 0, 1, 0 or 1, 0, 1 after the first pick.
            if (_random != mOldIndex)
            {
                mOldIndex = _random;
            }
            else
            {
                _random = GetRandomIndex();
            }
            return _random;
        }
    }
}
