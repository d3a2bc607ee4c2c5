/*
 * Drives one selectable item in the home item grid. Create instantiates the prefab at the given
 * path, and InitInfo loads the icon, reads the saved selection from the injected home data and
 * sets up an optional lock control found among the children. Clicking a locked item hands off to
 * that control's Work. Otherwise, if the item is not already selected, the click dispatches the
 * item signal, and every item button toggles its selection marker so that only the clicked one
 * shows it.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;

namespace Game
{
    public class GameHomeItemButton : TallenorScrollDragButton
    {

        [SerializeField]
        private Image m_Icon;
        [SerializeField]
        private Image m_Select;

        private bool m_IsSelect;
        protected GameButtonStateControl m_ButtonState;

        [Inject]
        public GameHomeData homeData { get; set; }

        protected GameHomeItemData m_HomeItemData;

        public static GameHomeItemButton Create(string prefabsPath, GameHomeItemData item, Transform parent)
        {
            GameHomeItemButton button = TallenorLoad.Instantiate<GameHomeItemButton>(prefabsPath, parent);
            button.InitInfo(item);
            return button;
        }

        public void InitInfo(GameHomeItemData item)
        {
            m_HomeItemData = item;
            name = string.Format("{0}_{1}_{2:D3}", "Customization", item.Category.ToString().ToLower(), (item.m_Index+1).ToString());
            Init();
        }

        protected void Init()
        {
            TallenorSprite.SetSpriteWithRealPath(m_Icon, m_HomeItemData.m_IconPath);

            // Selection comes from stored data, so the previously chosen item shows as selected
            // when the list is rebuilt.
            m_IsSelect = homeData.GetItemSelect(m_HomeItemData);

            InitStateControl();

            ChangeStatus();
        }

        protected override void AddListeners()
        {
            base.AddListeners();
            mHomeClickSignal.AddListener(OnHomeItemBtnClick);
        }

        protected override void RemoveListeners()
        {
            mHomeClickSignal.RemoveListener(OnHomeItemBtnClick);
            base.RemoveListeners();
        }

        private void OnHomeItemBtnClick(GameHomeItemButton button)
        {
            if (button == this)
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
            m_Select.gameObject.SetActive(m_IsSelect);
        }

        public GameHomeItemData HomeItemData
        {
            get { return m_HomeItemData; }
        }

        [Inject]
        public TallenorRoleControl roleControl { get; set; }

        [Inject]
        public GameHomeItemBtnClickSignal mHomeClickSignal { get; set; }

        protected override void OnClick()
        {
            // When there is no state control, the item is treated as unlocked.
            if (m_ButtonState != null && !m_ButtonState.IsPurchased)
            {
                m_ButtonState.Work();
                return;
            }

            // Clicking the chosen item again does not re-dispatch, so listeners do not reapply the
            // same change.
            if (m_IsSelect)
            {
                return;
            }

            mHomeClickSignal.Dispatch(this);
        }

        private void PlayEffect(string id)
        {
        }

        [Inject]
        public TallenorDressStateModel dressStateModel { get; set; }

        private void InitStateControl()
        {
            m_ButtonState = GetComponentInChildren<GameButtonStateControl>();

            if (m_ButtonState == null)
                return;

            var lockData = new TallenorLockableItemData();
            lockData.itemId = m_HomeItemData.m_Index.ToString();
            lockData.storeProductId = TallenorStoreID.AllItems;

            lockData.price = 0;

            // From the second item on, the lock type cycles with the index: index 4 gives 4 % 3 =
            // 1 and RV, index 5 gives IAP, and index 6 gives Non. Index 0 skips the switch.
            if (m_HomeItemData.m_Index > 0)
            {
                int randomNum = m_HomeItemData.m_Index % 3;

                switch (randomNum)
                {
                    case 1:
                        lockData.lockType = TallenorLockType.RV;
                        break;
                    case 2:
                        lockData.lockType = TallenorLockType.IAP;
                        break;
                    default:
                        lockData.lockType = TallenorLockType.Non;
                        break;
                }
            }

            // The currently selected item is always shown unlocked, whatever its index gives.
            if (m_IsSelect)
            {
                lockData.lockType = TallenorLockType.Non;
            }

            // With index 4 and category EyeBall this gives Customization_EyeBall_005, since the
            // index is one-based and padded to three digits.
            lockData.flurryKey = string.Format("{0}_{1}_{2:D3}", "Customization", m_HomeItemData.Category, (m_HomeItemData.m_Index+1));
            m_ButtonState.InitState(lockData, dressStateModel);
            // Routes the control's release back into OnClick, so the IsPurchased check above runs
            // again on each release.
            m_ButtonState.OnReleased = OnClick;
        }
    }
}
