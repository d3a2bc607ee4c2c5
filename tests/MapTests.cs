/*
 * Covers the map hub. MapAt sets the tutorial flow step and the style-switch guide flag, runs an
 * optional setup on the global data, and only then enters the map, so the map loads with that
 * state. Shown counts a path as shown when game.Find returns an object for it. The tests cover the
 * activity menu, stars and the stage door, the style switch, the crew panel, the first-visit
 * tutorial at flow step 0, and renaming.
 */
using System.IO;
using Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZenmeNia;

namespace Tests
{
	/// <summary>
	/// The map hub: activity menu, stars and stage door, style switch, crew, tutorial, profile.
	/// </summary>
	public class MapTests
	{
		/// <summary>
		/// A player past the tutorial's first steps (the style-switch guide seen) enters the map.
		/// </summary>
		private static TestGame MapAt(int flowStep, System.Action<GameGlobalData> setUp = null)
		{
			TestGame game = new TestGame();
			GameGlobalData globalData = game.Get<GameGlobalData>();
			// The flow step must be set before Enter. The tests use 3 for a player past the
			// tutorial and 0 for a first visit.
			globalData.recordStateModel.FlowStep = flowStep;
			PlayerPrefs.SetInt("FinishSwitchRoleGuide", 1);
			// Setup runs before the map loads, so pending stars and similar data are handled on
			// entry.
			setUp?.Invoke(globalData);
			game.Enter(TallenorSceneID.Map);
			return game;
		}

		private static bool Shown(TestGame game, string path)
		{
			return game.Find(path) != null;
		}

		[Fact]
		public void TappingTheDancerOpensTheActivityMenuWhoseIconEntersItsScene()
		{
			using (TestGame game = MapAt(3))
			{
				game.Tap("ballet");
				game.Wait(3);
				// After three seconds the menu is fully open, with icons at scale one. Spa shows a
				// lock, Makeup does not, and the close button is present.
				Assert.Equal(Vector3.one, game.Find("Map/Canvas/Makeup/icon").transform.localScale);
				Assert.True(Shown(game, "Map/Canvas/Spa/lock"));
				Assert.False(Shown(game, "Map/Canvas/Makeup/lock"));
				Assert.True(Shown(game, "Map/Canvas/closerole"));

				// Back must be handled (it returns true) and it removes both the close button and
				// the icons.
				Assert.True(game.Back());
				game.Wait(1);
				Assert.False(Shown(game, "Map/Canvas/closerole"));
				Assert.False(Shown(game, "Map/Canvas/Makeup/icon"));

				game.Tap("ballet");
				game.Wait(3);
				game.Tap("Map/Canvas/Clinic/icon");
				game.Wait(1);
				Assert.Equal(TallenorSceneID.Clinic, game.Get<GameGlobalData>().CurSceneID);
			}
		}

		[Fact]
		public void NewStarsFlyToTheBarAndAFullBarOpensTheStageDoorAndClosesTheMenu()
		{
			using (TestGame game = MapAt(3, data =>
			{
				// Two stars are counted and one new Makeup star is pending. After five seconds it
				// is counted (2 + 1 = 3), the pending list is empty and the bar reads 3/3.
				data.curRoleInfos.cacheStarNum = 2;
				data.curRoleInfos.AddSceneStar(TallenorSceneID.Makeup);
			}))
			{
				game.Wait(5);
				GameRoleDB role = game.Get<GameGlobalData>().curRoleInfos;
				Assert.Equal(3, role.cacheStarNum);
				Assert.Empty(role.hadNewStarList);
				Assert.Equal("3/3", game.Find("Map/Canvas/MapProgressBar/progressNum").GetComponent<Text>().text);
				Assert.True(Shown(game, "Map/Canvas/DoorButtons/enterStageBtn"));
				Assert.False(Shown(game, "Map/Canvas/DoorButtons/enterStageGreyBtn"));
				// DeltaAngle from 0 turns a localEulerAngles.y of 300 into -60, which is the
				// expected open-door angle.
				Assert.Equal(-60f, Mathf.DeltaAngle(0, game.Find("Map/Door").transform.localEulerAngles.y), 1);
				Assert.False(Shown(game, "Map/Canvas/closerole"));
			}
		}

		[Fact]
		public void TheProfileCardSwitchesTheStyleAndTheFanPanelFollows()
		{
			using (TestGame game = MapAt(3))
			{
				game.Tap("profilepopup");
				game.Wait(1);
				game.Tap("PopupRoot/PopupRoleProfile/Panel/switchrole");
				// Two taps with no wait between must still end on HipHop.
				game.Tap("PopupRoot/PopupRoleProfile/Panel/switchrole");
				game.Wait(2);

				Assert.Equal(GameRoleID.HipHop, game.Get<GameGlobalData>().curRole);
				Assert.Equal(GameRoleID.HipHop, game.Get<GameRecordStateModel>().CurrentRoleID);
				Assert.Contains("Audio: background music bgm/hiphop_map_music", game.Log);
				// Scale one versus zero shows which style's results panel is visible.
				Assert.Equal(Vector3.one, game.Find("Map/Canvas/HipHopResults").transform.localScale);
				Assert.Equal(Vector3.zero, game.Find("Map/Canvas/BalletResults").transform.localScale);
			}
		}

