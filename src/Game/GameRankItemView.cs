using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;

namespace Game
{
	/// <summary>
	/// One row of the fan ranking: rank, name and fans. A tap on a rival's row asks the map to play
	/// that rival's clip (RankIemVideoClickSignal); the map ignores the player's own row.
	/// </summary>
	public class GameRankItemView : TallenorUINormalButton
	{
		[SerializeField]
		private Text m_Rank;
		[SerializeField]
		private Text m_Name;
		[SerializeField]
		private Text m_Fans;

		[Inject]
		public RankIemVideoClickSignal rankItemVideoClick { get; set; }

		private int m_Index;
		private GameRankItemData m_Data;

		public void InitInfo(int rank, GameRankItemData data)
		{
			m_Index = rank - 1;
			m_Data = data;
			m_Rank.text = rank.ToString();
			m_Name.text = data.name;
			m_Fans.text = data.fans.ToString();
		}

		/// <summary>
		/// The game seeds ten rank clips per style (GameGlobalData.InitVideoData) for a hundred rows,
		/// so the rows take them in turn.
		/// </summary>
		protected override void OnClick()
		{
			rankItemVideoClick.Dispatch(m_Index % 10, m_Data.mainRole);
		}
	}
}
