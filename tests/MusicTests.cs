/*
 * Drives the booted game through the dance stage's music item, the special offer and rate-us
 * pop-ups, the achievements record and the photo studio entry. It checks the results mostly
 * through the analytics and log lines the game writes to the Unity log. Each test builds its own
 * TestGame, so saved state starts fresh. Only the achievements test restarts on the same data, to
 * check what stayed saved.
 */
using System.Collections.Generic;
using Game;
using TabTale;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using ZenmeNia;

namespace Tests
{
	/// <summary>
	/// The music pop-ups, rate-us, the special offer, achievements and scene analytics.
	/// </summary>
	public class MusicTests
	{
		/// <summary>
		/// A dancer back for her third dance taps the stage panel's first music item.
		/// </summary>
		private static void TapOwnSong(TestGame game)
		{
			// Set before Enter so the scene opens with two earlier dances already counted. Each
			// tap that follows gets a one-second wait so its pop-up can appear.
			game.Get<GameRecordStateModel>().EnterDanceTime = 2;
			game.Enter(TallenorSceneID.Dance, 3);
			game.Tap("DanceStage_Musics");
			game.Wait(1);
			game.Tap("Ballet_DanceStage_Musics_001");
			game.Wait(1);
		}

		[Fact]
		public void TheOwnSongItemOpensTheSourcePopupOfflineWithoutPluginOrOnlyTheMutePopupWhenMuted()
		{
			using (TestGame game = new TestGame())
			{
				// The source pop-up is expected with both its no-internet tip and its missing-app
				// tip showing.
				TapOwnSong(game);
				Assert.Contains("Flurry: UM_Upload_Music_Button_Clicked", game.Log);
				Assert.NotNull(game.Find("PopupRoot/SelectMusicByPluginPopup/m_NoInternetTip"));
				Assert.NotNull(game.Find("PopupRoot/SelectMusicByPluginPopup/m_NoAppleMusicTip"));
				// Back closes the pop-up so the same item can be tapped again once the music layer
				// is muted.
				game.Back();
				game.Wait(1);

				// With the music layer muted, the item opens only the mute pop-up, and the source
				// pop-up must stay absent.
				game.Get<SoundManager>().MuteSoundLayer(SoundLayer.Music);
				game.Tap("Ballet_DanceStage_Musics_001");
				game.Wait(1);
				Assert.NotNull(game.Find("SelectMusicMutePopup"));
				Assert.Null(game.Find("SelectMusicByPluginPopup"));
			}
		}

		[Fact]
		public void TheSourceButtonsAskForLibraryAccessOpenTheMusicAppAndClose()
		{
			using (TestGame game = new TestGame())
			{
				TapOwnSong(game);
				// The device button leads to the permission pop-up with the library message and
				// not the music-app one.
				game.Tap("PickMusicByDevice");
				game.Wait(1);
				Assert.NotNull(game.Find("PopupRoot/SelectMusicAppleMusicPermissionPopup/m_LibraryMessage"));
				Assert.Null(game.Find("PopupRoot/SelectMusicAppleMusicPermissionPopup/m_AppleMusicMessage"));
				game.Tap("PickMusicByAppleMusic");
				Assert.Contains("Application.OpenURL music://", game.Log);
				game.Tap("PickMusicClose");
				game.Wait(1);
				// Closing reports the offline status and removes the source pop-up.
				Assert.Contains("Flurry: UM_Song_list_poup_click_close {Status=offline}", game.Log);
				Assert.Null(game.Find("SelectMusicByPluginPopup"));
			}
		}

		[Fact]
		public void APickedAppleSongThatCannotBePreparedFallsBackToTheStageMusic()
		{
			using (TestGame game = new TestGame())
			{
				TapOwnSong(game);
				GameDanceData danceData = game.Get<GameDanceData>();
				// Dispatching the signal directly marks a song as picked and logs its source as
				// Apple. The wait then lets the source pop-up close.
				game.Get<MusicPickedSongSignal>().Dispatch(MusicSongInfo.Create("song", true));
				Assert.True(danceData.havePickedSong);
				Assert.Contains("Flurry: UM_Song_Selected {Source=Apple}", game.Log);
				game.Wait(1);
				Assert.Null(game.Find("SelectMusicByPluginPopup"));

				// Playing the record music is expected to clear the picked flag and fall back to
				// the stage's own track.
				GameMusicControl.Instance.PlayRecordMusic();
				Assert.False(danceData.havePickedSong);
				Assert.Equal("opera_stage_music_01", danceData.currMusicModelName);
			}
		}

