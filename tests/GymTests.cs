/*
 * Drives the gym scene. Start builds and enters a game with a chosen dancer and difficulty, then
 * closes how-to-play so the countdown runs; the caller disposes the game. TapNote taps whatever
 * note is showing and Label reads a score text. Tests step time with Wait or single frames and
 * check the labels, the star status, the rope animation and the dancer's saved fitness and stars.
 */
using System.Linq;
using Game;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using ZenmeNia;

namespace Tests
{
	/// <summary>
	/// The gym: difficulty, countdown, tapped notes, the workout phases and the reward.
	/// </summary>
	public class GymTests
	{
		/// <summary>
		/// The gym entered, a difficulty picked and how-to-play closed: the countdown runs.
		/// </summary>
		private static TestGame Start(string level, GameRoleID role = GameRoleID.Ballet)
		{
			// The game is returned undisposed; each test wraps it in using.
			TestGame game = new TestGame();
			game.Get<GameGlobalData>().curRole = role;
			game.Enter(TallenorSceneID.GYM);
			game.Tap(level);
			game.Wait(1);
			game.Tap("Close");
			game.Wait(0.5f);
			return game;
		}

		private static string Label(TestGame game, string name)
		{
			return game.Find("GYM/Canvas/" + name).GetComponent<Text>().text;
		}

		/// <summary>
		/// Taps the note on screen at once (a double note twice, the first tap leaving it and the score); false if there is none.
		/// </summary>
		private static bool TapNote(TestGame game)
		{
			// Takes the first note under Notes in hierarchy order.
			DanceSceneButton note = game.Find("Notes").GetComponentInChildren<DanceSceneButton>();
			if (note == null)
			{
				return false;
			}
			string score = Label(game, "Score");
			PointerInput.Tap(note.gameObject);
			// A double note needs two taps: the first must leave the score text unchanged and the
			// note alive. The null check uses Unity's equality, which treats a destroyed object as
			// null.
			if (note is DanceSceneDoubleButton)
			{
				Assert.Equal(score, Label(game, "Score"));
				Assert.True(note != null);
				PointerInput.Tap(note.gameObject);
			}
			return true;
		}

		[Fact]
		public void DifficultyButtonSetsTheLevelAndItsCloseStartsOneGame()
		{
			using (TestGame game = new TestGame())
			{
				game.Enter(TallenorSceneID.GYM);
				Assert.Contains("Popup: GYMSelectGradePrefab", game.Log);
				game.Tap("Hard");
				game.Wait(1);
				// Hard sets GymHardLevel to 3 and opens how-to-play once. A second entry closed
				// with Back starts at Easy and opens how-to-play a second time.
				Assert.Equal(3, game.Get<GameGlobalData>().GymHardLevel);
				Assert.Equal(GYMLevelType.Hard, game.Get<GameGYMData>().CurLevelType);
				Assert.Single(game.Log, line => line == "Popup: Panel_HowToPlay");

				// Closed another way, the game starts at Easy.
				game.Enter(TallenorSceneID.GYM);
				game.Back();
				game.Wait(1);
				Assert.Equal(GYMLevelType.Easy, game.Get<GameGYMData>().CurLevelType);
				Assert.Equal(2, game.Log.Count(line => line == "Popup: Panel_HowToPlay"));
			}
		}

		[Fact]
		public void HipHopWearsAHelmetInTheGymOnly()
		{
			using (TestGame game = Start("Medium", GameRoleID.HipHop))
			{
				// In the gym the hip-hop dancer wears one helmet item, her hair is hidden and
				// multi-touch is on. The map undoes each of these, and GymHardLevel returns to 0.
				TallenorRoleEntity dancer = game.Get<TallenorRoleControl>().CurRole;
				Assert.Equal("gym_hiphop_animator", dancer.Animation.animator.runtimeAnimatorController.name);
				Assert.True(dancer.Dress.ItemIsDressed("helmet_hair"));
				Assert.Single(dancer.Dress.GetAllDressIds(), id => id.StartsWith("girl_helmet_00"));
				Assert.All(dancer.Dress.GetDressItemsByCategory("hair"), item => Assert.False(item.IsActive));
				Assert.True(Input.multiTouchEnabled);

				game.Enter(TallenorSceneID.Map);
				Assert.False(dancer.Dress.ItemIsDressed("helmet_hair"));
				Assert.DoesNotContain(dancer.Dress.GetAllDressIds(), id => id.StartsWith("girl_helmet_00"));
				Assert.All(dancer.Dress.GetDressItemsByCategory("hair"), item => Assert.True(item.IsActive));
				Assert.False(Input.multiTouchEnabled);
				Assert.Equal(0, game.Get<GameGlobalData>().GymHardLevel);
			}
		}

