/*
 * Drives the makeup screen's UI. It builds the category buttons, rebuilds the item grid when a
 * category is clicked, and routes item drags, scene touches and clear drags to a guide finger, a
 * blinking tip object and the role's saved makeup data. InitCategories dispatches
 * categoryClickSignal for the first category itself, so building the list also selects that
 * category. The selected category and item index are kept in mMakeupCategory and mMakeupItem.
 * Paint strokes record them and clear drags remove them. Both list rebuilds turn global touch off
 * while their slide animation and rebuild run.
 */
using System.Collections;
using System.Collections.Generic;
using ZenmeNia;
using TabTale;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class GameMakeupUIControl : GameView
    {
        /// <summary>
        /// UI 中間點
        /// </summary>
        public Transform m_AnchorMiddle;

        [SerializeField]
        private TallenorScrollControl m_CategoryScroll;

        [SerializeField]
        private TallenorScrollControl m_ItemScroll;

        /// <summary>
        /// Receives the selected category and item data; a separate field, m_MakeUpCtrl, supplies
        /// the paint callback.
        /// </summary>
        [SerializeField]
        private GameMakeupControl m_MakeupControl;

        /// <summary>
        /// Finger target per category for ShowGuide; a category with no entry points the finger at
        /// m_AnchorMiddle.
        /// </summary>
        [SerializeField]
        private List<MakeupTipMaping> m_TipMapping;

        /// <summary>
        /// Blinking tip object per category for ShowTip; m_TipAnimPaintTopObject replaces it for
        /// item index 0 of Painting.
        /// </summary>
        [SerializeField]
        private List<MakeupTipObjectMaping> m_TipAnimObject;

        [SerializeField]
        private GameObject m_TipAnimPaintTopObject;

        [SerializeField]
        private AudioSource m_DragSound;

        /// <summary>
        /// 化妝區域控制器
        /// </summary>
        public GameMakeupControl m_MakeUpCtrl;

        private TallenorMakeupCategory mMakeupCategory;
        /// <summary>
        /// Index of the last dragged item; it starts at 0, which with the Painting category selects
        /// the paint tip in OnClearDragStart.
        /// </summary>
        private int mMakeupItem;
        private List<MakeupItemButton> m_ButtonList = new List<MakeupItemButton>();
        /// <summary>
        /// Created on the first ShowGuide call; until then HideGuide and OnSceneDownEvent do
        /// nothing.
        /// </summary>
        private CCGuideManager mGuide;

        [Inject]
        public MakeupCategoryClickSignal categoryClickSignal { get; set; }

        [Inject]
        public MakeupItemDragStartSignal itemDragStartSignal { get; set; }

        [Inject]
        public ITallenorMakeupData MakeupData { get; set; }
        [Inject]
        public DownEventSignal DownGestureSignal { get; set; }
        [Inject]
        public UpEventSignal UpGestureSignal { get; set; }

        [Inject]
        public MakeupClearDragStartSignal makeupClearDragStartSignal { get; set; }
        [Inject]
        public MakeupClearSignal makeupClearSignal { get; set; }
        [Inject]
        public MakeupClearDragEndSignal makeupClearDragEndSignal { get; set; }

        [Inject]
        public GameGlobalData globalDate { get; set; }
        [Inject]
        public GameHomeData homeData { get; set; }
        [Inject]
        public TallenorRoleControl roleCtrl { get; set; }

        public List<MakeupItemButton> ButtonList { get { return m_ButtonList; } }

        #region 順序：開啟觸摸,<點擊化妝Category>,<點擊化妝Item>,點擊Scene,Clear,關閉觸摸

        /// init strange event
        protected override void AddListeners()
        {
            base.AddListeners();

            categoryClickSignal.AddListener(OnCategoryClick);
            itemDragStartSignal.AddListener(OnItemDragStart);
            DownGestureSignal.AddListener(OnSceneDownEvent);
            UpGestureSignal.AddListener(OnSceneUpEvent);
            makeupClearDragStartSignal.AddListener(OnClearDragStart);
            makeupClearDragEndSignal.AddListener(OnClearDragEnd);
            makeupClearSignal.AddListener(OnClearDrag);
            // Every paint stroke saves the current category and item to role data, stops the tip
            // blink and plays the drag sound unless it is already playing.
            m_MakeUpCtrl.OnPaintCallback = (item) => 
            {
                RecoreMakeupUsedItem();
                HideTip();
                PlayDragSound();
            };
        }

        protected override void RemoveListeners()
        {
            categoryClickSignal.RemoveListener(OnCategoryClick);
            itemDragStartSignal.RemoveListener(OnItemDragStart);
            DownGestureSignal.RemoveListener(OnSceneDownEvent);
            UpGestureSignal.RemoveListener(OnSceneUpEvent);
            makeupClearDragStartSignal.RemoveListener(OnClearDragStart);
            makeupClearDragEndSignal.RemoveListener(OnClearDragEnd);
            makeupClearSignal.RemoveListener(OnClearDrag);
            m_MakeUpCtrl.OnPaintCallback = null;


            base.RemoveListeners();
        }

        public void Init()
        {
            InitCategories();
        }

        /// <summary>
        /// 更換類別,更換内容
        /// </summary>
        IEnumerator UpdateCategoryList()
        {
            // Touch stays off from the slide-out until the new buttons exist, so nothing can be
            // pressed while the old grid is cleared.
            TallenorMainController.Instance.TouchEnable = false;

            m_CategoryScroll.ScrollRect.enabled = false;
            // Slides the grid down 768 units over 0.3 seconds, which is matched by the wait before
            // Clear.
            CCAction.MoveLocalY(m_CategoryScroll.GridGroup.gameObject, -768, 0.3f, LeanTweenType.linear);
            yield return new WaitForSeconds(0.3f);
            m_CategoryScroll.Clear();

            // The frame waits put the clear, the rebuild and the re-enabling of scrolling in
            // separate frames.
            yield return new WaitForEndOfFrame();

            InitCategories();


            yield return new WaitForEndOfFrame();
            m_CategoryScroll.ScrollRect.enabled = true;

            TallenorMainController.Instance.TouchEnable = true; 
        }

        /// <summary>
        /// 初始化分類
        /// </summary>
        void InitCategories()
        {
            // One button is created per category. The first one is dispatched as a click, which
            // runs OnCategoryClick. With an empty list no click fires and the item grid is left as
            // it was.
            List<TallenorMakeupCategoryData> Categories = MakeupData.GetCategoryList();

            MakeupCategoryButton FirstButton = null;
            for (int i = 0; i < Categories.Count; ++i )
            {
                MakeupCategoryButton Button = MakeupCategoryButton.Create(Categories[i], m_CategoryScroll.GridGroup.transform);

                if (FirstButton == null)
                {
                    FirstButton = Button;
                }
            }

            // Sizing runs after all buttons are added, so it covers the whole list.
            m_CategoryScroll.InitSize();
            if(FirstButton != null)
                categoryClickSignal.Dispatch(FirstButton);
        }

        void OnCategoryClick(MakeupCategoryButton pButton)
        {
            // The item rebuild runs over several frames, while SetCategoryData and mMakeupCategory
            // change at once, so both already match the new category when its item buttons appear.
            HideGuide();
            StartCoroutine(UpdateItemList(pButton.CategoryData));
            m_MakeupControl.SetCategoryData(pButton.CategoryData);
            mMakeupCategory = pButton.CategoryData.Category;
        }

        public void OnItemDragStart(MakeupItemButton button)
        {
            HideGuide();
            m_MakeupControl.SetItemData(button.MakeupItemData);

            // Only item index 0 of Painting gets the paint tip; for example, index 2 of Painting
            // uses the category's mapped tip object instead.
            bool tIsPaint = false;
            if (button.MakeupItemData.m_Index == 0 && button.MakeupItemData.Category == TallenorMakeupCategory.Painting)
                tIsPaint = true;

            ShowTip(button.MakeupItemData.Category, tIsPaint);

            // This index is what RecoreMakeupUsedItem saves on each paint stroke.
            mMakeupItem = button.MakeupItemData.m_Index;
        }

        /// <summary>
        /// 當分類按下時 更換内容間, 須動畫防止點擊過程中會顯示縮圖問題(按下時會更換爲正常大小)
        /// 這同時可加入多個動畫, 在清除前/時/後 跟初始化前/時/後
        /// </summary>
        IEnumerator UpdateItemList(TallenorMakeupCategoryData data)
        {
            // This follows the same slide, clear and rebuild sequence as UpdateCategoryList. After
            // touch returns, it waits 0.3 seconds and points the finger from the first item
            // button, so the category needs at least one item for m_ButtonList[0] to exist.
            TallenorMainController.Instance.TouchEnable = false;

            m_ItemScroll.ScrollRect.enabled = false;
            CCAction.MoveLocalY(m_ItemScroll.GridGroup.gameObject, -768, 0.3f, LeanTweenType.linear);
            yield return new WaitForSeconds(0.3f);
            m_ItemScroll.Clear();

            yield return new WaitForEndOfFrame();

            InitCategoryItems(data.Category);

            yield return new WaitForEndOfFrame();
            m_ItemScroll.ScrollRect.enabled = true;

            TallenorMainController.Instance.TouchEnable = true;

            yield return new WaitForSeconds(0.3f);
            ShowGuide(m_ButtonList[0].transform, data.Category);
        }

        /// <summary>
        /// 初始化分類内容
        /// </summary>
        /// <param name="Category">化妝分類類異</param>
        void InitCategoryItems(TallenorMakeupCategory Category)
		{
            // The cast requires MakeupData to be a GameMakeupData; any other implementation throws
            // InvalidCastException here.
            GameMakeupData MakeupGameData = (GameMakeupData)MakeupData;
            m_ItemScroll.GridGroup.SetInfo(MakeupGameData.GetGridInfo(Category));

			List<TallenorMakeupItemData> ItemList = MakeupData.GetItemList(Category);
            // Clearing first keeps the list to the current category's item buttons only; the clear
            // button is never added to it.
            m_ButtonList.Clear();
            if (ItemList != null)
            {
                for (int i = 0; i < ItemList.Count; ++i)
                {
                    // Each item's prefab path comes from the data of the category it belongs to.
                    MakeupItemButton Button = MakeupItemButton.Create(MakeupData.GetCategoryData(ItemList[i].Category).m_ItemPrefabsPath, ItemList[i], m_ItemScroll.GridGroup.transform);
                    m_ButtonList.Add(Button);
                }
            }
            // A clear button is appended after the items even when ItemList is null.
            MakeupClearButton.CreateClearButton(m_ItemScroll.GridGroup.transform).SetData(Category);

            m_ItemScroll.InitSize();
            m_ItemScroll.SetGridEnable(true);
		}
        #endregion

        /// <summary> 初始化指示手勢 </summary>
        void ShowGuide(Transform pStartTrans, TallenorMakeupCategory pCategory)
        {
            if (mGuide == null)
            {
                mGuide = CCGuideManager.Create(m_AnchorMiddle);
            }

            Transform tAnchor = m_AnchorMiddle;
	        // The finger runs from pStartTrans to the category's mapped transform, for example the
	        // lip anchor for Lipstick if one is mapped, otherwise to m_AnchorMiddle.
	        MakeupTipMaping tMapping = m_TipMapping.Find(match => match.Key == pCategory);
            if(tMapping != null)
            {
                tAnchor = tMapping.Value;
            }

            mGuide.ShowFinger(pStartTrans.position, tAnchor.position, false);
        }

        /// <summary> 隱藏手勢指示 </summary>
        void HideGuide()
        {
            if (mGuide != null)
	        {
		        mGuide.HideFinger();
	        }
        }

        /// <summary> 初始化Tip </summary>
        void ShowTip(TallenorMakeupCategory pCategory, bool pPaintTip)
        {
            // HideTip stops the previous blink and hides the previous object before mTipObj is
            // replaced, so at most one tip blinks at a time.
            HideTip();
            mTipObj = null;

            if (pPaintTip)
            {
                mTipObj = m_TipAnimPaintTopObject;
                mTipObj.SetActive(true);
            }
            else
            {
                MakeupTipObjectMaping tTipObj = m_TipAnimObject.Find(match => match.Key == pCategory);
                if (tTipObj != null)
                {
                    mTipObj = tTipObj.Value.gameObject;
                    mTipObj.SetActive(true);
                }
            }

            // When no hint is mapped, mTipObj stays null and nothing blinks.
            if (mTipObj == null) return;
            mTipCoroutine = StartCoroutine(TipAnim());
        }

        GameObject mTipObj = null;
        Coroutine mTipCoroutine = null;

        /// <summary>
        /// Shows the tip for 0.5 seconds and hides it for 0.5 seconds, a one-second cycle. The null
        /// checks end the loop if mTipObj is cleared between halves.
        /// </summary>
        IEnumerator TipAnim()
        {
            while (true)
            {
                if (mTipObj == null) yield break;
                mTipObj.SetActive(true);
                yield return new WaitForSeconds(0.5f);
                
                if (mTipObj == null) yield break;
                mTipObj.SetActive(false);
                yield return new WaitForSeconds(0.5f);
            }
            
        }

        /// <summary>
        /// mTipObj is hidden but kept, so calling this again is harmless and ShowTip decides the
        /// next object.
        /// </summary>
        public void HideTip()
        {
            if (mTipCoroutine != null)
            {
                StopCoroutine(mTipCoroutine);
                mTipCoroutine = null;
            }

            if (mTipObj != null)
            {
                mTipObj.SetActive(false);
            }
        }


        /// <summary>
        /// 點擊遊戲畫面時 刪除指示手勢
        /// </summary>
        void OnSceneDownEvent(FingerDownEvent pData)
        {
            if (mGuide != null)
            {
                mGuide.HideFinger();
            }
        }

        void OnSceneUpEvent(FingerUpEvent pData)
        {
            HideTip();
        }

        void OnClearDragStart()
        {
            // Reuses the selected category and the last dragged item index to show the same tip
            // the item drag showed.
            if (mMakeupItem == 0 && mMakeupCategory == TallenorMakeupCategory.Painting)
                ShowTip(mMakeupCategory, true);
            else
                ShowTip(mMakeupCategory, false);
        }

        /// <summary> Clear 按下 </summary>
        void OnClearDrag(TallenorMakeupCategory pCategory)
        {
            // The stored entry is removed for mMakeupCategory, the category held from the last
            // category click.
            HideTip();
            ClearMakeupUsedItem();
        }

        void OnClearDragEnd()
        {
            HideTip();
        }

        void RecoreMakeupUsedItem()
        {
            // Called on every paint stroke, so the saved item follows the most recently dragged
            // one.
            globalDate.SetCurRoleMakeupData(mMakeupCategory, mMakeupItem);
        }

        void ClearMakeupUsedItem()
        {
            // The particle, the sound and the removal happen only when the role has an entry for
            // this category; clearing an unpainted category does nothing.
            if (globalDate.GetCurRoleMakeupData.Find(match=>match.m_CurMakeupCategory == mMakeupCategory) != null)
            {
	            Transform tTrans = roleCtrl.CurRole.Body.GetRenderer(TallenorRoleRendererID.Head).transform;
	            // The particle is attached to the head renderer's transform, so it appears on the
	            // role's face.
	            GameObject tParticle = TallenorLoad.Instantiate("particle_spa_face", tTrans, TallenorLoad.TransStayOption.Local);
	            TallenorAudio.PlaySound(TallenorAudioID.Button_Click_05, false);
	            globalDate.RemoveCurRoleMakeupData(mMakeupCategory);
            }
        }

        void PlayDragSound()
        {
            // Honours the global audio switch, and skipping while the sound plays keeps rapid
            // paint callbacks from restarting it.
            if (TallenorAudio.IsOn == false) return;

            if (m_DragSound.isPlaying) return;
            m_DragSound.Play();
        }


    }

    /// <summary>
    /// Inspector-editable pairs from category to finger target, read by ShowGuide.
    /// </summary>
    [System.Serializable]
    public class MakeupTipMaping : SerializableMapping<TallenorMakeupCategory, Transform>
    {
    }

    /// <summary>
    /// Inspector-editable pairs from category to tip object; ShowTip blinks the Value transform's
    /// gameObject.
    /// </summary>
    [System.Serializable]
    public class MakeupTipObjectMaping : SerializableMapping<TallenorMakeupCategory, Transform>
    {
    }
}
