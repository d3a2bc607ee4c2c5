using Game;
using Xunit;
using ZenmeNia;

namespace Tests
{
	/// <summary>
	/// What the start saved is there again after the app restarts on the same data folder.
	/// </summary>
	public class SavedProgressTests
	{
		[Fact]
		public void TheChosenStyleTheIntroKeyAndTheSessionCountSurviveARestart()
		{
			using (TestGame game = new TestGame())
			{
				game.ToStyleSelection();
				game.Tap("hiphop");
				game.Wait(4);

				game.Restart();

				Assert.Equal(GameRoleID.HipHop, game.Get<GameRecordStateModel>().CurrentRoleID);
				Assert.Equal(GameRoleID.HipHop, game.Get<GameGlobalData>().curRole);
				Assert.True(game.Get<GameRecordStateModel>().HasKey("IntroEnterKey"));
				Assert.Equal(2, game.Get<TallenorGlobalRecordModel>().SessionNumber);
				game.Tap("Common_Ok");
				game.Wait(1);
				Assert.DoesNotContain("Flurry: FirstTimeFlow_1_First_Intro_Started", game.Log);
			}
		}
	}
}
