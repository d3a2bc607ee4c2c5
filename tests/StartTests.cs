/*
 * Checks boot, the cover page and scene switching on a booted game. It covers which logo boot
 * shows, which objects survive a scene change, how entering a scene binds and unbinds its module,
 * and how a lock or an open popup stops a scene change. Two tests register hand-built Home and Spa
 * scenes through BuildScene.
 */
using Game;
using TabTale.Plugins.PSDK;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using ZenmeNia;

namespace Tests
{
	/// <summary>
	/// Boot, the framework root with the cover page, and switching scenes.
	/// </summary>
	public class StartTests
	{
		[Fact]
		public void BootShowsTheLogoOfTheDeviceLanguageThenLoadsSceneOne()
		{
			// Booted with zero seconds, one frame shows the English logo for the default language,
			// and half a second later the cover page is loaded.
			using (TestGame game = new TestGame(0))
			{
				EngineLoop.Frame();
				Assert.True(game.Find("m_Logo_EN").activeSelf);
				Assert.False(game.Find("GameFirstSceneManager").transform.Find("m_Logo_CN").gameObject.activeSelf);
				game.Wait(0.5f);
				Assert.Equal("CoverPage", SceneManager.GetActiveScene().name);

				// The language is set before the restart so boot picks the Chinese logo. Dispose
				// sets it back to English.
				Application.systemLanguage = SystemLanguage.Chinese;
				game.Restart(0);
				EngineLoop.Frame();
				Assert.True(game.Find("m_Logo_CN").activeSelf);
				Assert.False(game.Find("GameFirstSceneManager").transform.Find("m_Logo_EN").gameObject.activeSelf);
			}
		}

		[Fact]
		public void CoverPageRootKeepsTheAppContextAndOkEntersTheIntro()
		{
			using (TestGame game = new TestGame())
			{
				GameGlobalData globalData = game.Get<GameGlobalData>();
				// Both lookups return one object, so the game data is also the framework data.
				Assert.Same(globalData, game.Get<TallenorGlobalData>());
				Assert.Equal(TallenorSceneID.CoverPage, globalData.CurSceneID);
				// Kept to check that the same root survives entering the intro.
				TallenorMainController root = TallenorMainController.Instance;

				game.Tap("Common_Ok");
				game.Wait(0.5f);

				Assert.Equal("Intro", SceneManager.GetActiveScene().name);
				Assert.Equal(TallenorSceneID.Intro, globalData.CurSceneID);
				// The cover page becomes the front scene. The root and the global data stay, while
				// the Ok button goes with the cover page.
				Assert.Equal(TallenorSceneID.CoverPage, globalData.FrontSceneID);
				Assert.Same(root, TallenorMainController.Instance);
				Assert.Same(globalData, game.Get<GameGlobalData>());
				Assert.Null(game.Find("Common_Ok"));
			}
		}

		[Fact]
		public void EnteringASceneBindsItsModuleAndLeavingUnbindsIt()
		{
			using (TestGame game = new TestGame())
			{
				// Home is built by hand and registered so EnterScene can load it. Its module binds
				// the category signal and starts the scene music.
				SceneManager.Register(10, "Home", () => BuildScene<GameHomeSceneModule>(TallenorSceneID.Home));
				TallenorMainController.EnterScene(TallenorSceneID.Home);
				game.Wait(0.5f);

				GameGlobalData globalData = game.Get<GameGlobalData>();
				Assert.Equal(TallenorSceneID.Home, globalData.CurSceneID);
				Assert.IsType<GameHomeSceneModule>(game.Get<TallenorSceneModuleBase>());
				Assert.NotNull(game.Get<GameHomeCategoryBtnClickSignal>());
				Assert.Contains("Audio: background music " + globalData.GetSceneBG(TallenorSceneID.Home, globalData.curRole), game.Log);

				TallenorMainController.EnterScene(TallenorSceneID.Map);
				game.Wait(0.5f);

				Assert.Equal(TallenorSceneID.Map, globalData.CurSceneID);
				Assert.Equal(TallenorSceneID.Home, globalData.FrontSceneID);
				// Leaving for the map removes that binding and logs the end of the customization
				// duration.
				Assert.False(TallenorRoot.Binder.HasBinding(typeof(GameHomeCategoryBtnClickSignal)));
				Assert.IsNotType<GameHomeSceneModule>(game.Get<TallenorSceneModuleBase>());
				Assert.Contains(game.Log, line => line.StartsWith("Flurry: Customization_duration_unlocked ended"));
			}
		}

		[Fact]
		public void ALockedSceneShowsTheLockPopupUntilItsProductIsBought()
		{
			using (TestGame game = new TestGame())
			{
				// Entering Spa before buying it shows the lock popup and logs its product.
				SceneManager.Register(11, "Spa", () => BuildScene<TallenorSceneModuleBase>(TallenorSceneID.Spa));
				TallenorMainController.EnterScene(TallenorSceneID.Spa);
				game.Wait(0.5f);
				Assert.True(TallenorMainController.isPopupShowing);
				Assert.Contains("Store: scene locked until SPA is bought", game.Log);

				// Modals are closed and SPA is bought, then the map is entered first so Spa is
				// entered afresh. The log is cleared so only that second entry is checked.
				game.Get<TabTale.IModalityManager>().CloseAllModals();
				PsdkBilling.MarkPurchasedForTest(TallenorStoreControl.GetProductId(TallenorStoreID.SPA));
				TallenorMainController.EnterScene(TallenorSceneID.Map);
				game.Wait(0.5f);
				game.Log.Clear();
				TallenorMainController.EnterScene(TallenorSceneID.Spa);
				game.Wait(0.5f);
				Assert.False(TallenorMainController.isPopupShowing);
				Assert.DoesNotContain("Store: scene locked until SPA is bought", game.Log);
			}
		}

		[Fact]
		public void SceneButtonsAreIgnoredWhileAPopupIsOpen()
		{
			using (TestGame game = new TestGame())
			{
				// With a popup open, the Ok tap must not leave the cover page. Tapped 0.1 seconds
				// after the popup closes, the same button enters the intro.
				TallenorMainController.ShowPopup("NoEnoughStarPopup", TabTale.IModalMaskType.Masked);
				game.Tap("Common_Ok");
				game.Wait(0.5f);
				Assert.Equal("CoverPage", SceneManager.GetActiveScene().name);

				game.Get<TabTale.IModalityManager>().CloseAllModals();
				game.Wait(0.1f);
				game.Tap("Common_Ok");
				game.Wait(0.5f);
				Assert.Equal("Intro", SceneManager.GetActiveScene().name);
			}
		}

		/// <summary>
		/// A scene as the engine loads it: its module first, then its generic scene base.
		/// </summary>
		private static void BuildScene<TModule>(TallenorSceneID sceneID) where TModule : TallenorSceneModuleBase
		{
			// The object stays inactive while components are added. By Unity's rules their Awake
			// and OnEnable then wait until SetActive(true), and by that point m_SceneID is set.
			GameObject scene = new GameObject(sceneID.ToString());
			scene.SetActive(false);
			scene.AddComponent<TModule>();
			scene.AddComponent<GameGenericSceneBase>().m_SceneID = sceneID;
			scene.SetActive(true);
		}
	}
}
