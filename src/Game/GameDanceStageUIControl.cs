using System.Collections;
using System.Collections.Generic;
using TabTale;
using UnityEngine;
using ZenmeNia;

namespace Game
{
	/// <summary>
	/// The stage design panel: a category strip (BG, Floor, Audio, Lights, Musics), the items of
	/// the chosen category, and the "StageDone" button. A picked item goes onto the stage under
	/// its slot's parent (the old one removed) and into danceData.m_CurDanceStageData by slot; a
	/// picked track (1 to 5) becomes DanceMusicIndex, slot 4, and plays; track 0 picks an own song.
	/// </summary>
	public class GameDanceStageUIControl : GameView
	{
		[SerializeField]
		private TallenorScrollControl m_CategoryScroll;
		[SerializeField]
		private TallenorScrollControl m_ItemScroll;
		[SerializeField]
		private GameDanceNextButton m_NextButton;

		/// <summary>
		/// Where the stage objects of each slot stand: BG, Floor, Audio, Lights.
		/// </summary>
		[SerializeField]
		private Transform[] m_StageParents;

		[Inject]
		public GameDanceStageCategoryBtnClickSignal categoryBtnClickSignal { get; set; }
		[Inject]
		public GameDanceStageItemBtnClickSignal itemBtnClickSignal { get; set; }
		[Inject]
		public GameDanceData danceData { get; set; }
		[Inject]
		public GameGlobalData globalData { get; set; }

		protected override void AddListeners()
		{
			base.AddListeners();
			categoryBtnClickSignal.AddListener(OnCategoryBtnClick);
			itemBtnClickSignal.AddListener(OnItemBtnClick);
		}

		protected override void RemoveListeners()
		{
			categoryBtnClickSignal.RemoveListener(OnCategoryBtnClick);
			itemBtnClickSignal.RemoveListener(OnItemBtnClick);
			base.RemoveListeners();
		}

		/// <summary>
		/// Builds the category strip and opens the first category.
		/// </summary>
		public void Init()
		{
			m_CategoryScroll.Clear();
			GameDanceStageCategoryButton first = null;
			foreach (GameDanceStageCategoryData data in danceData.StageCategoryList)
			{
				GameDanceStageCategoryButton button = GameDanceStageCategoryButton.Create(data, m_CategoryScroll.GridGroup.transform);
				first = first ?? button;
			}
			m_CategoryScroll.InitSize();
			categoryBtnClickSignal.Dispatch(first);
		}

		public void ShowStageUI()
		{
			transform.localScale = Vector3.zero;
			CCAction.ScaleTo(gameObject, Vector3.one, 0.5f, LeanTweenType.easeOutBack);
		}

		public void HideStageUI()
		{
			CCAction.ScaleTo(gameObject, Vector3.zero, 0.5f, LeanTweenType.easeInBack);
		}

		public void ShowNextButton()
		{
			m_NextButton.Show();
		}

		/// <summary>
		/// The camera turns to the category's view (Musics keeps the view) while its items are
		/// rebuilt.
		/// </summary>
		private void OnCategoryBtnClick(GameDanceStageCategoryButton button)
		{
			GameDanceStageCategoryData data = button.DanceStageCategoryData;
			if (data.m_CameraPos != Vector3.zero)
			{
				CCAction.Move(Camera.main.gameObject, data.m_CameraPos, 0.5f, LeanTweenType.easeOutQuad);
				CCAction.RotateTo(Camera.main.gameObject, data.m_CameraEulerAngles, 0.5f, LeanTweenType.easeOutQuad);
			}
			StartCoroutine(UpdateItemList(data));
		}

		private IEnumerator UpdateItemList(GameDanceStageCategoryData data)
		{
			m_ItemScroll.Clear();
			// The cleared items are destroyed at the end of the frame.
			yield return new WaitForEndOfFrame();
			m_ItemScroll.GridGroup.SetInfo(data.m_ItemGridInfo);
			foreach (GameDanceStageItemData item in data.m_DanceItems)
			{
				GameDanceStageItemButton.Create(this, data.m_ItemPrefabsPath, item, m_ItemScroll.GridGroup.transform);
			}
			m_ItemScroll.InitSize();
		}

		/// <summary>
		/// Only a player's pick changes the stage; a button showing its saved pick does not.
		/// </summary>
		private void OnItemBtnClick(GameDanceStageItemButton button, bool isClick)
		{
			GameDanceStageItemData item = button.DanceStageItemData;
			if (!isClick)
			{
				return;
			}
			if (item.m_Index == 0 && item.CategoryID == DanceStageCategory.DanceStage_Musics)
			{
				GameMusicControl.Instance.OnClickPickMusicButton();
				return;
			}
			int slot = danceData.StageCategoryList.FindIndex(category => category.CategoryID == item.CategoryID);
			danceData.m_CurDanceStageData[slot] = item.m_Index;
			if (item.CategoryID == DanceStageCategory.DanceStage_Musics)
			{
				danceData.DanceMusicIndex = item.m_Index;
				globalData.bgAudioID = globalData.GetDanceAudioID(globalData.curRole, item.m_Index);
				TallenorAudio.PlayBgMusic(globalData.bgAudioID);
				return;
			}
			foreach (GameDanceStageItemTag old in m_StageParents[slot].GetComponentsInChildren<GameDanceStageItemTag>())
			{
				Destroy(old.gameObject);
			}
			GameObject stageItem = TallenorLoad.Instantiate(item.m_TargetObjPath, m_StageParents[slot]);
			if (item.CategoryID == DanceStageCategory.DanceStage_Floor)
			{
				// Floors lie flat, as the video replay sets them.
				stageItem.transform.localEulerAngles = new Vector3(-90, 0, 0);
			}
		}
	}
}