		[Fact]
		public void AfterTheDancesOfferRateUsTogglesAskMeReportsRateStaysOpenAndLaterEntersTheMap()
		{
			using (TestGame game = new TestGame())
			{
				game.Enter(TallenorSceneID.Dance, 3);
				// The offer opens over the dance scene and Back closes it. The panel beneath
				// should then show the m_BattletSpr character, with m_AskTrue not shown yet.
				TallenorMainController.ShowPopup("Panel_SpecialOffer", IModalMaskType.Masked);
				game.Wait(1);
				game.Back();
				game.Wait(1);
				Assert.Equal("m_BattletSpr", game.Find("m_Character").GetComponent<Image>().sprite.name);
				Assert.Null(game.Find("m_AskTrue"));

				// AskMe flips the ask-again choice before RateNow, so the rate line logs True and
				// the rate panel stays open. Later closes with the same choice, and two seconds on
				// the Map scene is active.
				game.Tap("AskMe");
				game.Tap("RateNow");
				Assert.Contains("RateUs: Rate, ask again True", game.Log);
				Assert.NotNull(game.Find("Panel_RateUSPop"));
				game.Tap("Later");
				game.Wait(2);
				Assert.Contains("RateUs: Close, ask again True", game.Log);
				Assert.Equal("Map", SceneManager.GetActiveScene().name);
			}
		}

		[Fact]
		public void TheOfferAndNotEnoughStarsStoresLogTapsAndOnlyACompletedPurchase()
		{
			using (TestGame game = new TestGame())
			{
				// Only the prefix of the click line is matched, because the duration value after
				// it is not fixed.
				TallenorMainController.ShowPopup("Panel_SpecialOffer", IModalMaskType.Masked);
				game.Wait(1);
				game.Tap("Full Version");
				Assert.Contains(game.Log, line => line.StartsWith("Flurry: Cover Page_specialOfferStore {Clicks=Full Version, Game_Duration="));
				Assert.Contains("Flurry: FirstTimeFlow_18a_SpecialOffer_FullVersion_Clicked_Ballerina", game.Log);
				// A FAILED result must log no purchase. A result left at its defaults is then
				// taken as completed and logs On_Purchase with the store's scene name.
				game.Get<IAPPurchaseDoneSignal>().Dispatch(new PurchaseIAPResult { result = IAPEventListener.PurchaseResult.FAILED });
				Assert.DoesNotContain(game.Log, line => line.StartsWith("Flurry: On_Purchase"));
				game.Get<IAPPurchaseDoneSignal>().Dispatch(new PurchaseIAPResult());
				Assert.Contains(game.Log, line => line.StartsWith("Flurry: On_Purchase {SceneName=Cover Page_SpecialOfferStore"));
				game.Back();
				game.Wait(1);

				// Flow step 3 and the guide flag are set before the map is entered. The grey stage
				// door then opens the not-enough-stars store, whose click line is checked the same
				// way.
				game.Get<GameRecordStateModel>().FlowStep = 3;
				UnityEngine.PlayerPrefs.SetInt("FinishSwitchRoleGuide", 1);
				game.Enter(TallenorSceneID.Map);
				game.Tap("Map/Canvas/DoorButtons/enterStageGreyBtn");
				game.Wait(1);
				game.Tap("FullVersion");
				Assert.Contains(game.Log, line => line.StartsWith("Flurry: Activity Selection_notEnoughStarStore {Clicks=FullVersion, Game_Duration="));
			}
		}
		[Fact]
		public void AchievementTiersCountDistinctIdsOnceAndStayReachedAfterARestart()
		{
			using (TestGame game = new TestGame())
			{
				for (int i = 0; i < 10; i++)
				{
					// Ten calls use item_0 to item_8, with item_0 coming twice because i = 9 gives
					// 9 % 9 = 0. That makes nine distinct ids, so with league value -1 no
					// achievement line may appear yet.
					GameCenterData.Instance.SetFashionDesignerAchievements("item_" + i % 9);
				}
				GameCenterData.Instance.SetLeagueAchievements(-1);
				Assert.DoesNotContain(game.Log, line => line.StartsWith("Flurry: Achievement_"));
				// item_9 is the tenth distinct id and reaches the ten-item tier. League value 15
				// is expected to log Achievement_18.
				GameCenterData.Instance.SetFashionDesignerAchievements("item_9");
				GameCenterData.Instance.SetLeagueAchievements(15);
				Assert.Contains("Flurry: Achievement_10_Reached", game.Log);
				Assert.Contains("Flurry: Achievement_18_Reached", game.Log);

				// After a restart on the same data the same calls log nothing, because both tiers
				// were saved as reached. The list still holds ten ids, so the repeated item_9 was
				// not stored twice.
				game.Restart();
				GameCenterData.Instance.SetFashionDesignerAchievements("item_9");
				GameCenterData.Instance.SetLeagueAchievements(15);
				Assert.DoesNotContain(game.Log, line => line.StartsWith("Flurry: Achievement_"));
				Assert.Equal(10, game.Get<GameCenterRecordModel>().FashionDesignerAchievementsList.Count);
			}
		}
		[Fact]
		public void EnteringThePhotoStudioUnpaidLogsItsEntriesAsLocked()
		{
			using (TestGame game = new TestGame())
			{
				// Entering unpaid logs three lines naming the locked photobooth, with duration 0,
				// session 1 and progress 0 on a fresh game.
				game.Enter(TallenorSceneID.Photo);
				Assert.Contains("Flurry: Scene_Entries_Ballerina {Scene=Photobooth_locked}", game.Log);
				Assert.Contains("Flurry: Photobooth_entry_locked {Game_Duration=0, Session_Number=1, Progress=0}", game.Log);
				Assert.Contains("Flurry: Scene_Entry {From_Other=Photobooth_locked, 1_Progress=0}", game.Log);
			}
		}
	}
}
