/*
 * Shows a small rank board for the current role. Hip-hop and ballet each have their own panel, and
 * the panel is switched on role change. In Start each panel's name slots are filled from that
 * role's rank data plus an entry for the player. The merged list is sorted by fans, so the slots
 * read from the top.
 */
using UnityEngine;
using TabTale;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Game
{
	public class GameMiniRankView : GameView
	{
		[SerializeField] GameObject m_HipHop;
		[SerializeField] GameObject m_Ballet;

		[SerializeField] Text[] m_HipHopTop;
		[SerializeField] Text[] m_BalletTop;

		[Inject]
		public GameGlobalData globalData { get; set; }
		[Inject]
		public GameCurrentRoleChangeSignal curRoleChange { get; set; }

		protected override void AddListeners () {
			base.AddListeners ();
			curRoleChange.AddListener (OnRoleChange);
		}
		protected override void RemoveListeners () {
			curRoleChange.RemoveListener (OnRoleChange);
			base.RemoveListeners ();
		}

		protected override void Start ()
		{
			base.Start ();
			ShowRank (globalData.curRole);
			SetRankInfo ();
		} 

		void ShowRank (GameRoleID pID)
		{
			if (pID == GameRoleID.Ballet) {
				// Panels are hidden by zero scale, not deactivated. Any role other than Ballet
				// shows the hip-hop panel.
				m_HipHop.transform.localScale = Vector3.zero;
				m_Ballet.transform.localScale = Vector3.one;
			} else {
				m_HipHop.transform.localScale = Vector3.one;
				m_Ballet.transform.localScale = Vector3.zero;
			}
		}

		void OnRoleChange () {
			Debug.LogError (globalData.curRole);
			ShowRank (globalData.curRole);
		}

		void SetRankInfo ()
		{
			GameRoleDB tHipHopDB = globalData.roleInfos (GameRoleID.HipHop);
			GameRoleDB tBalletDB = globalData.roleInfos (GameRoleID.Ballet);
			GameRankItemData tItemData;

			// Copies rankData into a new list, so adding the player row leaves the stored list
			// unchanged.
			List<GameRankItemData> tHipHopList = new List<GameRankItemData>(tHipHopDB.rankData);
			tItemData = new GameRankItemData ();
			tItemData.name = tHipHopDB.name;
			tItemData.fans = tHipHopDB.fans;
			tItemData.mainRole = true;
			tHipHopList.Add (tItemData);
			// Sort uses GameRankItemData.CompareTo, most fans first.
			tHipHopList.Sort ();
			// Fills as many rows as there are Text slots. rankData must hold at least Length - 1
			// entries, since the player row adds one; for example, 5 slots need at least 4 rivals.
			for (var i = 0; i < m_HipHopTop.Length; i++) {
				m_HipHopTop [i].text = tHipHopList [i].name;
			}

			List<GameRankItemData> tBalletList = new List<GameRankItemData>(tBalletDB.rankData);
			tItemData = new GameRankItemData ();
			tItemData.name = tBalletDB.name;
			tItemData.fans = tBalletDB.fans;
			tItemData.mainRole = true;
			tBalletList.Add (tItemData);
			tBalletList.Sort ();
			for (var i = 0; i < m_BalletTop.Length; i++) {
				m_BalletTop [i].text = tBalletList [i].name;
			}
		}
	}
}
