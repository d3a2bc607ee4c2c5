using Game;
using UnityEngine;
using ZenmeNia;

namespace Host
{
	public static partial class GameScenes
	{
		/// <summary>
		/// The music pop-ups, rate-us, the special offer and the not-enough-stars store.
		/// </summary>
		static partial void RegisterMusic()
		{
			GmaeRateUS rateUs = Popup<GmaeRateUS>("Panel_RateUSPop", "Rateus", "RateNow", "AskMe", "Later");
			Child(rateUs.m_ScaleParent.transform, "Character").AddComponent<GameRateusCharacter>();
			SceneData.FillPlaceholders(rateUs.gameObject);
			Popup<GameSpecialOfferPopup>("Panel_SpecialOffer", "SpecialOffer", "Full Version");
			Popup<GameNoEnoughStarPopup>("NoEnoughStarPopup", "NoEnoughStar", "FullVersion");
			Popup<TallenorUIPopupView>("UIPrefabs/SelectMusicMutePopup", "SelectMusicMute");
			Popup<GameMusicPopupView>("UIPrefabs/SelectMusicByPluginPopup", "SelectMusic", "PickMusicByDevice", "PickMusicByAppleMusic", "PickMusicClose");
			Popup<GameMusicPermissionPopupView>("UIPrefabs/SelectMusicAppleMusicPermissionPopup", "MusicPermission", "PickMusicRequestPermission");
		}

		/// <summary>
		/// The dance scene's music control (under its inactive root): the stage music plays from
		/// the AudioSource under curMusicParent.
		/// </summary>
		internal static GameMusicControl MusicControl(Transform parent)
		{
			GameObject music = new GameObject("MusicControl");
			music.transform.SetParent(parent, false);
			GameMusicControl control = music.AddComponent<GameMusicControl>();
			GameObject stageMusic = new GameObject("StageMusic");
			stageMusic.transform.SetParent(music.transform, false);
			stageMusic.AddComponent<AudioSource>();
			SetField(control, "curMusicParent", stageMusic);
			return control;
		}
	}
}
