/*
 * A makeup item button that can be dragged out of its scroll list to paint on the face, with a
 * lock state. On init it finds a GameButtonStateControl among its children and builds lock data
 * from the button's sibling index. A click or drag on an item that is not purchased calls the
 * control's Work and stops there. Purchased Eyebrow and Eyecolor items dispatch
 * makeupItemClickSignal on click. The first drag move decides whether the gesture scrolls the list
 * or lifts the item; later moves either follow the pointer and dispatch the paint position, or
 * pass the drag to the scroll view.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using ZenmeNia;
using Game;

namespace Game
{
    /// <summary>
    /// A signal that carries the item button it concerns.
    /// </summary>
    public class MakeupItemDragStartSignal : strange.extensions.signal.impl.Signal<MakeupItemButton>
    {
    }
}

public class MakeupDragButton : MakeupItemButton
{
    /// <summary>
    /// Its local position is the offset applied when the dragged item is placed under the pointer.
    /// </summary>
    [SerializeField]
    protected Transform m_OffsetTrans;


    public Transform m_GoldTrans;

    private GameButtonStateControl m_StateControl;

    private TallenorLockableItemData data;

    [Inject]
    public TallenorDressStateModel dressStateModel { get; set; }

    [Inject]
    public TallenorMakeupItemClickSignal makeupItemClickSignal { get; set; }

    protected override void Init()
    {
        base.Init();

        InitStatusControl();
    }

    protected void InitStatusControl()
    {
        if(m_StateControl == null)
            m_StateControl = GetComponentInChildren<GameButtonStateControl>();

        // Without a state control the item has no lock data, and the IsPurchased checks below are
        // skipped.
        if(m_StateControl == null)
            return;

        data = new TallenorLockableItemData();
        data.price = 0;
        data.itemId = this.name;
        data.storeProductId = TallenorStoreID.AllItems;
        data.lockType = TallenorLockType.Non;

        int idx = this.transform.GetSiblingIndex();

        // Index 0 always stays unlocked. Other indices cycle by idx % 3: 1 → Non, 2 → RV, 0 → IAP,
        // so indices 1, 2, 3, 4 give Non, RV, IAP, Non. The index is read once here, so reordering
        // siblings later does not change the lock.
        if(idx > 0)
        { // 第1个固定
            switch(idx % 3)
            {
            case 1:
                data.lockType = TallenorLockType.Non;
                break;
            case 2:
                data.lockType = TallenorLockType.RV;
                break;
            default:
                data.lockType = TallenorLockType.IAP;
                break;
            }
        }

        m_StateControl.InitState(data, dressStateModel);

        // Releases reported by the state control are routed into OnClick.
        m_StateControl.OnReleased = OnClick;
    }

    protected override void OnClick()
    {
        base.OnClick();

        // For a locked item the state control handles the press, and the category signal below is
        // not sent.
        if(m_StateControl != null && !m_StateControl.IsPurchased)
        {
            m_StateControl.Work();
            return;
        }

        // Only Eyebrow and Eyecolor items dispatch on click.
        if(MakeupItemData.Category == TallenorMakeupCategory.Eyebrow || MakeupItemData.Category == TallenorMakeupCategory.Eyecolor)
        {
            makeupItemClickSignal.Dispatch(this);
        }
    }

    /// <summary>
    /// Waits one second, then runs the same category check and dispatch as OnClick.
    /// </summary>
    IEnumerator DelayOnClick()
    {
        yield return new WaitForSeconds(1.0f);

        if(MakeupItemData.Category == TallenorMakeupCategory.Eyebrow || MakeupItemData.Category == TallenorMakeupCategory.Eyecolor)
        {
            makeupItemClickSignal.Dispatch(this);
        }
    }

    override protected void OnStartDarg()
    {
        if(m_StateControl != null && !m_StateControl.IsPurchased)
        {
            m_StateControl.Work();
            // A locked item cancels its own drag at once by passing null event data to
            // OnCCDragEnd.
            OnCCDragEnd(null);
            return;
        }
            
        base.OnStartDarg();
    }

    override protected void OnCCDragMove(PointerEventData eventData)
    {
        if(!m_InDrag)
            return;

        // 无法移动
        if(m_EnableMove == false && m_ScrollView != null)
        {
            m_ScrollView.OnDrag(eventData);
            return;
        }

        if(CurMoveType == DragMoveType.None)
        {
            // The move type is chosen once from the drag start and the first move, and it is kept
            // for the rest of the drag.
            CurMoveType = GetMoveType(DragStartPos, eventData.position);

            if(CurMoveType == m_ScrollView.DragType)
            {
                OnButtonPress(false);

                if(m_ScrollView != null)
                    m_ScrollView.OnDragStart(eventData);
            }
            else if(CurMoveType == m_DefaultDragType)
            {
                // A high sibling index and reparenting under DragRootObj take the item out of the
                // grid so that it draws on top while it is dragged.
                m_DragTrans.SetSiblingIndex(1000);
                m_DragTrans.SetParent(m_ScrollView.DragRootObj.transform);

                OnStartDarg();
            }
        }
        else
        {
            if(CurMoveType == m_DefaultDragType)
            {
                if(m_EnableSetPos == true)
                {
                    m_DragTrans.position = CCTool.GetScreenToUIWorldPos(eventData.position);
                    // Shifts the item back by m_OffsetTrans's local position, expressed in the
                    // item's own space, so that point rather than the pivot sits at the pointer.
                    m_DragTrans.position = m_DragTrans.TransformPoint(-m_OffsetTrans.localPosition);

                    // The paint point is converted to screen pixels through the UI camera and
                    // dispatched with the category on every move.
                    Vector3 pos = TallenorMainController.UICamera.WorldToScreenPoint(m_PaintTrans.position);

                    makeupPaintSignal.Dispatch(pos, m_ItemData.Category);
                }
            }
            else
            {
                // Keeps the item at its original sibling index while the gesture scrolls the list.
                m_DragTrans.SetSiblingIndex(startSiblingIndex);

                if(m_ScrollView != null)
                    m_ScrollView.OnDrag(eventData);
            }
        }
    }
}