		[Fact]
		public void CountdownThenNotesScoreAndThreeMissesBreakTheJump()
		{
			using (TestGame game = Start("Easy"))
			{
				Image count = game.Find("TimeCount").GetComponent<Image>();
				Assert.Equal("count_3", count.sprite.name);
				// Starting at count_3, the countdown logs four gym_count lines within 3.1 s and
				// removes itself. No note is showing yet, but one is 0.3 s later.
				game.Wait(3.1f);
				Assert.Equal(4, game.Log.Count(line => line.Contains("gym_count")));
				Assert.Null(game.Find("TimeCount"));
				Assert.Null(game.Find("Notes").GetComponentInChildren<DanceSceneButton>());
				game.Wait(0.3f);
				Assert.True(TapNote(game));
				// A tap at once is perfect: 10 points, combo 1, perfect 1 and a moving star with
				// status 3. The next note, tapped 0.6 s after it appears, adds 5 to make 15, and
				// perfect stays 1.
				Assert.Equal("10", Label(game, "Score"));
				Assert.Equal("1", Label(game, "Combo"));
				Assert.Equal("1", Label(game, "Perfect"));
				GameMoveStar star = game.Find("StarTempRoot").GetComponentInChildren<GameMoveStar>();
				Assert.Equal(3, star.m_StatusValue);
				// A tap in the second third of the tap time is cool.
				while (game.Find("Notes").GetComponentInChildren<DanceSceneButton>() == null)
				{
					EngineLoop.Frame();
				}
				game.Wait(0.6f);
				Assert.True(TapNote(game));
				Assert.Equal("15", Label(game, "Score"));
				Assert.Equal("1", Label(game, "Perfect"));

				// Left to run out, notes are misses; the third in a row breaks the jump.
				Animation rope = game.Find("Rope").GetComponent<Animation>();
				bool fell = false;
				// Steps at most 270 frames (30 × 9) until rope_003 plays. The misses reset the
				// combo and leave the score at 15.
				for (int frame = 0; frame < 30 * 9 && !fell; frame++)
				{
					EngineLoop.Frame();
					fell = rope.IsPlaying("rope_003");
				}
				Assert.True(fell);
				Assert.Equal("0", Label(game, "Combo"));
				Assert.Equal("15", Label(game, "Score"));
			}
		}

		[Theory]
		[InlineData(GameRoleID.Ballet)]
		[InlineData(GameRoleID.HipHop)]
		public void DancerJumpsThenSpinsThenTheFullBarRewardsAndLeaves(GameRoleID dancerRole)
		{
			using (TestGame game = Start("Easy", dancerRole))
			{
				GameGlobalData globalData = game.Get<GameGlobalData>();
				GameRoleDB role = globalData.roleInfos(dancerRole);
				float fitness = role.fitnesslevel;
				CCCharacterAnimation dancer = game.Get<TallenorRoleControl>().CurRole.Animation;
				bool spun = false;
				// Taps any note every 0.1 s, at most 1500 times, until the fitness reward is used.
				// spun is set once the rope is gone while a rotate clip plays.
				for (int i = 0; i < 1500 && !globalData.FitnessRVUsed; i++)
				{
					TapNote(game);
					game.Wait(0.1f);
					spun |= game.Find("Rope") == null && dancer.CurrAnimData.clipName.Contains("rotate");
				}
				Assert.True(spun);
				// Only HipHop ends on a win clip.
				Assert.Equal(dancerRole == GameRoleID.HipHop, dancer.CurrAnimData.clipName.Contains("win"));
				Assert.True(globalData.FitnessRVUsed);
				Assert.Equal(1, game.Get<GameCenterRecordModel>().CompleteGymTime);
				game.Wait(2);
				Assert.Null(game.Find("Notes").GetComponentInChildren<DanceSceneButton>());

				game.Wait(12);
				Assert.Contains("Popup: SkillLevelPopup", game.Log);
				game.Wait(8);
				// Fitness rises by 0.5 × 0.5 = 0.25, compared to three decimals, and the dancer
				// gains one star. The right dialog button then returns to the map.
				Assert.Equal(fitness + 0.5f * 0.5f, role.fitnesslevel, 3);
				Assert.Equal(1, role.curStarNum);
				Assert.Contains(game.Log, line => line.StartsWith("Dialog ") && line.Contains("txt_traning_to_"));
				game.Tap("StoryDialogRight");
				game.Wait(1);
				Assert.Equal(TallenorSceneID.Map, globalData.CurSceneID);
			}
		}
	}
}
