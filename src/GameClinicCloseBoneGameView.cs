/*
 * Receives pointer down, up and click events with empty handlers. As the nearest handler, it keeps
 * these events from reaching handlers further up the hierarchy.
 */
using UnityEngine;
using TabTale;
using UnityEngine.EventSystems;

public class GameClinicCloseBoneGameView : GameView, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
{

	public GameClinicCloseBoneGameView()
	{
	}

	public void OnPointerDown(PointerEventData eventData)
	{
	}

	public void OnPointerClick(PointerEventData eventData)
	{
	}

	public void OnPointerUp(PointerEventData eventData)
	{
	}
}
