using UnityEngine;

namespace Game
{
	/// <summary>
	/// Game scene stage data.
	/// </summary>
	public class GameSceneStageData
	{
		/// <summary>
		/// Identifies one stage as a category plus an index within that category.
		/// </summary>
		public DanceStageCategory m_Category;
		public int m_Index;
	}
}
