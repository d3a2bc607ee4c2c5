using UnityEngine;
using ZenmeNia;

/// <summary>
/// Asks the player to allow music access in the settings (Apple Music or the device library
/// text); its button dispatches MusicButtonSignal with its name (PickMusicRequestPermission).
/// </summary>
public class GameMusicPermissionPopupView : TallenorUIPopupView
{
	[SerializeField]
	private GameObject m_AppleMusicMessage;

	[SerializeField]
	private GameObject m_LibraryMessage;

	[Inject]
	public MusicButtonSignal musicButtonSignal { get; set; }

	public bool ShowMessageForAppleMusic
	{
		set
		{
			m_AppleMusicMessage.SetActive(value);
			m_LibraryMessage.SetActive(!value);
		}
	}

	protected override void OnButtonClickWithButtonName(string buttonName)
	{
		musicButtonSignal.Dispatch(buttonName);
	}
}
