/*
 * A draggable clear button shown in a scroll list of makeup items. SetData stores the category and
 * maps it to a clear region: Cheek, Eye (eyebrow, eye colour, eyelash, eyeline, eyeshadow), Mouth
 * (lipgloss, lipstick) or face. On every drag move where the pointer hits a collider of that
 * region and the button is left of 60% of the UI camera's viewport width, it dispatches
 * makeupClearSignal with the category, so listeners can receive it many times in one drag. Drag
 * start always dispatches its own signal; the end signal fires only when the button is sent back
 * to its slot.
 */
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.EventSystems;
using ZenmeNia;

public class MakeupClearButton : TallenorScrollDragButton
{
    private MakeupClearTag m_ClearTag;

    public static MakeupClearButton CreateClearButton(Transform parent)
    {
        MakeupClearButton button = ZenmeNia.TallenorLoad.InstantiateOrCreate<MakeupClearButton>("prefabs/makeup_item_clear", parent);

        return button;
    }

    /// <summary>
    /// Set by SetData; this is the category dispatched with makeupClearSignal, while m_ClearTag is
    /// only used for the collider check.
    /// </summary>
    TallenorMakeupCategory CurCategory;
    public void SetData(TallenorMakeupCategory category)
    {
        CurCategory = category;
        InitTag(category);
    }

    protected void InitTag(TallenorMakeupCategory category)
    {
        switch(category)
        {
        case TallenorMakeupCategory.Cheek:
            m_ClearTag = MakeupClearTag.Cheek;
            break;
        case TallenorMakeupCategory.Eyebrow:
        case TallenorMakeupCategory.Eyecolor:
        case TallenorMakeupCategory.Eyelash:
        case TallenorMakeupCategory.Eyeline:
        case TallenorMakeupCategory.Eyeshadow:
            m_ClearTag = MakeupClearTag.Eye;
            break;
        case TallenorMakeupCategory.Lipgloss:
        case TallenorMakeupCategory.Lipstick:
            m_ClearTag = MakeupClearTag.Mouth;
            break;
        default:
            m_ClearTag = MakeupClearTag.face;
            break;
        }
    }

    [Inject]
    public MakeupClearSignal makeupClearSignal { get; set; }

    [Inject]
    public Game.MakeupClearDragStartSignal makeupClearDragStartSignal { get; set; }

    [Inject]
    public Game.MakeupClearDragEndSignal makeupClearDragEndSignal { get; set; }

    protected override void OnStartDarg()
    {
        base.OnStartDarg();

        makeupClearDragStartSignal.Dispatch();
    }

    override protected void OnCCDragMove(PointerEventData eventData)
    {
        base.OnCCDragMove(eventData);

        // IsTouchCollider checks Input.mousePosition through Camera.main, not eventData.position,
        // so it tests the current mouse position.
        if(MakeupClearTool.IsTouchCollider(m_ClearTag))
        {
            // 过界点
            if(TallenorMainController.UICamera.WorldToViewportPoint(this.transform.position).x < 0.60f)
            {
                // Viewport x runs from 0 at the left edge to 1 at the right, so this fires only
                // while the button is in the left 60% of the screen.
                makeupClearSignal.Dispatch(CurCategory);
            }
        }
    }

    override protected void OnCCDragEnd(PointerEventData eventData)
    {
        // An end event without a drag in progress does nothing.
        if(!m_InDrag)
            return;

        // Puts the button back at the sibling index it had when the drag began.
        m_DragTrans.SetSiblingIndex(startSiblingIndex);

        // 无法移动
        if(m_EnableMove == false && m_ScrollView != null)
        {
            m_ScrollView.OnDragEnd(eventData);
        }
        else
        {
            if(CurMoveType == m_DefaultDragType || CurMoveType == DragMoveType.None)
            {
                if(AutoBack || EnableBack() || m_EnableSetPos == false)
                {
                    // With insertion disabled the button animates back by coroutine; otherwise it
                    // is reinserted at its original index and the grid is laid out again at once.
                    if(m_ScrollView.Enable_Insert_Action == false)
                        StartCoroutine(ScrollMoveBack(eventData));
                    else
                    {
                        m_ScrollView.Insert(gameObject, startSiblingIndex);

                        m_ScrollView.UpdateGrid(true);
                    }

                    makeupClearDragEndSignal.Dispatch();
                }
                else
                {
                    m_ScrollView.UpdateGrid(true);
                }
            }
            else
            {
                if(m_ScrollView != null)
                    m_ScrollView.OnDragEnd(eventData);
            }
        }

        // Clears the drag state and tells the scroll view the drag is over, whichever branch ran
        // above.
        InitStatus();

        m_ScrollView.InDrag = false;
    }
}

namespace Game
{
    /// <summary>
    /// Parameterless signals that the clear button dispatches when its drag starts and when it is
    /// returned to the list.
    /// </summary>
    public class MakeupClearDragStartSignal : Signal
    {
    }

    public class MakeupClearDragEndSignal : Signal
    {
    }
}
