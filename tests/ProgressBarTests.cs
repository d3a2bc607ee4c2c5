using Game;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZenmeNia;

namespace Tests
{
	/// <summary>
	/// Reward stars filling an activity's progress bar.
	/// </summary>
	public class ProgressBarTests
	{
		[Fact]
		public void StarsShareTheValueAndFlyToTheBarWhenTappedOrAfterEightSeconds()
		{
			using (TestGame game = new TestGame())
			{
				game.Enter(TallenorSceneID.Map);
				GameProcessBarManager bar = GameScenes.ProgressBar(game.Find("Map").transform);
				game.Wait(0.1f);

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
			}
		}
	}
}
