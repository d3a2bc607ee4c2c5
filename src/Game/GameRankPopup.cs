/*
 * Rank popup with a separate grid for each role. Show and Hide move and scale it with LeanTween.
 * Show points the ScrollRect at the current role's grid. Init builds 100 rows for each role from
 * the rank data plus a player row, then shifts each grid so the player's row is near view.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using TabTale;
using ZenmeNia;
using UnityEngine.UI;

namespace Game
{
	public class GameRankPopup : GameView
	{
		[SerializeField] GameObject m_ItemPrefabs;
		[SerializeField] GridLayoutGroup m_GridHiphop;
		[SerializeField] GridLayoutGroup m_GridBallet;
		[SerializeField] Transform m_StartTrans;
		[SerializeField] Text m_Title;
		[SerializeField] ScrollRect m_ScrollRect;
		[SerializeField] public GameObject m_Mask;

		[Inject]
		public GameGlobalData globalData { get; set; }
		/// <summary>
		/// This empty override keeps base Start from running.
		/// </summary>
		protected override void Start () { }

		public void Show() {
			m_Mask.SetActive (true);
			m_Title.text = string.Format ("{0} Top Rank", globalData.curRole);
			// Cancels a running Hide, so its onComplete cannot zero the grids after Show.
			LeanTween.cancel (gameObject);
			LeanTween.moveLocal (gameObject, Vector3.zero, 0.3f);
			LeanTween.scale (gameObject, Vector3.one, 0.3f);

			// Any role other than Ballet uses the hip-hop grid.
			if (globalData.curRole == GameRoleID.Ballet) {
				m_ScrollRect.content = m_GridBallet.GetComponent<RectTransform> ();
				m_GridBallet.transform.localScale = Vector3.one;
			} else {
				Debug.LogError (m_GridHiphop);
				m_ScrollRect.content = m_GridHiphop.GetComponent<RectTransform> ();
				m_GridHiphop.transform.localScale = Vector3.one;
			}

		}
		public void Hide() {
			LeanTween.cancel (gameObject);
			LeanTween.moveLocal (gameObject, m_StartTrans.localPosition, 0.3f);
			// Grids and mask are hidden only once the shrink ends.
			LeanTween.scale (gameObject, Vector3.zero, 0.3f).onComplete = delegate {
				m_GridHiphop.transform.localScale = Vector3.zero;
				m_GridBallet.transform.localScale = Vector3.zero;
				m_Mask.SetActive (false);
			};
		}

		protected void Init () {
			// Grids stay disabled while rows are added and are enabled at the end of UpdateUI.
			m_GridHiphop.enabled = false;
			m_GridBallet.enabled = false;

			UpdateUI (GameRoleID.HipHop);
			UpdateUI (GameRoleID.Ballet);
		}

		void UpdateUI(GameRoleID pRoleID) {
			GameRoleDB tInfo = globalData.roleInfos (pRoleID);
			// Uses the stored rankData list itself, so the player row is added to the role's saved
			// data, not to a copy.
			List<GameRankItemData> tList = tInfo.rankData;
			GameRankItemData tData = new GameRankItemData ();
			tData.name = tInfo.name;
			tData.mainRole = true;
			// The player is ranked with a fixed 100 fans.
			tData.fans = 100;
			tData.headPath = string.Empty;
			tList.Add (tData);

			tList.Sort ();

			int tSelfIndex = 1;
			GameRankItemView tItemView;

			GridLayoutGroup tGrid = m_GridHiphop;
			if (pRoleID == GameRoleID.Ballet) {
				tGrid = m_GridBallet;
			}

			// Builds exactly 100 rows, so the list must hold at least 100 entries after the player
			// row is added.
			for (var i = 0; i < 100; i++) {
				tItemView = TallenorLoad.InstantiateOrCreate<GameRankItemView> (m_ItemPrefabs, tGrid.transform, TallenorLoad.TransStayOption.Non);
				string tIconPath = string.Empty;
				if (tList [i].mainRole) {
					tSelfIndex = i;
					tIconPath = string.Format ("{0}_{1}", pRoleID.ToString().ToLower(), "player");
				} else {
					tIconPath = string.Format ("{0}_{1}", pRoleID.ToString().ToLower(), tList [i].name);
				}
				tItemView.InitInfo (i + 1, tList [i]);
			}

			tGrid.enabled = true;
			// For example, a player at index 10 gives 10*70-400 = 300. If the player sorts past
			// row 100, tSelfIndex stays 1 and the value is -330.
			float tTransY = tSelfIndex * 70 - 400;
			tGrid.transform.SetLocal_Y(tTransY);
		}
	}
}
