/*
 * Drives the dance scene through the TestGame harness: each test writes the saved visit count and
 * team, enters the scene, taps UI objects by name, advances game time with Wait, and then checks
 * models from Get, private scene fields read by reflection, and lines in game.Log. EnterDance has
 * to run before any scene lookup. StartShow and then WaitForMyTurn build on it to reach the
 * player's turn. Each test owns one game and disposes it through using.
 */
using System.Collections.Generic;
using System.Reflection;
using Game;
using TabTale;
using TabTale.Plugins.PSDK;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using ZenmeNia;

namespace Tests
{
	/// <summary>
	/// The dance scene: entering, the stage, the moves, the battle, effects, pause and leaving.
	/// </summary>
	public class DanceTests
	{
		/// <summary>
		/// Prefix of the move buttons; the three-digit suffix is the move's index plus one, as the
		/// slot test shows: tapping 001 and 004 stores indexes 0 and 3.
		/// </summary>
		private const string Move = "Dance Moves Ballerina_DanceSkill_";

		/// <summary>
		/// Enters the dance scene as a dancer who has danced so many times.
		/// </summary>
		private static GameDanceSceneManage EnterDance(TestGame game, int enterDanceTime, int teamIndex = -1)
		{
			// Both values are written before Enter so the scene reads them while loading. With 0
			// visits it opens SelectDanceUI; with 1 visit and team 0 it opens StageUI, logs the
			// mentor tutorial line and builds three dancers on each side.
			game.Get<GameRecordStateModel>().EnterDanceTime = enterDanceTime;
			game.Get<GameGlobalData>().curRoleInfos.teamIndex = teamIndex;
			game.Enter(TallenorSceneID.Dance, 3);
			// FindObjectOfType returns the first active manager of this type, or null if the scene
			// built none.
			return Object.FindObjectOfType<GameDanceSceneManage>();
		}

		private static T Field<T>(object target, string name)
		{
			// Reads an instance field by name, public or not. A wrong name makes GetField return
			// null so GetValue throws, and a wrong T throws on the cast.
			return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
		}

		/// <summary>
		/// Picks four free moves and starts the show (the skill level popup's bar finishes).
		/// </summary>
		private static void StartShow(TestGame game)
		{
			// Taps four move buttons half a second apart, with 004 tapped twice. SkillDone and a
			// 12 second wait then let the show start before the caller goes on.
			foreach (string move in new[] { "001", "004", "005", "004" })
			{
				game.Tap(Move + move);
				game.Wait(0.5f);
			}
			game.Tap("SkillDone");
			game.Wait(12);
		}

		[Fact]
		public void EnteringBuildsBothTeamsAndAHiddenDJAndOpensTheStepOfThisVisit()
		{
			using (TestGame game = new TestGame())
			{
				GameDanceSceneManage scene = EnterDance(game, 0);
				// On the first visit without a team there is one dancer per side, and the rival is
				// the HipHop role.
				Assert.Single(scene.m_CurRoleTeamDatas);
				Assert.Single(Field<List<GameDanceRoleBaseData>>(scene, "m_BattleRoleTeamDatas"));
				Assert.Equal(GameRoleID.HipHop, Field<List<GameDanceRoleBaseData>>(scene, "m_BattleRoleTeamDatas")[0].roleID);
				Assert.False(Field<TallenorRoleEntity>(scene, "m_RoleDJ").gameObject.activeSelf);
				Assert.NotNull(game.Find("SelectDanceUI"));

				// Going to the map between visits makes the second EnterDance load the scene
				// afresh with the new count and team.
				game.Enter(TallenorSceneID.Map);
				scene = EnterDance(game, 1, 0);
				Assert.Equal(3, scene.m_CurRoleTeamDatas.Count);
				Assert.Equal(3, Field<List<GameDanceRoleBaseData>>(scene, "m_BattleRoleTeamDatas").Count);
				Assert.Contains(game.Log, line => line.Contains("Tutorial_17_2_mentor"));
				Assert.NotNull(game.Find("StageUI"));
				Assert.Null(game.Find("SelectDanceUI"));
			}
		}

		[Fact]
		public void PickingStageItemsPlacesThemAndKeepsTheirIndexesAndTheTrack()
		{
			using (TestGame game = new TestGame())
			{
				EnterDance(game, 2);
				game.Tap("DanceStage_Floor");
				game.Wait(1);
				game.Tap("Ballet_DanceStage_Floor_003");
				game.Wait(1.5f);
				game.Tap("DanceStage_Musics");
				game.Wait(1);
				game.Tap("Ballet_DanceStage_Musics_004");

				GameDanceData danceData = game.Get<GameDanceData>();
				// Floor 003 and music 004 show up in this array as 2 and 3, one below their
				// suffixes. The music index, the track file and the placed floor follow the same
				// picks.
				Assert.Equal(new[] { 0, 2, 0, 0, 3 }, danceData.m_CurDanceStageData);
				Assert.Equal(3, danceData.DanceMusicIndex);
				Assert.Equal("bgm/ballet_theatre_dance_music_03", game.Get<GameGlobalData>().bgAudioID);
				Assert.NotNull(game.Find("Dance/Stage/Floor/dance_floor_03"));
				Assert.Null(game.Find("Dance/Stage/Floor/dance_floor_01"));

				game.Tap("StageDone");
				game.Wait(2);
				Assert.NotNull(game.Find("SelectDanceUI"));
			}
		}

