/*
 * Drives one tab of the home screen's category bar. Create instantiates the shared prefab under a
 * parent, and InitInfo names it after its category and paints its normal sprites. Clicking
 * dispatches the shared category signal with this button. Every category button listens, and the
 * one whose category matches marks itself selected and swaps to the selected icon and background,
 * while the rest revert. A selected button reports touch as disabled, so pressing the active tab
 * again dispatches nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;

namespace Game
{
    public class GameHomeCategoryButton : TallenorScrollDragButton
    {
        private const string DefaultHomeCategoryPath = "prefabs/Home_Category";
        private GameHomeCategoryData m_HomeCategoryData;
        /// <summary>
        /// Starts false, so a newly created button shows its normal sprites until the category
        /// signal selects it.
        /// </summary>
        private bool m_IsSelect = false;

        [SerializeField]
        private Image m_CategoryIcon;
        [SerializeField]
        private Image m_CategoryBG;

        [Inject]
        public GameHomeCategoryBtnClickSignal homeCategoryBtnClick { get; set; }

        protected override void AddListeners()
        {
            base.AddListeners();
            homeCategoryBtnClick.AddListener(OnHomeCategoryBtnClick);
        }

        protected override void RemoveListeners()
        {
            homeCategoryBtnClick.RemoveListener(OnHomeCategoryBtnClick);
            base.RemoveListeners();
        }

        public static GameHomeCategoryButton Create(GameHomeCategoryData data, Transform parent)
        {
            GameHomeCategoryButton button = TallenorLoad.Instantiate<GameHomeCategoryButton>(DefaultHomeCategoryPath, parent);
            button.InitInfo(data);
            return button;
        }

        private void InitInfo(GameHomeCategoryData data)
        {
            m_HomeCategoryData = data;
            name = m_HomeCategoryData.Category.ToString();
            ChangeStatus();
        }

        public GameHomeCategoryData HomeCategoryData
        {
            get { return m_HomeCategoryData; }
        }

        private void OnHomeCategoryBtnClick(GameHomeCategoryButton pBtn)
        {
            // Matches by category value rather than by instance, so any button for the same
            // category counts as selected.
            if (pBtn.HomeCategoryData.Category == HomeCategoryData.Category)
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
                TallenorSprite.SetSprite(m_CategoryIcon, m_HomeCategoryData.m_IconSelectedPath);
                TallenorSprite.SetSprite(m_CategoryBG, m_HomeCategoryData.m_BGSelectPath);
            }
            else
            {
                TallenorSprite.SetSprite(m_CategoryIcon, m_HomeCategoryData.m_IconNormalPath);
                TallenorSprite.SetSprite(m_CategoryBG, m_HomeCategoryData.m_BGNormalPath);
            }
        }

        protected override bool IsTouchEnabled
        {
            get
            {
                // Blocks clicks while a drag is in progress or while this tab is already the
                // active one.
                if (m_InDrag || m_IsSelect)
                {
                    return false;
                }
                return base.IsTouchEnabled;
            }
        }

        protected override void OnClick()
        {
            homeCategoryBtnClick.Dispatch(this);
        }

    }

}
