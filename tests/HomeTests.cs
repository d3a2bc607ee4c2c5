/*
 * Drives the face editor through a TestGame harness. Each test enters a scene, taps or drags
 * objects found by name or hierarchy path, advances time with Wait, and asserts on scene objects,
 * saved role data, the log or popups. The two grid paths and the Icon helper are shared by all
 * tests, and each game is disposed by its using block. A purchase is faked with
 * PsdkBilling.MarkPurchasedForTest before the locked item or scene is tried again, so the purchase
 * has to come before that retry.
 */
using Game;
using TabTale.Plugins.PSDK;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;
using ZenmeNia;

namespace Tests
{
	/// <summary>
	/// The face editor (Home), its item locks and the store popups.
	/// </summary>
	public class HomeTests
	{
		/// <summary>
		/// Grid whose children are the category tabs; its child count is the number of categories.
		/// </summary>
		private const string Tabs = "Home/Canvas/CategoryScroll/Grid";
		/// <summary>
		/// Grid whose children are the item buttons of the selected category; it is refilled when
		/// the category changes.
		/// </summary>
		private const string Items = "Home/Canvas/ItemScroll/Grid";

		/// <summary>
		/// Finds the tab by name, then its m_CategoryIcon child, and returns the sprite name. In
		/// these assertions the selected tab's sprite ends in _s and an unselected one has no
		/// suffix.
		/// </summary>
		private static string Icon(TestGame game, string tab)
		{
			return game.Find(tab).transform.Find("m_CategoryIcon").GetComponent<UnityEngine.UI.Image>().sprite.name;
		}

