/*
 * Drives the spa scene through simulated pointer input and checks each of its eight steps. Every
 * test gets its game from EnterSpa and disposes it with using, so TestGame.Dispose resets the
 * engine loop and billing between tests. Head, DragTo and RinseAt turn a point on the head
 * texture, given as uv in 0..1, into a screen point or nozzle position and drag a tool there. The
 * tests walk SpaData's target lists (paint, nozzle, pimple, pouch and concealer positions) and
 * then read the IsFinished and InSelected flags of the step buttons.
 */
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
			// The spa is marked bought before Enter; TestGame.Dispose clears this billing state
			// again.
			PsdkBilling.MarkPurchasedForTest(TallenorStoreControl.GetProductId(TallenorStoreID.SPA));
			game.Enter(TallenorSceneID.Spa);
			return game;
		}

		private static SpaCategoryButton[] Steps(TestGame game)
		{
			// The buttons come back in child order under Grid, which the first test checks against
			// SpaData.GetCategory, so every test indexes steps by that order.
			return game.Find("Grid").GetComponentsInChildren<SpaCategoryButton>();
		}

		/// <summary>
		/// The screen point of a point of the client's head texture (its front face).
		/// </summary>
		private static Vector2 Head(Vector2 uv)
		{
			Bounds b = SpaData.CharacterControl.HeadCollider.bounds;
			// uv (0,0) is the bounds' min corner and (1,1) its max in x and y, with z on the max
			// face; for min.x -1 and size.x 2, uv.x 0.5 gives world x 0.
			return Camera.main.WorldToScreenPoint(new Vector3(b.min.x + uv.x * b.size.x, b.min.y + uv.y * b.size.y, b.max.z));
		}

		/// <summary>
		/// Drags a tool from where it stands to a screen point.
		/// </summary>
		private static void DragTo(TestGame game, string tool, Vector2 screen, int frames = 5)
		{
			GameObject target = game.Find(tool);
			// Drag takes an offset, not a target, so the tool's current screen position is
			// subtracted: a tool at (300,200) sent to (500,400) moves by (200,200).
			PointerInput.Drag(target, screen - (Vector2)CCTool.GetUIToScreenPos(target.transform.position), frames);
		}

		/// <summary>
		/// Drags the nozzle so that its spray, straight ahead of it, meets the head at uv; then
		/// lets it come back.
		/// </summary>
		private static void RinseAt(TestGame game, Vector2 uv)
		{
			Bounds b = SpaData.CharacterControl.HeadCollider.bounds;
			// Only x and y follow the uv; depth is a fixed distance from the camera's z, so the
			// spray points straight at the head.
			Vector3 nozzle = new Vector3(b.min.x + uv.x * b.size.x, b.min.y + uv.y * b.size.y, Camera.main.transform.position.z - 0.42f);
			GameObject target = game.Find("Nozzle");
			// The drag starts from the nozzle collider's centre rather than the transform position
			// that DragTo uses.
			Vector2 start = Camera.main.WorldToScreenPoint(target.GetComponent<Collider>().bounds.center);
			PointerInput.Drag(target, (Vector2)Camera.main.WorldToScreenPoint(nozzle) - start, 10);
			game.Wait(1);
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
				// The cleanser step starts with nine spots to paint.
				Assert.Equal(9, SpaData.Instance.m_PaintPosList.Count);
				Assert.False(game.Get<TallenorRoleControl>().gameObject.activeSelf);
				TallenorRoleEntity client = SpaData.CharacterControl.Character;
				Assert.True(client.Dress.ItemIsDressed("towel"));
				Assert.IsType<GameSpaAnimationData>(client.Animation.SceneAnimData);
				Assert.DoesNotContain(game.Log, line => line.StartsWith("Exception"));
			}
		}
	
		[Fact]
		public void PickingAStepSwapsTheTrayAndDraggingTheSceneTurnsTheClient()
		{
			using (TestGame game = EnterSpa())
			{
				SpaCategoryButton[] steps = Steps(game);
				PointerInput.Tap(steps[1].gameObject);
				PointerInput.Tap(steps[2].gameObject);
				game.Wait(1);
				GameObject tray = game.Find("pimple");
				// Tapping the step that is already selected must keep the same pimple tray object,
				// as asserted below.
				PointerInput.Tap(steps[2].gameObject);
				game.Wait(1);

				Assert.True(steps[2].InSelected);
				Assert.False(steps[1].InSelected);
				Assert.Same(tray, game.Find("pimple"));
				Assert.Null(game.Find("mask"));
				Transform client = SpaData.CharacterControl.Character.transform;
				float before = client.localEulerAngles.y;
				PointerInput.Drag(game.Find("role"), new Vector2(100, 0));
				// A 100-pixel drag to the right on the client turns it by -24 degrees; DeltaAngle
				// keeps wrap-around out of the result, compared to 3 decimals.
				Assert.Equal(-24f, Mathf.DeltaAngle(before, client.localEulerAngles.y), 3);
				// Drags on the category panel and the plant area must not turn the client.
				PointerInput.Drag(game.Find("CategoryPanel"), new Vector2(100, 0));
				PointerInput.Drag(game.Find("PlantArea"), new Vector2(-100, 0));
				Assert.Equal(-24f, Mathf.DeltaAngle(before, client.localEulerAngles.y), 3);
			}
		}
	
		[Fact]
		public void TheCleanserClearsItsNineSpotsThenTheNozzleRinsesAndTheMaskStepFollows()
		{
			using (TestGame game = EnterSpa())
			{
				// The list is copied because painting a spot removes it, and changing a List while
				// iterating it would throw; it must be empty afterwards.
				foreach (Vector2 uv in SpaData.Instance.m_PaintPosList.ToArray())
				{
					DragTo(game, "Cleanser", Head(uv));
				}
				Assert.Empty(SpaData.Instance.m_PaintPosList);
				Assert.NotNull(game.Find("particle_spa_face"));
				game.Wait(1);
				// Copied for the same reason as the paint positions above.
				foreach (Vector2 uv in SpaData.Instance.m_NozzlePos.ToArray())
				{
					RinseAt(game, uv);
				}

				SpaCategoryButton[] steps = Steps(game);
				Assert.True(steps[0].IsFinished);
				Assert.True(steps[1].InSelected);
				Assert.NotNull(game.Find("Spa/Canvas/Plant/mask/Mask"));
			}
		}
	
		[Fact]
		public void TheMaskWantsTwoCucumbersWhichTheTrayTakesBackBeforeTheRinse()
		{
			using (TestGame game = EnterSpa())
			{
				PointerInput.Tap(Steps(game)[1].gameObject);
				game.Wait(1);
				foreach (Vector2 uv in SpaData.Instance.m_PaintPosList.ToArray())
				{
					DragTo(game, "Mask", Head(uv));
				}
				// Both cucumbers are looked up once, since later taps move them between the face
				// and the tray.
				GameObject[] cucumbers = { game.Find("Cucumber0"), game.Find("Cucumber1") };
				PointerInput.Tap(cucumbers[0]);
				game.Wait(1);
				// After one cucumber there is no tray; it appears only once both are placed.
				Assert.Null(Object.FindObjectOfType<SpaTrayView>());
				PointerInput.Tap(cucumbers[1]);
				game.Wait(1.5f);

				SpaTrayView tray = Object.FindObjectOfType<SpaTrayView>();
				Assert.NotNull(tray);
				Transform client = SpaData.CharacterControl.Character.transform;
				float before = client.localEulerAngles.y;
				PointerInput.Drag(game.Find("role"), new Vector2(100, 0));
				// While the cucumbers are on the face, dragging the client does not turn it.
				Assert.Equal(before, client.localEulerAngles.y);
				PointerInput.Tap(cucumbers[0]);
				game.Wait(1);
				// A tapped cucumber goes back under the tray's icon slot 0.
				Assert.Same(tray.GetIconPosTrans(0), cucumbers[0].transform.parent);
				PointerInput.Tap(cucumbers[1]);
				game.Wait(1);
				// Dragging is allowed again only after both cucumbers are back on the tray.
				Assert.True(SpaData.Instance.canDrag);
				foreach (Vector2 uv in SpaData.Instance.m_NozzlePos.ToArray())
				{
					RinseAt(game, uv);
				}
				Assert.True(Steps(game)[1].IsFinished);
				Assert.True(Steps(game)[2].InSelected);
			}
		}
	
		[Fact]
		public void NeedleAndSwabThenTheNoseStripThenEyeBagsAndConcealerEachLeadToTheNextStep()
		{
			using (TestGame game = EnterSpa())
			{
				SpaCategoryButton[] steps = Steps(game);
				PointerInput.Tap(steps[2].gameObject);
				game.Wait(1);
				foreach (string tool in new[] { "Needle", "Swab" })
				{
					foreach (Vector2 uv in SpaData.Instance.m_PimplePos)
					{
						DragTo(game, tool, Head(uv));
					}
				}
				// The needle and the swab each record seven pimples.
				Assert.Equal(7, SpaData.CharacterControl.m_PimpleData.Count);
				Assert.Equal(7, SpaData.CharacterControl.m_PimpleSwabData.Count);
				game.Wait(1);
				Assert.True(steps[2].IsFinished);

				DragTo(game, "Nosestrip", Head(new Vector2(0.5f, 0.5f)));
				game.Wait(1);
				// A strip dropped on the head centre snaps to this local position.
				Assert.Equal(new Vector3(-44, 337, 0), game.Find("Nosestrip").transform.localPosition);
				DragTo(game, "Nosestrip", new Vector2(900, 100));
				game.Wait(1);
				// One pull away from the face is not enough; the second pull finishes the step.
				Assert.False(steps[3].IsFinished);
				DragTo(game, "Nosestrip", new Vector2(900, 100));
				game.Wait(2);
				Assert.True(steps[3].IsFinished);
				Assert.True(steps[4].InSelected);

				// Step 5 is picked directly, which skips the steam step, yet finishing pouch and
				// concealer still selects step 7.
				PointerInput.Tap(steps[5].gameObject);
				game.Wait(1);
				foreach (Vector2 uv in SpaData.Instance.m_PouchData.m_PosData)
				{
					DragTo(game, "Pouch", Head(uv));
				}
				game.Wait(1);
				foreach (Vector2 uv in SpaData.Instance.m_ConcealerData.m_PosData)
				{
					DragTo(game, "Concealer", Head(uv));
				}
				game.Wait(1);
				Assert.True(steps[5].IsFinished);
				Assert.True(steps[6].IsFinished);
				Assert.True(steps[7].InSelected);
			}
		}
	
		[Fact]
		public void SteamFillsOnlyOverTheFaceAndPerfumeOnlyWhenHeldLongEnough()
		{
			using (TestGame game = EnterSpa())
			{
				SpaCategoryButton[] steps = Steps(game);
				PointerInput.Tap(steps[4].gameObject);
				game.Wait(1);
				// A 90-frame drag that never reaches the face leaves steam unfinished; a 200-frame
				// drag onto the face finishes it.
				PointerInput.Drag(game.Find("Steam"), new Vector2(0, 200), 90);
				game.Wait(1);
				Assert.False(steps[4].IsFinished);
				DragTo(game, "Steam", Head(new Vector2(0.5f, 0.5f)), 200);
				game.Wait(1);
				Assert.True(steps[4].IsFinished);

				PointerInput.Tap(steps[7].gameObject);
				game.Wait(1);
				// Held for 30 frames the perfume does not count and dragging is still allowed; 90
				// frames finish it and stop its particles.
				DragTo(game, "Perfume", new Vector2(600, 400), 30);
				game.Wait(1);
				Assert.False(steps[7].IsFinished);
				Assert.True(SpaData.Instance.canDrag);
				DragTo(game, "Perfume", new Vector2(600, 400), 90);
				game.Wait(1);
				Assert.True(steps[7].IsFinished);
				Assert.False(game.Find("m_Perfume").GetComponent<ParticleSystem>().isPlaying);
				// The last step stays selected after it is finished.
				Assert.True(steps[7].InSelected);
			}
		}
	
		[Fact]
		public void EightFinishedStepsFillTheBarAndTheFinishPopupShowsNextWhichLeavesWithTheDancerBack()
		{
			using (TestGame game = EnterSpa())
			{
				GameRoleDB role = game.Get<GameGlobalData>().curRoleInfos;
				float level = role.stylelevel;
				SpaNextSignal next = game.Get<SpaNextSignal>();
				GameProcessBarManager bar = Object.FindObjectOfType<GameProcessBarManager>();
				// The signal is dispatched directly, bypassing the tools; Cleanser is sent twice
				// before the star values are summed.
				next.Dispatch(SpaCategory.Cleanser);
				next.Dispatch(SpaCategory.Cleanser);
				game.Wait(2);
				Assert.Equal(13, bar.StarTempRoot.GetComponentsInChildren<GameMoveStar>().Sum(star => star.m_StatusValue));
				// Cleanser is skipped here because it was already dispatched above.
				foreach (SpaCategory step in SpaData.GetCategory().Skip(1))
				{
					next.Dispatch(step);
					game.Wait(1);
				}
				Assert.All(Steps(game), step => Assert.True(step.IsFinished));
				game.Wait(10);
				Assert.Equal(100, bar.StatusValue);
				Assert.Contains("Popup: SkillLevelPopup", game.Log);
				Assert.True(role.stylelevel > level);
				// The Next button is not there yet after the popup; it appears only after a
				// further wait.
				Assert.Null(game.Find("Next"));
				game.Wait(10);

				game.Tap("Next");
				game.Wait(1);
				// Next goes back to the map and shows the dancer again.
				Assert.Equal(TallenorSceneID.Map, game.Get<GameGlobalData>().CurSceneID);
				Assert.True(game.Get<TallenorRoleControl>().gameObject.activeSelf);
			}
		}
	}
}
