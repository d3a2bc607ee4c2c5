/*
 * Covers the intro and the dance-style choice. A new TestGame starts in the intro, so these tests
 * tap without calling Enter, and ToStyleSelection jumps to the choice. The tests check that a pick
 * saves the role and the intro key, that taps during dialogs or on the floor pick nothing, and
 * that tapping a dialog advances its line.
 */
using Game;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;
using ZenmeNia;

namespace Tests
{
	/// <summary>
	/// The intro show and picking a dance style.
	/// </summary>
	public class IntroTests
	{
		[Fact]
		public void TappingADancerPicksHerStyleSavesItAndEntersTheMapThreeSecondsLater()
		{
			using (TestGame game = new TestGame())
			{
				game.ToStyleSelection();
				TallenorRoleEntity dj = game.Find("DJ").GetComponent<TallenorRoleEntity>();
				Assert.True(dj.Dress.ItemIsDressed("boy_jackets_005_001"));
				Assert.Contains("Dialog Presenter: txt_intro_dj_05", game.Log);

				game.Tap("hiphop");

				GameRecordStateModel record = game.Get<GameRecordStateModel>();
				Assert.Equal(GameRoleID.HipHop, game.Get<GameGlobalData>().curRole);
				Assert.Equal(GameRoleID.HipHop, record.CurrentRoleID);
				// The intro key is saved at the tap; the second test checks that it stays absent
				// when nothing is picked.
				Assert.True(record.HasKey("IntroEnterKey"));
				Assert.Same(game.Get<GameAnimatorData>().CA_Intro_HiphopPose, game.Find("hiphop").GetComponent<TallenorRoleEntity>().Animation.CurrAnimData);
				// The intro is still active at 2.5 s and Map is active by 3.5 s, which brackets
				// the three-second delay.
				game.Wait(2.5f);
				Assert.Equal("Intro", SceneManager.GetActiveScene().name);
				game.Wait(1);
				Assert.Equal("Map", SceneManager.GetActiveScene().name);
				Assert.Equal(TallenorSceneID.Map, game.Get<GameGlobalData>().CurSceneID);
			}
		}

		[Fact]
		public void TapsDuringTheDialogsOrOnTheFloorPickNothing()
		{
			using (TestGame game = new TestGame())
			{
				game.Tap("Common_Ok");
				game.Wait(3);
				game.Tap("ballet");
				game.Wait(25);
				// A tap near the screen corner should hit no dancer.
				PointerInput.TapScreen(new Vector2(5, 5));
				game.Wait(4);

				Assert.False(game.Get<GameRecordStateModel>().HasKey("IntroEnterKey"));
				Assert.Equal("Intro", SceneManager.GetActiveScene().name);
				Assert.DoesNotContain("Flurry: FirstTimeFlow_4a_Ballerina_Selected", game.Log);
			}
		}

		[Fact]
		public void TappingAStoryDialogShowsItsNextLineBeforeItClosesByItself()
		{
			using (TestGame game = new TestGame())
			{
				game.Tap("Common_Ok");
				game.Wait(2.5f);
				Assert.Contains("Dialog Presenter: txt_intro_dj_01", game.Log);
				Assert.True(TallenorStoryDialogManager.Instance.isUseMask);

				// The next line must be logged at once, without a Wait.
				game.Tap("StoryDialogDJLeft");

				Assert.Contains("Dialog Presenter: txt_intro_dj_02", game.Log);
			}
		}
	}
}
