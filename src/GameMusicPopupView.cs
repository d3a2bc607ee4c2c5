using UnityEngine;
using ZenmeNia;

/// <summary>
/// The music source popup: its buttons dispatch MusicButtonSignal with their names, and
/// PickMusicClose also closes it. Offline or without the music plugin it shows a tip.
/// </summary>
public class GameMusicPopupView : TallenorUIPopupView
{
	[SerializeField]
	private GameObject m_NoInternetTip;

	[SerializeField]
	private GameObject m_NoAppleMusicTip;

	[Inject]
	public MusicButtonSignal musicButtonSignal { get; set; }

	public bool NoInternet
	{
		set { m_NoInternetTip.SetActive(value); }
	}

	public bool NoAppleMusic
	{
		set { m_NoAppleMusicTip.SetActive(value); }
	}

	protected override void OnButtonClickWithButtonName(string buttonName)
	{
		musicButtonSignal.Dispatch(buttonName);
		if (buttonName == "PickMusicClose")
		{
			CloseBtnClick();
		}
	}
}
