/*
 * Create loads the tab prefab, then InitInfo looks up the category data for the current scene and
 * draws the tab unselected. A click dispatches the shared signal. Every tab's handler then
 * compares the clicked category id with its own and redraws its icon and background with the
 * selected or normal sprites.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;

namespace Game
{
    /// <summary>
    /// Category tab in a dress-up scene's list. Every tab listens to the same signal, so clicking
    /// one selects it and deselects the others.
    /// </summary>
    public class TallenorDressupCategoryButton : TallenorScrollDragButton
    {
        private const string DefaultDressupCategoryPath = "prefabs/Dressup_Category";
        private TallenorDressupCategoryData m_DressupCategoryData;
        /// <summary>
        /// Starts false, so a new tab shows the normal sprites until a click signal arrives.
        /// </summary>
        private bool m_IsSelect = false;

        [SerializeField]
        private Image m_CategoryIcon;
        [SerializeField]
        private Image m_CategoryBG;

        [Inject]
        public TallenorDressupCategoryBtnClickSignal dressupCategoryBtnClick { get; set; }

        [Inject]
        public TallenorDressupData dressupData { get; set; }

        [Inject]
        public TallenorGlobalData globalData { get; set; }

        protected override void AddListeners()
        {
            base.AddListeners();
            dressupCategoryBtnClick.AddListener(OnDressupCategoryBtnClick);
        }

        protected override void RemoveListeners()
        {
            dressupCategoryBtnClick.RemoveListener(OnDressupCategoryBtnClick);
            base.RemoveListeners();
        }

        /// <summary>
        /// The tab's data is the category of that id in the current dress-up scene.
        /// </summary>
        public static TallenorDressupCategoryButton Create(string categoryId, Transform parent)
        {
            TallenorDressupCategoryButton button = TallenorLoad.Instantiate<TallenorDressupCategoryButton>(DefaultDressupCategoryPath, parent);
            // InitInfo reads the injected dressupData and globalData, so those must be set by the
            // time Instantiate returns the button.
            button.InitInfo(categoryId);
            return button;
        }

        private void InitInfo(string categoryId)
        {
            // The scene id passed here is derived from globalData.CurSceneID, so the same category
            // id can give different data in different dress-up scenes.
            m_DressupCategoryData = dressupData.GetCategoryData(categoryId, dressupData.GetSceneID(globalData.CurSceneID));
            // The GameObject is named after its category id.
            name = categoryId;
            ChangeStatus();
        }

        public TallenorDressupCategoryData DressupCategoryData
        {
            get { return m_DressupCategoryData; }
        }

        private void OnDressupCategoryBtnClick(TallenorDressupCategoryButton pBtn)
        {
            // Ids are compared, not button references, so any tab with the clicked tab's id
            // becomes selected and all others are deselected.
            m_IsSelect = pBtn.DressupCategoryData.CategoryID == DressupCategoryData.CategoryID;
            ChangeStatus();
        }

        private void ChangeStatus()
        {
            if (m_IsSelect)
            {
                TallenorSprite.SetSprite(m_CategoryIcon, m_DressupCategoryData.m_IconSelectedPath);
                TallenorSprite.SetSprite(m_CategoryBG, m_DressupCategoryData.m_BGSelectPath);
            }
            else
            {
                TallenorSprite.SetSprite(m_CategoryIcon, m_DressupCategoryData.m_IconNormalPath);
                TallenorSprite.SetSprite(m_CategoryBG, m_DressupCategoryData.m_BGNormalPath);
            }
        }

        /// <summary>
        /// A selected tab ignores touches, so clicking it again does not refill the item list.
        /// </summary>
        protected override bool IsTouchEnabled
        {
            get
            {
                // While m_InDrag is set, touches are ignored, so dragging the list does not also
                // count as a tab click.
                if (m_InDrag || m_IsSelect)
                {
                    return false;
                }
                return base.IsTouchEnabled;
            }
        }

        protected override void OnClick()
        {
            // The signal also reaches this tab's own listener, and that is how the clicked tab
            // marks itself selected.
            dressupCategoryBtnClick.Dispatch(this);
        }
    }
}
