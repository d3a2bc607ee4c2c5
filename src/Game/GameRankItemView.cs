using UnityEngine;
using UnityEngine.UI;

namespace Game
{
	/// <summary>
	/// One row of the fan ranking: rank, name and fans.
	/// </summary>
	public class GameRankItemView : MonoBehaviour
	{
		[SerializeField]
		private Text m_Rank;
		[SerializeField]
		private Text m_Name;
		[SerializeField]
		private Text m_Fans;

		public void InitInfo(int rank, GameRankItemData data)
		{
			m_Rank.text = rank.ToString();
			m_Name.text = data.name;
			m_Fans.text = data.fans.ToString();
		}
	}
}
