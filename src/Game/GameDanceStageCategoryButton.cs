/*
 * Category tab in the dance stage's scrolling list. Create instantiates the prefab under a parent
 * and fills it with data. A click dispatches a shared signal that every tab listens to: tabs whose
 * category ID matches the clicked one become selected, and all others deselect and switch to their
 * normal sprites.
 */
using TabTale;
using UnityEngine;
using ZenmeNia;
using Flurry = ZenmeNia.TallenorFlurry;
using UnityEngine.UI;

namespace Game
{
	/// <summary>
	/// 类型按钮
	/// </summary>
	public class GameDanceStageCategoryButton : TallenorScrollDragButton
	{
		private const string DefaultDressupCategoryPath = "DanceStage/DanceStage_CategoryPrefabs";

		public GameDanceStageCategoryData m_DanceStageCategoryData;

		private bool m_IsSelect;

		[SerializeField]
		private Image m_CategoryIcon;

		[SerializeField]
		private Image m_CategoryBG;

		public GameObject m_Tip;

		[Inject]
		public GameDanceStageCategoryBtnClickSignal danceStageCategoryBtnClick { get; set; }

		protected override void AddListeners ()
		{
			base.AddListeners ();
			danceStageCategoryBtnClick.AddListener (OnDanceStageCategoryBtnClick);
		}

		protected override void RemoveListeners ()
		{
			danceStageCategoryBtnClick.RemoveListener (OnDanceStageCategoryBtnClick);
			base.RemoveListeners ();
		}

		public static GameDanceStageCategoryButton Create (GameDanceStageCategoryData catergoryData, Transform parent)
		{
			GameDanceStageCategoryButton instance = TallenorLoad.Instantiate<GameDanceStageCategoryButton> (DefaultDressupCategoryPath, parent, TallenorLoad.TransStayOption.Non);
			instance.InitInfo (catergoryData);
			return instance;
		}

		private void InitInfo(GameDanceStageCategoryData catergoryData)
		{
			m_DanceStageCategoryData = catergoryData;

			// Names the GameObject after its category ID.
			name = m_DanceStageCategoryData.CategoryID.ToString();

			ChangeStatus ();
		}

		public GameDanceStageCategoryData DanceStageCategoryData
		{
			get{return m_DanceStageCategoryData;}
		}

		private void OnDanceStageCategoryBtnClick(GameDanceStageCategoryButton pBtn)
		{
			// Any category click hides this tab's tip.
			if (m_Tip != null) {
				m_Tip.SetActive (false);
			}
			if(pBtn.DanceStageCategoryData.CategoryID == DanceStageCategoryData.CategoryID)
			{
				m_IsSelect = true;
			}
			else
			{
				m_IsSelect = false;
			}
			// Recomputed on every dispatch, including for the clicked tab itself, which selects
			// itself through this listener rather than in OnClick.
			ChangeStatus ();
		}

		private void ChangeStatus()
		{
			if(m_IsSelect)
			{
				TallenorSprite.SetSprite(m_CategoryIcon,DanceStageCategoryData.m_IconSelectedPath,true);
				TallenorSprite.SetSprite(m_CategoryBG,DanceStageCategoryData.m_BGSelectPath,true);
			}
			else
			{
				TallenorSprite.SetSprite(m_CategoryIcon,DanceStageCategoryData.m_IconNormalPath,true);
				TallenorSprite.SetSprite(m_CategoryBG,DanceStageCategoryData.m_BGNormalPath,true);
			}
		}

		/// <summary>
		/// A selected or dragging tab ignores touches, so clicking the active tab does not dispatch
		/// again.
		/// </summary>
		protected override bool IsTouchEnabled
		{
			get {
				if (m_InDrag || m_IsSelect) return false;
				return base.IsTouchEnabled;
			}
		}
		protected override void OnClick()
		{
			danceStageCategoryBtnClick.Dispatch (this);
		}
	}
}
