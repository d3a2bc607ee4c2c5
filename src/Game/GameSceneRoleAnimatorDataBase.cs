using System.Collections.Generic;
using ZenmeNia;

namespace Game
{
	/// <summary>
	/// Idle and pose picker for a scene's character: basic clips play between poses, and a pose
	/// comes every third call. Subclasses fill their own lists in Init.
	/// </summary>
	public class GameSceneRoleAnimatorDataBase : ISceneAnimationData
	{
		protected GameAnimatorData GameAnimatorData;
		protected List<CCAnimationData> m_basicData;
		protected List<CCAnimationData> m_PoseData;
		protected int m_RandomCount;
		protected int mOldIndex = -1;

		public GameSceneRoleAnimatorDataBase()
		{
			GameAnimatorData = TallenorRoot.GetInstance<GameAnimatorData>();
			Init();
		}

		/// <summary>
		/// The ballet dress-up idle and pose, which subclasses calling base.Init() start from.
		/// </summary>
		protected virtual void Init()
		{
			m_basicData = new List<CCAnimationData>()
			{
				GameAnimatorData.CA_Dressup_Ballet_Idle,
			};

			m_PoseData = new List<CCAnimationData>()
			{
				GameAnimatorData.CA_Dressup_Ballet_Pose01,
			};
		}

		public virtual CCAnimationData GetNextAnimData()
		{
			// Two basic animations are picked after each pose, so poses fall on every third call.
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

		/// <summary>
		/// Never returns the previous pose index twice in a row, unless there is only one pose.
		/// </summary>
		protected virtual int GetRandomIndex()
		{
			if (m_PoseData.Count <= 1)
			{
				mOldIndex = 0;
				return 0;
			}
			int _random = UnityEngine.Random.Range(0, m_PoseData.Count);
			if (_random != mOldIndex)
			{
				mOldIndex = _random;
			}
			else
			{
				// Draws again until the index differs from the last one.
				_random = GetRandomIndex();
			}
			return _random;
		}
	}
}
