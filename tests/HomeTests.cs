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
	}
}
