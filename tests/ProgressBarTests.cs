/*
 * Feeds the dressup scene's progress bar through its add signal and checks the stars, the bar
 * value and the rewards as the game loop runs.
 */
using Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZenmeNia;

namespace Tests
{
	/// <summary>
	/// Reward stars filling an activity's progress bar, and the finish popup at 100.
	/// </summary>
	public class ProgressBarTests
	{
		[Fact]
		public void StarsFlyToTheBarOnATapOrAfterEightSecondsAndAFullBarAwardsAStarAndASkillLevel()
		{
			using (TestGame game = new TestGame())
			{
				game.Enter(TallenorSceneID.DressupBallet);
				GameProcessBarManager bar = Object.FindObjectOfType<GameProcessBarManager>();
				bool finished = false;
				game.Get<ProcessBarFinishedSignal>().AddListener(() => finished = true);

				// An add of 30 splits into three stars of 10. Tapping one lands it within two
				// seconds, showing 10/100, and the other two arrive by the end of the 7-second
				// wait, making 30.
				game.Get<ProcessBarAddSignal>().Dispatch(30);
				game.Wait(2);
				GameMoveStar[] stars = bar.StarTempRoot.GetComponentsInChildren<GameMoveStar>();
				Assert.Equal(new[] { 10, 10, 10 }, System.Array.ConvertAll(stars, s => s.m_StatusValue));
				game.Tap("star");
				game.Wait(2);
				Assert.Equal(10, bar.StatusValue);
				Assert.Equal("10/100", game.Find("m_ValueText").GetComponent<Text>().text);
				game.Wait(7);
				Assert.Equal(30, bar.StatusValue);

				// Adding 90 to 30 would give 120, but the bar stops at 100 and fires its finished
				// signal. The skill popup is logged and has already closed.
				game.Get<ProcessBarAddSignal>().Dispatch(90);
				game.Wait(20);
				Assert.Equal(100, bar.StatusValue);
				Assert.Contains("Popup: SkillLevelPopup", game.Log);
				Assert.True(finished);
				Assert.Null(game.Find("PopupRoot/SkillLevelPopup"));
				GameRoleDB role = game.Get<GameGlobalData>().curRoleInfos;
				Assert.Equal(1, role.curStarNum);
				Assert.Equal(1, role.GetSceneStar(TallenorSceneID.Dressup));
				Assert.Equal(1.9f, role.stylelevel, 3);
				Assert.Equal(1, game.Get<GameRecordStateModel>().FlowStep);
			}
		}
	}
}
