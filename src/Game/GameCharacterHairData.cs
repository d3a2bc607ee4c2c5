using UnityEngine;

namespace Game
{
	/// <summary>
	/// 保存头发的类型.
	/// </summary>
	public class GameCharacterHairData
	{
		/// <summary>
		/// 头发的下表index.
		/// </summary>
		public int m_Index = -1;
		
	}
}
