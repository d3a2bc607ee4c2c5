using System.Collections.Generic;
using Game;
using TabTale;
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
		[Fact]
		public void RateUsTogglesAskMeReportsRateStaysOpenAndLaterClosesItWithItsKey()
		{
			using (TestGame game = new TestGame())
			{
				List<string> closed = new List<string>();
				game.Get<TallenorPopupClosedSignal>().AddListener(closed.Add);
				TallenorMainController.ShowPopup("Panel_RateUSPop", IModalMaskType.NonMasked);
				game.Wait(1);
				Assert.Equal("m_BattletSpr", game.Find("m_Character").GetComponent<Image>().sprite.name);
				Assert.Null(game.Find("m_AskTrue"));

				game.Tap("AskMe");
				game.Tap("RateNow");
				Assert.Contains("RateUs: Rate, ask again True", game.Log);
				Assert.NotNull(game.Find("Panel_RateUSPop"));
				game.Tap("Later");
				game.Wait(1);
				Assert.Contains("RateUs: Close, ask again True", game.Log);
				Assert.Equal(new[] { "Rateus" }, closed);
			}
		}

		[Fact]
		public void TheOfferAndNotEnoughStarsStoresLogTapsAndOnlyACompletedPurchase()
		{
			using (TestGame game = new TestGame())
			{
				TallenorMainController.ShowPopup("Panel_SpecialOffer", IModalMaskType.Masked);
				game.Wait(1);
				game.Tap("Full Version");
				Assert.Contains(game.Log, line => line.StartsWith("Flurry: Cover Page_specialOfferStore {Clicks=Full Version, Game_Duration="));
				Assert.Contains("Flurry: FirstTimeFlow_18a_SpecialOffer_FullVersion_Clicked_Ballerina", game.Log);
				game.Get<IAPPurchaseDoneSignal>().Dispatch(new PurchaseIAPResult { result = IAPEventListener.PurchaseResult.FAILED });
				Assert.DoesNotContain(game.Log, line => line.StartsWith("Flurry: On_Purchase"));
				game.Get<IAPPurchaseDoneSignal>().Dispatch(new PurchaseIAPResult());
				Assert.Contains(game.Log, line => line.StartsWith("Flurry: On_Purchase {SceneName=Cover Page_SpecialOfferStore"));
				game.Back();
				game.Wait(1);

				TallenorMainController.ShowPopup("NoEnoughStarPopup", IModalMaskType.Masked);
				game.Wait(1);
				game.Tap("FullVersion");
				Assert.Contains(game.Log, line => line.StartsWith("Flurry: Cover Page_notEnoughStarStore {Clicks=FullVersion, Game_Duration="));
			}
		}
		[Fact]
		public void AchievementTiersCountDistinctIdsOnceAndStayReachedAfterARestart()
		{
			using (TestGame game = new TestGame())
			{
				for (int i = 0; i < 10; i++)
				{
					GameCenterData.Instance.SetFashionDesignerAchievements("item_" + i % 9);
				}
				GameCenterData.Instance.SetLeagueAchievements(-1);
				Assert.DoesNotContain(game.Log, line => line.StartsWith("Flurry: Achievement_"));
				GameCenterData.Instance.SetFashionDesignerAchievements("item_9");
				GameCenterData.Instance.SetLeagueAchievements(15);
				Assert.Contains("Flurry: Achievement_10_Reached", game.Log);
				Assert.Contains("Flurry: Achievement_18_Reached", game.Log);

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
				game.Enter(TallenorSceneID.Photo);
				Assert.Contains("Flurry: Scene_Entries_Ballerina {Scene=Photobooth_locked}", game.Log);
				Assert.Contains("Flurry: Photobooth_entry_locked {Game_Duration=0, Session_Number=1, Progress=0}", game.Log);
				Assert.Contains("Flurry: Scene_Entry {From_Other=Photobooth_locked, 1_Progress=0}", game.Log);
			}
		}
	}
}
