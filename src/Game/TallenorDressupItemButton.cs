/*
 * One selectable clothing item in a scrollable dress-up list. Create instantiates the prefab, and
 * InitInfo binds the item holder, names the GameObject after the item id, loads the icon, sets the
 * selection mark and wires an optional lock control. A click on a locked item goes to that
 * control; otherwise the click dresses or undresses the current role and then dispatches the
 * shared item signal. Every item button listens to that signal and re-reads whether its own item
 * is dressed.
 */
using ZenmeNia;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

namespace Game
{
    public class TallenorDressupItemButton : TallenorScrollDragButton
    {
        [SerializeField]
        private Image m_Icon;
        [SerializeField]
        private Image m_Select;

        /// <summary>
        /// Null until InitInfo runs; ChangeStatus, OnClick and PlayEffect all read it, so the
        /// button has to come from Create.
        /// </summary>
        protected TallenorRoleDressItemHolder m_DressItemData;
        protected GameButtonStateControl m_ButtonState;
        private TallenorLockableStateControl m_StateControl;

        public static TallenorDressupItemButton Create(string prefabsPath, TallenorRoleDressItemHolder item, Transform parent)
        {
            TallenorDressupItemButton instance = TallenorLoad.Instantiate<TallenorDressupItemButton>(prefabsPath, parent, TallenorLoad.TransStayOption.Non);
            instance.InitInfo(item);
            return instance;
        }

        protected void InitInfo(TallenorRoleDressItemHolder item)
        {
            m_DressItemData = item;
            name = item.id;
            Init();
        }

        protected void Init()
        {
            // The icon comes from the linked holder, not from this item holder.
            m_DressItemData.LinkedDressItemHolder.LoadIconImage(m_Icon);
            ChangeStatus();
            InitStateControl();
        }


        protected override void AddListeners()
        {
            base.AddListeners();
            dressupItemBtnClickSignal.AddListener(OnDressupItemBtnClick);
        }

        protected override void RemoveListeners()
        {
            dressupItemBtnClickSignal.RemoveListener(OnDressupItemBtnClick);
            base.RemoveListeners();
        }

        /// <summary>
        /// The dispatching button is ignored; each button re-checks only its own item, so changes
        /// made by other buttons show here too.
        /// </summary>
        private void OnDressupItemBtnClick(TallenorDressupItemButton button)
        {
            ChangeStatus();

        }

        private void ChangeStatus()
        {
            if (roleControl.CurRole.Dress.ItemIsDressed(m_DressItemData.id))
            {
                m_Select.gameObject.SetActive(true);
            }
            else
            {
                m_Select.gameObject.SetActive(false);
            }
        }

        public TallenorRoleDressItemHolder DressupItemData { get { return m_DressItemData; } }

        [Inject]
        public TallenorRoleControl roleControl { get; set; }

        [Inject]
        public TallenorDressupItemBtnClickSignal dressupItemBtnClickSignal { get; set; }

        protected override bool IsTouchEnabled
        {
            get
            {
                if (m_InDrag)
                {
                    return false;
                }
                return base.IsTouchEnabled;
            }
        }

        protected override void OnClick()
        {
            // While the lock control reports the item unpurchased, a click only runs Work and
            // changes no clothing.
            if (m_ButtonState != null && !m_ButtonState.IsPurchased)
            {
                m_ButtonState.Work();
                return;
            }
            // The selection mark, kept by ChangeStatus, decides whether this click adds or removes
            // the item.
            if (!m_Select.gameObject.activeInHierarchy)
            {
                roleControl.CurRole.Dress.AddDressItem(m_DressItemData.id, (modelSet) =>
                {
                    dressupItemBtnClickSignal.Dispatch(this);
                });

                // Runs right after AddDressItem returns, not inside its callback.
                PlayEffect(m_DressItemData.id);

            }
            else
            {
                roleControl.CurRole.Dress.RemoveDressItem(m_DressItemData.id, () =>
                {
                    dressupItemBtnClickSignal.Dispatch(this);
                });
            }
        }

        private void PlayEffect(string id)
        {
            // Ids are matched by substring, so an id containing "shoes" gets no effect, while one
            // containing none of these names gets an effect on each renderer of its model set.
            List<string> partIds = new List<string>(){
            "shoes","top","jackets","leotards","pants","skirts","tights","tutus"
        };
            bool hasPartId = false;
            foreach (string partId in partIds)
            {
                if (id.Contains(partId))
                {
                    hasPartId = true;
                    break;
                }
            }
            if (hasPartId)
            {
                return;
            }
            TallenorDressItemModelSet modelSet = roleControl.CurRole.Dress.GetDressItem(id);
            modelSet.ItemRenderers.ForEach((smr) =>
            {
                TallenorSkinnedMeshEffect.Create(smr);
            });
        }

        [Inject]
        public TallenorDressStateModel dressStateModel { get; set; }

        private void InitStateControl()
        {
            m_ButtonState = GetComponentInChildren<GameButtonStateControl>();
            // Buttons without a GameButtonStateControl child keep m_ButtonState null, which
            // OnClick treats as freely usable.
            if (m_ButtonState == null)
            {
                return;
            }

            TallenorLockableItemData itemStateData = new TallenorLockableItemData();
            itemStateData.itemId = m_DressItemData.id;
            itemStateData.storeProductId = TallenorStoreID.AllItems;
            itemStateData.price = m_DressItemData.price;
            itemStateData.lockType = m_DressItemData.lockType;

            // Builds "<role label>_<parent id>_<linked parent id>_<order+1>" with the number
            // padded to three digits, so order 4 gives "005"; any role other than Ballet uses
            // "DressUp Hip Hop".
            itemStateData.flurryKey = string.Format("{0}_{1}_{2}_{3:D3}", TallenorRoot.GetInstance<GameGlobalData>().curRole == GameRoleID.Ballet ? "DressUp Ballerina" : "DressUp Hip Hop",
                m_DressItemData.ParentHolder.id, m_DressItemData.LinkedDressItemHolder.ParentHolder.id, m_DressItemData.order + 1);

            m_ButtonState.InitState(itemStateData, dressStateModel);
            // Replays the click once the lock control releases the item.
            m_ButtonState.OnReleased = this.OnClick;
        }
    }
}
