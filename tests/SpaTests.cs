using System.Linq;
using Game;
using TabTale.Plugins.PSDK;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using ZenmeNia;

namespace Tests
{
	/// <summary>
	/// The spa: the client, the eight treatment steps and the finish.
	/// </summary>
	public class SpaTests
	{
		/// <summary>
		/// The game booted and the spa, bought, entered and set up.
		/// </summary>
		private static TestGame EnterSpa()
		{
			TestGame game = new TestGame();
			PsdkBilling.MarkPurchasedForTest(TallenorStoreControl.GetProductId(TallenorStoreID.SPA));
			game.Enter(TallenorSceneID.Spa);
			return game;
		}

		private static SpaCategoryButton[] Steps(TestGame game)
		{
			return game.Find("Grid").GetComponentsInChildren<SpaCategoryButton>();
		}

		/// <summary>
		/// The screen point of a point of the client's head texture (its front face).
		/// </summary>
		private static Vector2 Head(Vector2 uv)
		{
			Bounds b = SpaData.CharacterControl.HeadCollider.bounds;
			return Camera.main.WorldToScreenPoint(new Vector3(b.min.x + uv.x * b.size.x, b.min.y + uv.y * b.size.y, b.max.z));
		}

		/// <summary>
		/// Drags a tool from where it stands to a screen point.
		/// </summary>
		private static void DragTo(TestGame game, string tool, Vector2 screen)
		{
			GameObject target = game.Find(tool);
			PointerInput.Drag(target, screen - (Vector2)CCTool.GetUIToScreenPos(target.transform.position));
		}

		[Fact]
		public void EnteringTheSpaSetsUpTheClientAndTheCleanserStep()
		{
			using (TestGame game = EnterSpa())
			{
				SpaCategoryButton[] steps = Steps(game);
				Assert.Equal(SpaData.GetCategory(), steps.Select(b => b.Category));
				Assert.True(steps[0].InSelected);
				Assert.False(steps[1].InSelected);
				Assert.NotNull(game.Find("Spa/Canvas/Plant/cleaner/Cleanser"));
				Assert.Equal(9, SpaData.Instance.m_PaintPosList.Count);
				Assert.False(game.Get<TallenorRoleControl>().gameObject.activeSelf);
				TallenorRoleEntity client = SpaData.CharacterControl.Character;
				Assert.True(client.Dress.ItemIsDressed("towel"));
				Assert.IsType<GameSpaAnimationData>(client.Animation.SceneAnimData);
				Assert.DoesNotContain(game.Log, line => line.StartsWith("Exception"));
			}
		}
	}
}