		[Fact]
		public void ALockedStageItemOpensTheStoreAndIsPlacedOnlyOnceBought()
		{
			using (TestGame game = new TestGame())
			{
				EnterDance(game, 2);
				// Visit count 2 opens the stage step. Background 005 is locked, so the tap logs
				// the store request and background 01 stays placed.
				game.Tap("Ballet_DanceStage_BG_005");
				game.Wait(1);
				Assert.Contains("Store: mini store for Dancepack (ItemClickMiniStore)", game.Log);
				Assert.NotNull(game.Find("Dance/Stage/BG/dance_background_01"));
				game.Back();
				game.Wait(1);

				// After the pack is marked bought, the update-state signal is dispatched so the
				// scene refreshes its lock state before the second tap, which then places
				// background 05.
				PsdkBilling.MarkPurchasedForTest(TallenorStoreControl.GetProductId(TallenorStoreID.Dancepack));
				game.Get<TallenorStoreUpdateStateSignal>().Dispatch();
				game.Tap("Ballet_DanceStage_BG_005");
				game.Wait(1);
				Assert.NotNull(game.Find("Dance/Stage/BG/dance_background_05"));
			}
		}

		[Fact]
		public void ACompletedPurchaseHidesTheLockOfABoughtMoveAtOnce()
		{
			using (TestGame game = new TestGame())
			{
				EnterDance(game, 0);
				// The lock label is fetched before the purchase. The check runs with no Wait, so
				// the label has to be hidden during the purchase-done signal dispatch itself.
				GameObject lockLabel = game.Find(Move + "003").transform.Find("State/m_LockLabel").gameObject;
				PsdkBilling.MarkPurchasedForTest(TallenorStoreControl.GetProductId(TallenorStoreID.Allmoves));
				game.Get<IAPPurchaseDoneSignal>().Dispatch(new PurchaseIAPResult { result = IAPEventListener.PurchaseResult.COMPLETED });
				Assert.False(lockLabel.activeSelf);
			}
		}

		[Fact]
		public void TappedMovesFillTheSlotsInOrderAndSkillDoneSavesThem()
		{
			using (TestGame game = new TestGame())
			{
				EnterDance(game, 0);
				game.Tap(Move + "001");
				game.Wait(0.5f);
				game.Tap(Move + "003");
				game.Wait(0.5f);
				// Move 001 is logged as free and 003 as locked by purchase. The locked one opens
				// the Allmoves store instead of filling a slot, so the slots end up holding
				// indexes 0 and 3 and the third stays empty.
				Assert.Contains("Flurry: FirstTimeFlow_9a_DanceMove_Selected_Ballerina {Move=0_free}", game.Log);
				Assert.Contains("Flurry: FirstTimeFlow_9a_DanceMove_Selected_Ballerina {Move=2_iap locked}", game.Log);
				Assert.Contains("Store: mini store for Allmoves (ItemClickMiniStore)", game.Log);
				game.Back();
				game.Wait(1);
				game.Tap(Move + "004");
				game.Wait(0.5f);
				GameDanceSelectSkillItemButton[] slots = game.Find("Slots").GetComponentsInChildren<GameDanceSelectSkillItemButton>();
				Assert.Equal(new[] { 0, 3 }, new[] { slots[0].SkillData.m_Index, slots[1].SkillData.m_Index });
				Assert.False(slots[2].IsFill);

				// Slot4 is locked behind the Dancetime pack. Deleting slot 0 leaves only move
				// index 3, which SkillDone saves as the single selected skill before
				// FinishStarManeger appears.
				game.Tap("Slot4");
				Assert.Contains("Store: mini store for Dancetime (ItemClickMiniStore)", game.Log);
				game.Back();
				game.Wait(1);
				game.Tap("Dance/Canvas/Slots/Slot0/Delete");
				Assert.False(slots[0].IsFill);

				game.Tap("SkillDone");
				game.Tap("SkillDone");
				GameDanceData danceData = game.Get<GameDanceData>();
				Assert.Single(danceData.SelectSkills);
				Assert.Equal(3, danceData.SelectSkills[0].m_Index);
				Assert.NotNull(Object.FindObjectOfType<FinishStarManeger>());
			}
		}

