/*
 * Gives each dance effect category button a selected or normal look, and stops a selected button
 * from taking taps. A click dispatches the shared click signal with this button. Every category
 * button listening to that signal compares the sender's category with its own, sets its selection
 * flag, hides its tip and swaps its icon and background sprites. Touch is off while dragging or
 * while selected, so the current category cannot be sent again.
 */
using UnityEngine;
using ZenmeNia;
using UnityEngine.UI;

namespace Game
{
    public class GameDanceEffectCategoryButton : TallenorScrollDragButton
    {
        #region Inject

        [Inject]
        public GameDanceEffectCategoryBtnClickSignal danceEffectCategoryBtnClick { get; set; }
        #endregion

        [SerializeField]
        private Image m_CategoryIcon;
        [SerializeField]
        private Image m_CategoryBG;
        [SerializeField]
        private Sprite m_IconSelect;
        [SerializeField]
        private Sprite m_IconNormal;
        [SerializeField]
        private Sprite m_IconBGSelect;
        [SerializeField]
        private Sprite m_IconBGNormal;
        [SerializeField]
        private GameObject m_Tip;

        /// <summary>
        /// Category this button stands for. Selection matches by value, so two buttons with the
        /// same category both become selected when either one is clicked.
        /// </summary>
        public DanceEffectCategory m_CurEffectCategory = DanceEffectCategory.DanceEffect_Dance;
        private bool m_IsSelect = false;

        #region Listeners
        protected override void AddListeners()
        {
            base.AddListeners();
            if (m_Tip != null)
            {
                // The tip stays visible from the moment listeners are attached until the first
                // category click reaches this button.
                m_Tip.SetActive(true);
            }
            danceEffectCategoryBtnClick.AddListener(OnDanceEffectCategoryBtnClick);
        }

        protected override void RemoveListeners()
        {
            danceEffectCategoryBtnClick.RemoveListener(OnDanceEffectCategoryBtnClick);
            base.RemoveListeners();
        }

        private void OnDanceEffectCategoryBtnClick(GameDanceEffectCategoryButton pBtn)
        {
            if (m_Tip != null)
            {
                m_Tip.SetActive(false);
            }
            // Each listening button runs this for every click, so exactly the buttons matching the
            // sender turn to the select sprites and all others turn back to normal.
            if (pBtn.m_CurEffectCategory == m_CurEffectCategory)
            {
                m_IsSelect = true;
            }
            else
            {
                m_IsSelect = false;
            }
            ChangeStatus();
        }

        #endregion

        private void ChangeStatus()
        {
            if (m_IsSelect)
            {
                m_CategoryIcon.sprite = m_IconSelect;
                m_CategoryBG.sprite = m_IconBGSelect;
            }
            else
            {
                m_CategoryIcon.sprite = m_IconNormal;
                m_CategoryBG.sprite = m_IconBGNormal;
            }
        }


        protected override bool IsTouchEnabled
        {
            get
            {
                if (m_InDrag || m_IsSelect)
                {
                    return false;
                }
                return base.IsTouchEnabled;
            }
        }

        /// <summary>
        /// The button does not select itself here; it becomes selected when its own listener
        /// receives the signal in OnDanceEffectCategoryBtnClick.
        /// </summary>
        protected override void OnClick()
        {
            danceEffectCategoryBtnClick.Dispatch(this);
        }
    }
}
