/*
 * Runs one draggable makeup item inside a scroll view. Create loads a chosen prefab, binds the
 * item data and fills the icons. Start records the drag transform's starting rotation and scale. A
 * drag start announces itself through a signal and copies its rotation from m_MoveTrans. Drag end
 * sends the drag back to the scroll view, returns the item to its slot (also sending a paint-end
 * signal for its category), or just refreshes the grid. OnMoveBackFinish then puts back the
 * rotation and scale recorded in Start.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using ZenmeNia;
using Debug = ZenmeNia.TallenorDebug;
using UnityEngine.UI;

namespace Game
{
    public class MakeupItemButton : TallenorScrollDragButton
    {
        #region Zenject

        [Inject]
        public ITallenorMakeupData MakeupData { get; set; }

        [Inject]
        public MakeupItemDragStartSignal m_DragStartSignal { get; set; }
        [Inject]
        public TallenorMakeupPaintSignal makeupPaintSignal { get; set; }

        [Inject]
        public TallenorMakeupPaintEndSignal makeupPaintEndSignal { get; set; }
        #endregion

        [SerializeField]
        protected Transform m_MoveTrans = null;
        [SerializeField]
        protected Transform m_PaintTrans = null;
        #region Changeing
        [SerializeField]
        private Image[] m_Icons = null;
        /// <summary>
        /// Set only by InitInfo; Init, the name and the paint-end signal all read it.
        /// </summary>
        protected TallenorMakeupItemData m_ItemData = null;

        #endregion

        /// <summary>
        /// Scale recorded in Start and restored when a move-back animation finishes.
        /// </summary>
        private Vector3 m_TargetScale;
        public static MakeupItemButton Create(string prefabsPath, TallenorMakeupItemData data, Transform parent)
        {
            MakeupItemButton pBtn = TallenorLoad.Instantiate<MakeupItemButton>(prefabsPath, parent);
            pBtn.InitInfo(data);
            return pBtn;
        }
        protected void InitInfo(TallenorMakeupItemData data)
        {
            m_ItemData = data;
            // The category name goes into the format string directly. For example, m_Index 4 gives
            // "MU_" + category + "_005"; the index is one-based and padded to three digits.
            name = string.Format("{0}_" + m_ItemData.Category.ToString() + "_{1:D3}", "MU", m_ItemData.m_Index + 1);
            Init();
        }
        private Vector3 m_StartEulerAngles;
        protected override void Start()
        {
            base.Start();
            // Recorded before any drag, so OnMoveBackFinish can write these angles back after
            // OnStartDarg has changed the rotation.
            m_StartEulerAngles = m_DragTrans.eulerAngles;
            m_TargetScale = m_DragTrans.localScale;
        }
        protected virtual void Init()
        {
            // Icon i takes path i, so m_IconPaths needs at least as many entries as m_Icons has;
            // any extra paths are ignored.
            for (int i = 0; i < m_Icons.Length; i++)
            {
                TallenorSprite.SetSprite(m_Icons[i], m_ItemData.m_IconPaths[i], false);
            }
        }
        public TallenorMakeupItemData MakeupItemData
        {
            get
            {
                return m_ItemData;
            }
        }

        #region 
        protected override void OnStartDarg()
        {
            base.OnStartDarg();
            m_DragStartSignal.Dispatch(this);
            // While dragging, the item takes on the local rotation of m_MoveTrans.
            m_DragTrans.transform.localEulerAngles = m_MoveTrans.localEulerAngles;
        }

        protected override void OnCCDragMove(PointerEventData eventData)
        {
            //移动中
            base.OnCCDragMove(eventData);
        }

        protected override void OnCCDragEnd(PointerEventData eventData)
        {
            // Ends that arrive without a matching drag start are ignored.
            if (!m_InDrag)
            {
                return;
            }

            // Puts the item back at the sibling position recorded when the drag began, before any
            // branch below uses startSiblingIndex.
            m_DragTrans.SetSiblingIndex(startSiblingIndex);

            if (!m_EnableMove && m_ScrollView != null)//如果这个节点不允许移动
            {
                m_ScrollView.OnDragEnd(eventData);//告诉父容器
            }
            else if ((int)CurMoveType == (int)m_DefaultDragType || (int)CurMoveType == (int)CCSDragType.NONE)//处理拖拽
            {
                if (AutoBack || EnableBack() || !m_EnableSetPos)//总是会弹回来的
                {
                    // Without insert animation the item tweens back through ScrollMoveBack. With
                    // it, the item is reinserted at its old index and the grid is laid out again.
                    if (!m_ScrollView.Enable_Insert_Action)
                    {
                        StartCoroutine(ScrollMoveBack(eventData));
                    }
                    else
                    {
                        m_ScrollView.Insert(gameObject, startSiblingIndex);
                        m_ScrollView.UpdateGrid(true);
                    }

                    // Paint-end is sent on the return-to-slot path only, carrying the item's
                    // category.
                    makeupPaintEndSignal.Dispatch(m_ItemData.Category);
                }
                else
                {
                    m_ScrollView.UpdateGrid(true);
                }
            }
            else//不是拖进ScrollView里，把父容器的Drag事件触发
            {
                if (m_ScrollView != null)
                {
                    m_ScrollView.OnDragEnd(eventData);//告诉父容器
                }
            }

            // Every branch that gets past the early return resets the button state and clears the
            // scroll view's drag flag.
            InitStatus();
            m_ScrollView.InDrag = false;
        }

        protected override void OnMoveBackFinish()
        {
            base.OnMoveBackFinish();
            // The angles recorded in Start are applied as the local rotation, replacing the one
            // copied from m_MoveTrans during the drag.
            m_DragTrans.transform.localEulerAngles = m_StartEulerAngles;
            m_DragTrans.localScale = m_TargetScale;
        }
        #endregion
    }
}