		[Fact]
		public void TheBattleDancesARoundEachAndFinishesWithTheVideoSave()
		{
			using (TestGame game = new TestGame())
			{
				EnterDance(game, 0);
				StartShow(game);
				// With no stage picks the default track 01 plays. After 90 s the rival's name
				// comes from the players' name list, four battle skills are recorded and the video
				// save popup has opened.
				game.Wait(90);
				Assert.Contains("Audio: background music bgm/ballet_theatre_dance_music_01", game.Log);
				GameDanceData danceData = game.Get<GameDanceData>();
				Assert.Contains(danceData.m_CurBattleName, GameRoleDB.GamePlayersName);
				Assert.Equal(4, danceData.m_CurBattleSkillData.Count);
				Assert.Contains("Popup: DanceFinal/DanceVideoSaveUIPrefab", game.Log);
			}
		}

		/// <summary>
		/// Runs the show until my first turn, when effect taps are recorded.
		/// </summary>
		private static void WaitForMyTurn(TestGame game, GameDanceSceneManage scene)
		{
			// The scene sets m_SceneEffectData when the player's turn begins. The field is polled
			// every half second, and half a second more passes before returning.
			while (Field<List<GameSceneEffectData>>(scene, "m_SceneEffectData") == null)
			{
				game.Wait(0.5f);
			}
			game.Wait(0.5f);
		}

		[Fact]
		public void AnEffectTappedInMyTurnFollowsMyDancersAndIsRecordedWithItsTime()
		{
			using (TestGame game = new TestGame())
			{
				GameDanceSceneManage scene = EnterDance(game, 0);
				StartShow(game);
				WaitForMyTurn(game, scene);
				// Light 1 is tapped during the turn, so the player's first effect list holds that
				// one entry with index 1 and a positive time. With one dancer on this first visit,
				// Light1_0 follows her and Light1_1 has nobody to follow.
				game.Tap("DanceEffect_Light");
				game.Wait(1);
				game.Tap("Light1");

				GameSceneEffectData effect = Assert.Single(game.Get<GameDanceData>().m_CurPlayerEffectData[0]);
				Assert.Equal(DanceEffectCategory.DanceEffect_Light, effect.m_EffectCategory);
				Assert.Equal(1, effect.m_Index);
				Assert.True(effect.m_Time > 0);
				Assert.True(game.Find("Dance/Effects/Light1_0").GetComponent<GameDanceEffectLightTag>().isFollowPlayer);
				Assert.False(game.Find("Dance/Effects/Light1_1").GetComponent<GameDanceEffectLightTag>().isFollowPlayer);
			}
		}

		[Fact]
		public void TheRivalsRoundPlaysTheEffectsDrawnForHerAndSkipsHerAbsentCrew()
		{
			using (TestGame game = new TestGame())
			{
				GameDanceSceneManage scene = EnterDance(game, 0);
				StartShow(game);
				// Her round's seeded draw opens with light 2 at 1.7 s; she dances alone, so lights 2_1 and 2_2 have no dancer.
				GameDanceEffectLightTag light = game.Find("Dance/Effects/Light2_0").GetComponent<GameDanceEffectLightTag>();
				// Polls in 0.1 s steps, at most 600 of them (60 s of game time), until the first
				// copy of light 2 follows a dancer.
				for (int i = 0; i < 600 && !light.isFollowPlayer; i++)
				{
					game.Wait(0.1f);
				}
				Assert.True(light.isFollowPlayer);
				// The followed object must sit under the rival's own role, and the absence of any
				// logged exception shows that the lights with no dancer were skipped.
				Assert.True(light.followParent.transform.IsChildOf(Field<List<GameDanceRoleBaseData>>(scene, "m_BattleRoleTeamDatas")[0].role.transform));
				Assert.DoesNotContain(game.Log, line => line.Contains("Exception"));
			}
		}

		[Fact]
		public void PauseStopsTheShowAndItsBackToMapLeavesAndClearsTheStars()
		{
			using (TestGame game = new TestGame())
			{
				// The flow step and five stars are preset so the test can check that leaving
				// resets the stars to 0.
				game.Get<GameRecordStateModel>().FlowStep = 2;
				game.Get<GameGlobalData>().curRoleInfos.curStarNum = 5;
				EnterDance(game, 0);
				StartShow(game);
				game.Tap("DancePause");
				Assert.Contains("Popup: Dance/DancePausePanelPrefab", game.Log);
				// Pause stops game time by setting Time.timeScale to 0, and resume sets it back to
				// 1.
				Assert.Equal(0, Time.timeScale);
				game.Tap("DancePauseResume");
				game.Wait(1);
				Assert.Equal(1, Time.timeScale);

				// Back is handled during the show, and the pause panel's back-to-map button is
				// tapped half a second later. Two seconds after that the active scene is Map.
				Assert.True(game.Back());
				game.Wait(0.5f);
				game.Tap("DancePauseBackMap");
				game.Wait(2);
				Assert.Equal("Map", SceneManager.GetActiveScene().name);
				Assert.Equal(0, game.Get<GameGlobalData>().curRoleInfos.curStarNum);
			}
		}
	}
}