		[Fact]
		public void HomeShowsATabPerCategoryTheFirstSelectedWithItsItemsAndOkEntersTheMap()
		{
			using (TestGame game = new TestGame())
			{
				game.Enter(TallenorSceneID.Home);
				// There are seven tabs and the first one, EyeBall, is selected with twelve items.
				// The select mark sits on eyeball_4, not on the first item of the list.
				Assert.Equal(7, game.Find(Tabs).transform.childCount);
				Assert.Equal("home_icon_eyeball_s", Icon(game, "EyeBall"));
				Assert.Equal(12, game.Find(Items).transform.childCount);
				Assert.NotNull(game.Find(Items + "/Customization_eyeball_4/m_Select"));
				Assert.Null(game.Find(Items + "/Customization_eyeball_1/m_Select"));
				Assert.Equal("CommonHomeAnimator", game.Find("ballet").GetComponent<Animator>().runtimeAnimatorController.name);

				// The SkinColor tap comes only 0.1 s after NoseSize, and the asserts treat it as
				// ignored. After a second the list holds six nosesize items and SkinColor keeps
				// its plain sprite.
				game.Tap("NoseSize");
				game.Wait(0.1f);
				game.Tap("SkinColor");
				game.Wait(1);
				Assert.Equal(6, game.Find(Items).transform.childCount);
				GameObject first = game.Find(Items + "/Customization_nosesize_1");
				Assert.NotNull(first);
				// Tapping the tab that is already selected must keep the same item objects
				// (Assert.Same), not rebuild the list.
				game.Tap("NoseSize");
				game.Wait(1);
				Assert.Same(first, game.Find(Items + "/Customization_nosesize_1"));
				Assert.Equal("home_icon_skincolor", Icon(game, "SkinColor"));

				game.Tap("Common_Ok");
				game.Wait(1);
				Assert.Equal("Map", SceneManager.GetActiveScene().name);
			}
		}
		[Fact]
		public void AnItemAppliesSavesAndTurnsHerToTheCameraAndThePickSurvivesARestartThroughTheIntro()
		{
			using (TestGame game = new TestGame())
			{
				game.Enter(TallenorSceneID.Home);
				TallenorRoleEntity ballet = game.Find("ballet").GetComponent<TallenorRoleEntity>();
				game.Tap("FaceSize");
				game.Wait(1);
				game.Tap("Customization_facesize_1");
				game.Wait(1);
				// Only the head's blend-shape weights at indices 11 and 8 are checked, expected at
				// 100 and 0 after facesize_1 is picked.
				SkinnedMeshRenderer head = ballet.Body.GetRenderer(TallenorRoleRendererID.Head);
				Assert.Equal(100, head.GetBlendShapeWeight(11));
				Assert.Equal(0, head.GetBlendShapeWeight(8));
				// DeltaAngle gives the signed shortest difference, so a yaw of 359.5 still counts
				// as facing the camera at 0.
				Assert.InRange(Mathf.DeltaAngle(ballet.transform.eulerAngles.y, 0), -1, 1);
				Assert.NotNull(game.Find(Items + "/Customization_facesize_1/m_Select"));
				Assert.Null(game.Find(Items + "/Customization_facesize_4/m_Select"));

				game.Tap("EyeBrow");
				game.Wait(1);
				game.Tap("Customization_eyebrow_10");
				// There is no Wait here, so the item must be dressed within the tap itself.
				Assert.True(ballet.Dress.ItemIsDressed("eyebrow_010"));

				game.Restart();
				game.ToStyleSelection();
				// Item names count from 1 and the saved index from 0: Customization_eyebrow_10 is
				// stored as 9 and dressed as eyebrow_010.
				Assert.Equal(9, game.Get<GameGlobalData>().roleInfos(GameRoleID.Ballet).eyebrow);
				Assert.True(game.Find("ballet").GetComponent<TallenorRoleEntity>().Dress.ItemIsDressed("eyebrow_010"));
			}
		}
		[Fact]
		public void DraggingTheDancerSpinsHerButADragOnTheListsDoesNot()
		{
			using (TestGame game = new TestGame())
			{
				game.Enter(TallenorSceneID.Home);
				Transform ballet = game.Find("ballet").transform;
				float start = ballet.eulerAngles.y;
				PointerInput.Drag(ballet.gameObject, new Vector2(-40, 0));
				// DeltaAngle keeps the turn in -180..180, so wrapping past 0/360 does not break
				// the 10–20 degree range.
				float turned = Mathf.DeltaAngle(start, ballet.eulerAngles.y);
				Assert.InRange(turned, 10, 20);

				PointerInput.Drag(game.Find("Customization_eyeball_2"), new Vector2(-40, 0));
				// The precision of 3 decimal places means a drag that starts on an item button
				// must not turn the dancer at all.
				Assert.Equal(turned, Mathf.DeltaAngle(start, ballet.eulerAngles.y), 3);
			}
		}
		[Fact]
		public void ALockedItemOpensTheMiniStoreAndAppliesOnlyOnceAllItemsIsBought()
		{
			using (TestGame game = new TestGame())
			{
				game.Enter(TallenorSceneID.Home);
				GameGlobalData globalData = game.Get<GameGlobalData>();
				game.Tap("EyeBrow");
				game.Wait(1);
				Assert.NotNull(game.Find(Items + "/Customization_eyebrow_5/State/m_LockLabel"));
				game.Tap("Customization_eyebrow_5");
				game.Wait(1);
				Assert.Equal(TallenorStoreID.AllItems, game.Find("MiniStorePopup").GetComponent<GameMiniStorePopManager>().MiniStoreID);
				// While the store is open, the locked pick must not be applied (the eyebrow index
				// stays 0).
				Assert.Equal(0, globalData.curRoleInfos.eyebrow);
				Assert.False(globalData.DURVUsed);
				game.Tap("Close");
				game.Wait(1);

				PsdkBilling.MarkPurchasedForTest("AllItems");
				// After the fake purchase, the same tap applies at once with index 4 for
				// eyebrow_5, and no store opens.
				game.Tap("Customization_eyebrow_5");
				Assert.Equal(4, globalData.curRoleInfos.eyebrow);
				Assert.Null(game.Find("MiniStorePopup"));
			}
		}
		[Fact]
		public void TheMainStoreLogsEachTapAndBackAsCloseAndSaysMainStoreWhenClosed()
		{
			using (TestGame game = new TestGame())
			{
				game.Enter(TallenorSceneID.Home);
				System.Collections.Generic.List<string> closed = new System.Collections.Generic.List<string>();
				game.Get<TallenorPopupClosedSignal>().AddListener(closed.Add);
				game.Tap("Common_MainStore");
				game.Wait(1);
				Assert.Equal(TallenorStoreID.None, game.Find("MainStorePopup").GetComponent<GameMainStorePopManager>().MiniStoreID);
				game.Tap("FullVersion");
				// The suffix uses the duration read right after the tap, and both log lines are
				// matched against it. Back must also return true and be logged as Close.
				string counters = ", Game_Duration=" + game.Get<TallenorGlobalRecordModel>().GameDuration + ", Session_Number=1}";
				Assert.True(game.Back());
				game.Wait(1);

				Assert.Contains("Flurry: Customization_buttonStore {Clicks=FullVersion" + counters, game.Log);
				Assert.Contains("Flurry: Customization_buttonStore {Clicks=Close" + counters, game.Log);
				// The closed signal must fire exactly once, naming the main store.
				Assert.Equal(new[] { "MainStore" }, closed);
				Assert.Null(game.Find("MainStorePopup"));
			}
		}
		[Fact]
		public void ALockedSceneShowsTheLockPopupWhoseCloseUnlocksItOnlyOnceBought()
		{
			using (TestGame game = new TestGame())
			{
				game.Enter(TallenorSceneID.Clinic);
				Assert.Equal(TallenorStoreID.Doctor, game.Find("SceneLockPopup").GetComponent<MiniStoreManager>().MiniStoreID);
				Assert.Contains("Flurry: Scene_Entries_Ballerina {Scene=Doctor_locked}", game.Log);
				// Backing out of the lock popup without a purchase returns to Map and starts no
				// unlocked-duration log.
				game.Back();
				game.Wait(2);
				Assert.DoesNotContain("Flurry: Doctor_duration_unlocked started", game.Log);
				Assert.Equal(TallenorSceneID.Map, game.Get<GameGlobalData>().CurSceneID);

				game.Enter(TallenorSceneID.Clinic);
				// With the Doctor product marked bought, the same Back closes the popup and stays
				// in Clinic.
				PsdkBilling.MarkPurchasedForTest("Doctor");
				game.Back();
				game.Wait(2);
				Assert.Contains("Flurry: Doctor_duration_unlocked started", game.Log);
				Assert.Equal(TallenorSceneID.Clinic, game.Get<GameGlobalData>().CurSceneID);
			}
		}
	}
}
