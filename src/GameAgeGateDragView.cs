/*
 * Turns Unity pointer events on this object into Signal dispatches so other code can react to
 * clicks and drags. A click that ends a drag is swallowed, and clicks can also be switched off
 * through enableClick. OnUnRegister clears every listener from all four signals.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using strange.extensions.signal.impl;

/// <summary>
/// Game age gate drag view.
/// </summary>
public class GameAgeGateDragView : TabTale.GameView, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerClickHandler
{
    public int targetAge;
    
    /// <summary>
    /// Set when a drag begins and cleared by the next click, which it suppresses. It is checked
    /// before enableClick, so the flag is consumed even while clicks are disabled.
    /// </summary>
    private bool haveDraged;
    public bool enableClick = true;

    public Signal<GameObject> onClickSignal = new Signal<GameObject>();
    public Signal<PointerEventData> onBeginDragSignal = new Signal<PointerEventData>();
    public Signal<PointerEventData> onDragSignal = new Signal<PointerEventData>();
    public Signal<PointerEventData> onEndDragSignal = new Signal<PointerEventData>();

    protected override void OnRegister()
    {
        base.OnRegister();
    }

    protected override void OnUnRegister()
    {
        // Clearing the listeners here stops handlers from being called on a view that has been
        // unregistered.
        onClickSignal.RemoveAllListeners();
        onBeginDragSignal.RemoveAllListeners();
        onDragSignal.RemoveAllListeners();
        onEndDragSignal.RemoveAllListeners();

        base.OnUnRegister();
    }

    #region IPointerClickHandler implementation
    public void OnPointerClick(PointerEventData eventData)
    {
        if (haveDraged)
        {
            haveDraged = false;
            return;
        }

        if (!enableClick)
        {
            return;
        }

        onClickSignal.Dispatch(gameObject);
    }
    #endregion

    #region IBeginDragHandler implementation
    public void OnBeginDrag(PointerEventData eventData)
    {
        haveDraged = true;
        onBeginDragSignal.Dispatch(eventData);
    }
    #endregion

    #region IDragHandler implementation
    public void OnDrag(PointerEventData eventData)
    {
        onDragSignal.Dispatch(eventData);
    }
    #endregion

    #region IEndDragHandler implementation
    public void OnEndDrag(PointerEventData eventData)
    {
        onEndDragSignal.Dispatch(eventData);
    }
    #endregion
}
