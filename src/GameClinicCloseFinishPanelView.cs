/*
 * Routes both a click on the panel and the device back button to one shared handler. It subscribes
 * to the back button service on register and unsubscribes on unregister.
 */
using UnityEngine;
using TabTale;
using UnityEngine.EventSystems;
using Game;

public class GameClinicCloseFinishPanelView : GameView, IPointerClickHandler, IBackButtonListener
{
	public GameObject mFinishPabel;

	public string[] paraName;

	public string[] valueName;

	public string popUpName = string.Empty;

	public string eventName = string.Empty;

	[Inject]
	public GameData gameData { get; set; }

	[Inject]
	public IBackButtonService backButtonService { get; set; }

	protected override void OnRegister()
	{
		base.OnRegister();
		SubscribeToBackButtonEvent();
	}

	/// <summary>
	/// Unsubscribes before the base teardown, so the service holds no listener for a view that is
	/// going away.
	/// </summary>
	protected override void OnUnRegister()
	{
		UnSubscribeFromBackButtonEvent();
		base.OnUnRegister();
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		OnButtonClick();
	}

	public void OnButtonClick()
	{
	}

	public void SubscribeToBackButtonEvent()
	{
		backButtonService.AddListener(this);
	}

	public void UnSubscribeFromBackButtonEvent()
	{
		backButtonService.RemoveListener(this);
	}

	/// <summary>
	/// Returns true after running the same handler a click uses.
	/// </summary>
	public bool HandleBackButtonPress()
	{
		OnButtonClick();
		return true;
	}
}