		[Fact]
		public void TheCrewPanelStepsThroughTeamsAndSavesTheChosenOneButNotALockedOne()
		{
			using (TestGame game = MapAt(3))
			{
				game.Wait(1);
				game.Tap("Map/Crew/Ballet_000");
				game.Wait(2);

				Assert.True(Shown(game, "Map/Canvas/CrewUI"));

				game.Tap("crewright");
				game.Wait(1);
				// Moving right reaches a team that shows the gray button; selecting it keeps the
				// panel open and leaves teamIndex unchanged.
				Assert.True(Shown(game, "Map/Canvas/CrewUI/crewselect/CrewGrayButton"));
				int teamIndex = game.Get<GameGlobalData>().curRoleInfos.teamIndex;
				game.Tap("crewselect");
				game.Wait(1);
				Assert.True(Shown(game, "Map/Canvas/CrewUI"));
				Assert.Equal(teamIndex, game.Get<GameGlobalData>().curRoleInfos.teamIndex);
				Assert.True(game.Back());
				game.Tap("Map/Crew/Ballet_002");
				game.Wait(1);
				// Tapping that crew member opens the mini store instead.
				Assert.NotNull(game.Find("PopupRoot/MiniStorePopup"));
				Assert.True(game.Back());
				game.Wait(1);

				game.Tap("crewleft");
				game.Wait(1);
				game.Tap("crewselect");
				game.Wait(1);
				Assert.False(Shown(game, "Map/Canvas/CrewUI"));
				// Going back left and selecting saves team 0 and closes the panel.
				Assert.Equal(0, game.Get<GameGlobalData>().curRoleInfos.teamIndex);
			}
		}

		[Fact]
		public void TheFirstVisitTalksThenHintsTheDancerAndTheDressUpDoor()
		{
			using (TestGame game = MapAt(0))
			{
				// The three story boxes are tapped in this order, each half a second after the
				// previous step.
				foreach (string box in new[] { "StoryDialogRight", "StoryDialogTop", "StoryDialogRight" })
				{
					game.Wait(0.5f);
					game.Tap(box);
				}
				game.Wait(1);
				game.Tap("storybutton");
				game.Wait(3);
				// The first story button tap only hints: Makeup is grayed out, Dressup stays white
				// and the menu stays closed. The second tap enters DressupBallet.
				Assert.Equal(Color.gray, game.Find("Map/Canvas/Makeup/icon").GetComponent<Image>().color);
				Assert.Equal(Color.white, game.Find("Map/Canvas/Dressup/icon").GetComponent<Image>().color);
				Assert.False(Shown(game, "Map/Canvas/closerole"));

				game.Tap("storybutton");
				game.Wait(1);
				Assert.Equal(TallenorSceneID.DressupBallet, game.Get<GameGlobalData>().CurSceneID);
			}
		}

		[Fact]
		public void TheProfileShowsTheDancerAndTheNamePopupRenamesHer()
		{
			using (TestGame game = MapAt(3))
			{
				game.Tap("profilepopup");
				game.Wait(1);
				Assert.Equal("100th", game.Find("PopupRoot/PopupRoleProfile/m_RoleLevel").GetComponent<Text>().text);
				Assert.Equal("LV.1", game.Find("PopupRoot/PopupRoleProfile/m_StyleLevel").GetComponent<Text>().text);

				game.Tap("PopupRoot/PopupRoleProfile/Panel/RoleName");
				game.Wait(1);
				// The text is set directly on the InputField instead of being typed.
				game.Find("PopupRoot/RoleNamePopup/Panel/InputField").GetComponent<InputField>().text = "Mia";
				game.Tap("PopupRoot/RoleNamePopup/Panel/Save");
				game.Wait(1);

				Assert.Equal("Mia", game.Get<GameGlobalData>().curRoleInfos.name);
				Assert.Equal("Mia", game.Find("PopupRoot/PopupRoleProfile/Panel/m_RoleName").GetComponent<Text>().text);
				// Saving the name also writes the three avatar images into the game's data folder
				// and sets hadAvatar.
				foreach (string file in new[] { "characterAvatarImageBig_ballet.png", "characterAvatarImage_ballet.png", "characterAvatarImageSamll_ballet.png" })
				{
					Assert.True(File.Exists(Path.Combine(game.DataFolder, file)));
				}
				Assert.True(game.Get<GameGlobalData>().curRoleInfos.hadAvatar);
			}
		}
	}
}
