using Game;
using UnityEngine;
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
		private const string Tabs = "Home/Canvas/CategoryScroll/Grid";
		private const string Items = "Home/Canvas/ItemScroll/Grid";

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
				Assert.Equal(7, game.Find(Tabs).transform.childCount);
				Assert.Equal("home_icon_eyeball_s", Icon(game, "EyeBall"));
				Assert.Equal(12, game.Find(Items).transform.childCount);
				Assert.NotNull(game.Find(Items + "/Customization_eyeball_4/m_Select"));
				Assert.Null(game.Find(Items + "/Customization_eyeball_1/m_Select"));
				Assert.Equal("CommonHomeAnimator", game.Find("ballet").GetComponent<Animator>().runtimeAnimatorController.name);

				game.Tap("NoseSize");
				game.Wait(0.1f);
				game.Tap("SkinColor");
				game.Wait(1);
				game.Tap("NoseSize");
				game.Wait(1);
				Assert.Equal(6, game.Find(Items).transform.childCount);
				Assert.NotNull(game.Find(Items + "/Customization_nosesize_1"));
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
				SkinnedMeshRenderer head = ballet.Body.GetRenderer(TallenorRoleRendererID.Head);
				Assert.Equal(100, head.GetBlendShapeWeight(11));
				Assert.Equal(0, head.GetBlendShapeWeight(8));
				Assert.InRange(Mathf.DeltaAngle(ballet.transform.eulerAngles.y, 0), -1, 1);
				Assert.NotNull(game.Find(Items + "/Customization_facesize_1/m_Select"));
				Assert.Null(game.Find(Items + "/Customization_facesize_4/m_Select"));

				game.Tap("EyeBrow");
				game.Wait(1);
				game.Tap("Customization_eyebrow_10");
				Assert.True(ballet.Dress.ItemIsDressed("eyebrow_010"));

				game.Restart();
				game.ToStyleSelection();
				Assert.Equal(9, game.Get<GameGlobalData>().roleInfos(GameRoleID.Ballet).eyebrow);
				Assert.True(game.Find("ballet").GetComponent<TallenorRoleEntity>().Dress.ItemIsDressed("eyebrow_010"));
			}
		}
	}
}
