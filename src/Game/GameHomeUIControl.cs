/*
 * Builds the home screen's two scroll lists. Init rebuilds the category list. Once all category
 * buttons exist, it dispatches the category signal for the first one, and every category click,
 * including that one, rebuilds the item list for the clicked category. Each rebuild runs as a
 * coroutine. The coroutine disables global touch and scrolling, slides the grid down 768 units
 * over 0.3 seconds, and clears it. It creates the new buttons a frame later and re-enables input a
 * frame after that.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using ZenmeNia;

namespace Game
{
    public class GameHomeUIControl : TabTale.GameView
    {

        [SerializeField]
        private TallenorScrollControl m_CategoryScroll;
        [SerializeField]
        private TallenorScrollControl m_ItemScroll;

        [Inject]
        public GameHomeCategoryBtnClickSignal homeCategoryBtnClickSignal { get; set; }

        [Inject]
        public GameHomeData HomeData { get; set; }

        protected override void AddListeners()
        {
            base.AddListeners();
            homeCategoryBtnClickSignal.AddListener(OnMakeupCategoryBtnClick);
        }

        protected override void RemoveListeners()
        {
            homeCategoryBtnClickSignal.RemoveListener(OnMakeupCategoryBtnClick);
            base.RemoveListeners();
        }

        public void Init()
        {
            StartCoroutine(UpdateCategoryList());
        }

        private IEnumerator UpdateCategoryList()
        {
            TallenorMainController.Instance.TouchEnable = false;
            m_CategoryScroll.ScrollRect.enabled = false;
            CCAction.MoveLocalY(m_CategoryScroll.GridGroup.gameObject, -768, 0.3f, LeanTweenType.linear);
            // Waits for the slide to finish before clearing, so the old buttons are removed only
            // once they are off screen.
            yield return new WaitForSeconds(0.3f);
            m_CategoryScroll.Clear();
            // Leaves one frame between clearing and creating, and another before input is
            // re-enabled.
            yield return new WaitForEndOfFrame();
            InitCategories();
            yield return new WaitForEndOfFrame();
            m_CategoryScroll.ScrollRect.enabled = true;
            TallenorMainController.Instance.TouchEnable = true;
        }

        private void InitCategories()
        {
            List<GameHomeCategoryData> list = HomeData.CategoryList();

            GameHomeCategoryButton firstButton = null;

            for (int i = 0; i < list.Count; i++)
            {
                GameHomeCategoryButton temp = GameHomeCategoryButton.Create(list[i],m_CategoryScroll.GridGroup.transform);
                // Only the first created button is kept. Selecting it after the loop makes each
                // new tab update its sprites and loads the first category's items.
                if (firstButton == null)
                {
                    firstButton = temp;
                }
            }

            m_CategoryScroll.InitSize();

            // With an empty category list nothing is dispatched, and the item list stays as it
            // was.
            if (firstButton != null)
            {
                homeCategoryBtnClickSignal.Dispatch(firstButton);
            }
        }

        private void OnMakeupCategoryBtnClick(GameHomeCategoryButton pButton)
        {
            StartCoroutine(UpdateItemList(pButton.HomeCategoryData));
        }

        private IEnumerator UpdateItemList(GameHomeCategoryData data)
        {
            TallenorMainController.Instance.TouchEnable = false;
            m_ItemScroll.ScrollRect.enabled = false;
            CCAction.MoveLocalY(m_ItemScroll.GridGroup.gameObject, -768, 0.3f, LeanTweenType.linear);
            yield return new WaitForSeconds(0.3f);
            m_ItemScroll.Clear();
            yield return new WaitForEndOfFrame();
            InitCategoryItems(data);
            yield return new WaitForEndOfFrame();
            m_ItemScroll.ScrollRect.enabled = true;
            TallenorMainController.Instance.TouchEnable = true;
        }

        private void InitCategoryItems(GameHomeCategoryData data)
        {
            // The grid layout is taken from the category before any buttons are created in the
            // grid.
            CCGridExtensions.SetInfo(m_ItemScroll.GridGroup, data.m_ItemGridInfo);

            List<GameHomeItemData> list = data.ItemList;

            // ButtonList holds only the buttons of the current category.
            m_ButtonList.Clear();

            if (list != null)
            {
                for (int i = 0; i < list.Count; ++i)
                {
                    // The prefab path is looked up through HomeData by each item's own category.
                    GameHomeItemButton temp = GameHomeItemButton.Create(HomeData.GetCategoryData(list[i].Category).m_ItemPrefabsPath, list[i], m_ItemScroll.GridGroup.transform);
                    m_ButtonList.Add(temp);
                }
            }

            // Runs even when ItemList is null, which leaves an empty grid that is still sized.
            m_ItemScroll.InitSize();
            m_ItemScroll.SetGridEnable(true);
        }

        private List<GameHomeItemButton> m_ButtonList = new List<GameHomeItemButton>();

        public List<GameHomeItemButton> ButtonList
        {
            get { return m_ButtonList; }
        }
    }
}
