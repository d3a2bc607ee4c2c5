/*
 * Runs one makeup category tab in a scrollable list, swapping its icon and background between a
 * normal and a focused look. Create loads the prefab and binds the category data through InitInfo.
 * Every button subscribes to the same injected click signal and dispatches itself on click. Each
 * listener then compares categories and updates its own selection, so the buttons stay in step
 * without referencing one another. A selected button refuses touches and clicks until another
 * category is chosen.
 */
using UnityEngine;
using ZenmeNia;
using Debug = ZenmeNia.TallenorDebug;
using UnityEngine.UI;

namespace Game
{
    public class MakeupCategoryButton : TallenorScrollDragButton
    {
        /// <summary>
        /// Resource path that Create hands to TallenorLoad.Instantiate; every category button comes
        /// from this one prefab.
        /// </summary>
        private const string DefaultMakeupCategoryPath = "prefabs/Makeup_Category";

        private TallenorMakeupCategoryData m_CategoryData = null;
        [SerializeField]
        private Image m_CategoryIcon = null;
        [SerializeField]
        private Image m_CategoryBG = null;

        /// <summary>
        /// Starts false and changes only in OnMakeupCategoryBtnClick, so a freshly created button
        /// always shows the normal look.
        /// </summary>
        private bool m_IsSelect = false;

        #region Zenject

        [Inject]
        public MakeupCategoryClickSignal makeupCategoryBtnClick { get; set; }
        #endregion
        protected override void AddListeners()
        {
            base.AddListeners();
            // All live category buttons listen to this one signal, so a single click reaches every
            // button, including the one that sent it.
            makeupCategoryBtnClick.AddListener(OnMakeupCategoryBtnClick);
        }

        protected override void RemoveListeners()
        {
            makeupCategoryBtnClick.RemoveListener(OnMakeupCategoryBtnClick);
            base.RemoveListeners();
        }

        /// <summary>
        /// InitInfo must run before any click arrives, because the click handler reads CategoryData
        /// from both the sender and the receiver.
        /// </summary>
        public static MakeupCategoryButton Create(TallenorMakeupCategoryData data, Transform parent)
        {
            MakeupCategoryButton pBtn = TallenorLoad.Instantiate<MakeupCategoryButton>(DefaultMakeupCategoryPath, parent);
            pBtn.InitInfo(data);
            return pBtn;
        }

        private void InitInfo(TallenorMakeupCategoryData data)
        {
            m_CategoryData = data;
            name = m_CategoryData.Category.ToString();
            // ChangeStatus runs right after and sets the icon again from m_IsSelect, which is
            // still false here, so the normal icon and background win.
            TallenorSprite.SetSprite(m_CategoryIcon, m_CategoryData.m_IconNormalPath);
            ChangeStatus();
        }

        public TallenorMakeupCategoryData CategoryData
        {
            get
            {
                return m_CategoryData;
            }
        }

        private void OnMakeupCategoryBtnClick(MakeupCategoryButton pBtn)
        {
            // Matches by Category value, not by reference. If button A is clicked, A sets itself
            // selected and every other button clears, so one focus moves across the list.
            if (pBtn.CategoryData.Category == CategoryData.Category)
            {
                m_IsSelect = true;
            }
            else
            {
                m_IsSelect = false;
            }

            ChangeStatus();
        }

        private void ChangeStatus()
        {
            if (m_IsSelect)
            {
                TallenorSprite.SetSprite(m_CategoryIcon, m_CategoryData.m_IconSelectedPath);
                TallenorSprite.SetSprite(m_CategoryBG, "Category/btn_focus");
            }
            else
            {
                TallenorSprite.SetSprite(m_CategoryIcon, m_CategoryData.m_IconNormalPath);
                TallenorSprite.SetSprite(m_CategoryBG, "Category/btn_normal");
            }
        }


        protected override bool IsTouchEnabled
        {
            get
            {
                // A drag in progress or an already selected tab blocks touch; otherwise the base
                // class decides.
                if (m_InDrag || m_IsSelect)
                {
                    return false;
                }

                return base.IsTouchEnabled;
            }
        }


        #region 
        protected override void OnClick()
        {
            // Clicking the selected tab again does nothing, so the signal is not re-sent for a
            // category that is already active.
            if (m_IsSelect)
            {
                return;
            }
            makeupCategoryBtnClick.Dispatch(this);
        }

        #endregion
    }
}
