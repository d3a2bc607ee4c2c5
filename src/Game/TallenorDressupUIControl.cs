/*
 * Builds the dressup menus. Init creates one button for each category of a scene and then
 * dispatches the first category's click signal. Each category click slides the item grid away,
 * clears it and fills it with one button per dress item the current role has in that category.
 * Touch input is disabled while the item grid is being rebuilt.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZenmeNia;
using TabTale;

namespace Game
{
    public class TallenorDressupUIControl : GameView
    {
        [Inject]
        public TallenorDressupCategoryBtnClickSignal dressupCategoryBtnClickSignal { get; set; }

        [Inject]
        public TallenorRoleControl roleControl { get; set; }

        [Inject]
        public TallenorDressupData dressData { get; set; }

        [SerializeField]
        private TallenorScrollControl m_CategoryScroll;

        [SerializeField]
        private TallenorScrollControl m_ItemScroll;

        /// <summary>
        /// Holds only the item buttons of the category shown last. It is cleared before each
        /// rebuild.
        /// </summary>
        private List<TallenorDressupItemButton> m_ButtonList = new List<TallenorDressupItemButton>();
        /// <summary>
        /// Dress items of the current role, keyed by category ID. It is set by UpdateCategory and
        /// must be set before any category click is handled.
        /// </summary>
        private Dictionary<string, List<TallenorRoleDressItemHolder>> m_CategoryItemDic;
        protected override void AddListeners()
        {
            base.AddListeners();

            dressupCategoryBtnClickSignal.AddListener(OnDressupCategoryBtnClick);
        }
        protected override void RemoveListeners()
        {
            dressupCategoryBtnClickSignal.RemoveListener(OnDressupCategoryBtnClick);
            base.RemoveListeners();
        }

        public void Init(string sceneID)
        {
            InitCategories(sceneID);
        }

        private void InitCategories(string sceneID)
        {
            //目录生成
            m_CategoryScroll.SetGridEnable(true);
            StartCoroutine(UpdateCategory(sceneID));
        }

        private IEnumerator UpdateCategory(string sceneID)
        {
            m_CategoryScroll.Clear();
            // Waits for the end of the frame after clearing, before new buttons are created.
            yield return new WaitForEndOfFrame();

            //获取当前角色，当前场景下的衣服
            var tSceneHolder = roleControl.CurRole.Dress.GetDressSceneHolder(sceneID);
            m_CategoryItemDic = tSceneHolder.CategoryItemHolderDic;

            string[] categoryList = GetCategoryList(sceneID);
            TallenorDressupCategoryButton FirstButton = null;
            for (int i = 0; i < categoryList.Length; i++)//第一个场景目录
            {
                var button = TallenorDressupCategoryButton.Create(categoryList[i], m_CategoryScroll.GridGroup.transform);
                if (FirstButton == null)
                {
                    FirstButton = button;
                }
            }

            m_CategoryScroll.InitSize();
            if (FirstButton != null)
            {
                // Dispatching the click, not calling the handler directly, also reaches the scene
                // manager's category handler, so the first category sets its camera and item list.
                dressupCategoryBtnClickSignal.Dispatch(FirstButton);
            }
        }

        string[] GetCategoryList(string sceneID)
        {
            return dressData.GetCategoryList(sceneID);
        }

        private void OnDressupCategoryBtnClick(TallenorDressupCategoryButton pBtn)
        {
            StartCoroutine(UpdateItemList(pBtn.DressupCategoryData));
        }

        private IEnumerator UpdateItemList(TallenorDressupCategoryData data)
        {
            // Touch and scrolling stay off until the new items are built, so no item can be
            // clicked during the swap.
            TallenorMainController.Instance.TouchEnable = false;
            m_ItemScroll.ScrollRect.enabled = false;

            var rectTrans = m_ItemScroll.GridGroup.GetComponent<RectTransform>();

            // Slides the grid down 768 units over 0.30 s. The wait matches the tween so the clear
            // happens after it has moved out.
            CCAction.MoveLocalY(m_ItemScroll.GridGroup.gameObject, -768, 0.30f, LeanTweenType.linear);
            yield return new WaitForSeconds(0.30f);

            m_ItemScroll.Clear();
            yield return new WaitForEndOfFrame();

            InitCategoryItems(data);
            yield return new WaitForEndOfFrame();

            m_ItemScroll.ScrollRect.enabled = true;
            TallenorMainController.Instance.TouchEnable = true;
        }

        private void InitCategoryItems(TallenorDressupCategoryData data)
        {
            m_ItemScroll.GridGroup.SetInfo(data.m_ItemGridInfo);

           // The category ID must be a key in the dictionary, because the indexer throws if it
           // isn't. A null list leaves the grid empty.
           List<TallenorRoleDressItemHolder> itemList = m_CategoryItemDic[data.CategoryID];
           m_ButtonList.Clear();
            if (itemList != null)
            {
                for (int i = 0; i < itemList.Count; i++)
                {
                    var button = TallenorDressupItemButton.Create(data.m_ItemPrefabsPath, itemList[i], m_ItemScroll.GridGroup.transform);
                    m_ButtonList.Add(button);
                }
            }


            m_ItemScroll.InitSize();
            m_ItemScroll.SetGridEnable(true);
        }
    }
}
