/*
 * Covers the makeup table, where items are dragged from a list onto the dancer's face. The helpers
 * enter the scene, drag and then let half a second pass, and read the state back: painted pixels,
 * the saved category_index records, the list order and tab sprites. Scores come from a
 * ProcessBarAddSignal listener added after entry, so only points earned in that run are counted.
 * Purchases are faked through PsdkBilling before locked items are tried again.
 */
using System.Collections.Generic;
using System.Linq;
using Game;
using TabTale.Plugins.PSDK;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using ZenmeNia;

namespace Tests
{
	/// <summary>
	/// The makeup table: categories, painting by dragging items onto the face, the clear tool,
	/// locked items, turning the dancer, the guide demo and finishing.
	/// </summary>
	public class MakeupTests
	{
		/// <summary>
		/// Screen-space drag offsets from an item in the list to the face and to the eye region.
		/// The clear test shows that (-362, -120) misses the eye region.
		/// </summary>
		private static readonly Vector2 OntoTheFace = new Vector2(-300, 0);
		private static readonly Vector2 OntoTheEyes = new Vector2(-362, 72);

		/// <summary>
		/// Returns a game already in the makeup scene; the caller owns it and disposes it with
		/// using.
		/// </summary>
		private static TestGame EnterMakeup()
		{
			TestGame game = new TestGame();
			game.Enter(TallenorSceneID.Makeup, 3);
			return game;
		}

		private static void Drag(TestGame game, string path, Vector2 delta)
		{
			PointerInput.Drag(game.Find(path), delta);
			// The half-second wait lets painting and records settle before the caller asserts.
			game.Wait(0.5f);
		}

		private static TallenorRoleEntity Role(TestGame game)
		{
			return game.Get<TallenorRoleControl>().CurRole;
		}

		/// <summary>
		/// Pixels of the head's eye layer that left the clear colour.
		/// </summary>
		private static int EyePaint(TestGame game)
		{
			// Counts the pixels of the head material's _DetailTex2 texture whose alpha is above 0,
			// so 0 means the eye layer is fully clear.
			Texture2D texture = (Texture2D)Role(game).Body.GetRenderer(TallenorRoleRendererID.Head).material.GetTexture("_DetailTex2");
			return texture.GetPixels32().Count(pixel => pixel.a > 0);
		}

		private static string Records(TestGame game)
		{
			// Joins each record as category_index, separated by commas. For example, the first
			// eyeshadow gives "Eyeshadow_0", and no records give "".
			return string.Join(",", game.Get<GameGlobalData>().GetCurRoleMakeupData.Select(data => data.m_CurMakeupCategory + "_" + data.m_Index));
		}

		private static string[] Items(TestGame game)
		{
			Transform grid = game.Find("Makeup/Canvas/ItemList/Grid").transform;
			return Enumerable.Range(0, grid.childCount).Select(i => grid.GetChild(i).name).ToArray();
		}

		/// <summary>
		/// Returns the tab background sprite name: btn_focus for the selected tab, btn_normal
		/// otherwise.
		/// </summary>
		private static string TabBackground(TestGame game, string tab)
		{
			return game.Find("Makeup/Canvas/CategoryList/Grid/" + tab + "/m_CategoryBG").GetComponent<Image>().sprite.name;
		}

		[Fact]
		public void TheTableOpensEmptiedOnTheFirstCategoryAndAnotherTabRefillsTheList()
		{
			using (TestGame game = new TestGame())
			{
				// A lipstick record saved before entering must be gone once the table opens.
				game.Get<GameGlobalData>().SetCurRoleMakeupData(TallenorMakeupCategory.Lipstick, 3);
				game.Enter(TallenorSceneID.Makeup, 3);

				Assert.Equal("", Records(game));
				Transform tabs = game.Find("Makeup/Canvas/CategoryList/Grid").transform;
				Assert.Equal(7, tabs.childCount);
				Assert.Equal("btn_focus", TabBackground(game, "Eyeshadow"));
				// D3 pads the number to three digits (1 becomes 001). The list has twelve
				// eyeshadows with the clear tool last.
				Assert.Equal(Enumerable.Range(1, 12).Select(i => "MU_Eyeshadow_" + i.ToString("D3")).Append("makeup_item_clear"), Items(game));
				Assert.NotNull(Role(game).Body.GetRenderer(TallenorRoleRendererID.Eyelash).GetComponent<MeshCollider>().sharedMesh);

				game.Tap("Lipstick");
				game.Wait(1);
				Assert.Equal("btn_focus", TabBackground(game, "Lipstick"));
				Assert.Equal("btn_normal", TabBackground(game, "Eyeshadow"));
				Assert.Equal("MU_Lipstick_001", Items(game)[0]);
				Assert.True(game.Find("Makeup/m_AnchorMiddle/UI_Guide/Finger").activeSelf);

				GameObject first = game.Find("MU_Lipstick_001");
				game.Tap("Lipstick");
				game.Wait(1);
				Assert.Same(first, game.Find("MU_Lipstick_001"));
				// Painting is tapped with no wait after Cheek, and the list must still show cheek
				// items.
				game.Tap("Cheek");
				game.Tap("Painting");
				game.Wait(1);
				Assert.Equal("MU_Cheek_001", Items(game)[0]);
			}
		}

		[Fact]
		public void DraggingAnItemOntoTheFacePaintsItsLayerRecordsItAndScoresItOnce()
		{
			using (TestGame game = EnterMakeup())
			{
				List<int> points = new List<int>();
				game.Get<ProcessBarAddSignal>().AddListener(points.Add);

				Drag(game, "MU_Eyeshadow_001", OntoTheFace);

				Assert.True(EyePaint(game) > 0);
				Assert.Equal("Eyeshadow_0", Records(game));
				// The first new item scores 35 exactly once. Repeating the item, a short drag and
				// a drag downward away from the face add no points and no record.
				Assert.Equal(new[] { 35 }, points);
				Assert.False(game.Find("Makeup/Canvas").transform.Find("Tip_Eyeshadow").gameObject.activeSelf);
				// The dragged item stays at the head of the list.
				Assert.Equal("MU_Eyeshadow_001", Items(game)[0]);

				Drag(game, "MU_Eyeshadow_001", OntoTheFace);
				Drag(game, "MU_Eyeshadow_002", new Vector2(40, 0));
				Drag(game, "MU_Eyeshadow_005", new Vector2(0, -150));
				Assert.Equal(new[] { 35 }, points);
				Assert.Equal("Eyeshadow_0", Records(game));
			}
		}

		[Fact]
		public void AnEyelashOverAnEyeTurnsHerHeadAndPaintsTheEyelash()
		{
			using (TestGame game = EnterMakeup())
			{
				Material eyelash = Role(game).Body.GetRenderer(TallenorRoleRendererID.Eyelash).material;
				Texture before = eyelash.mainTexture;
				game.Tap("Eyelash");
				game.Wait(1);

				Drag(game, "MU_Eyelash_002", new Vector2(-292, 76));

				// An eyelash dropped over an eye moves the EyelashColliders to (-10, 10, 0) and
				// swaps the eyelash texture. Item 002 is recorded as Eyelash_1.
				Assert.Equal(new Vector3(-10, 10, 0), game.Find("EyelashColliders").transform.localPosition);
				Assert.NotSame(before, eyelash.mainTexture);
				Assert.Equal("Eyelash_1", Records(game));
			}
		}

		[Fact]
		public void TheClearToolOnTheCategorysRegionWipesItsLayerAndRecord()
		{
			using (TestGame game = EnterMakeup())
			{
				Transform head = Role(game).Body.GetRenderer(TallenorRoleRendererID.Head).transform;
				Drag(game, "makeup_item_clear", OntoTheEyes);
				// Clearing a region that has no paint spawns no particle under the head.
				Assert.Null(head.Find("particle_spa_face"));

				Drag(game, "MU_Eyeshadow_001", OntoTheFace);
				Drag(game, "makeup_item_clear", new Vector2(-362, -120));
				// The clear tool outside the eye region leaves the record in place.
				Assert.Equal("Eyeshadow_0", Records(game));

				Drag(game, "makeup_item_clear", OntoTheEyes);
				Assert.Equal(0, EyePaint(game));
				Assert.Equal("", Records(game));
				Assert.NotNull(head.Find("particle_spa_face"));
			}
		}

		[Fact]
		public void LockedItemsOpenTheStoreUntilAllItemsIsBought()
		{
			using (TestGame game = EnterMakeup())
			{
				game.Tap("MU_Eyeshadow_003");
				game.Back();
				game.Wait(1);
				Drag(game, "MU_Eyeshadow_004", OntoTheFace);

				// Both the tap on locked item 003 and the drag of locked item 004 open the
				// AllItems store, so it is logged twice. Nothing is painted, and 004 goes back to
				// slot 3.
				Assert.Equal(2, game.Log.Count(line => line == "Store: mini store for AllItems (ItemClickMiniStore)"));
				Assert.Equal(0, EyePaint(game));
				Assert.Equal("MU_Eyeshadow_004", Items(game)[3]);

				PsdkBilling.MarkPurchasedForTest(TallenorStoreControl.GetProductId(TallenorStoreID.AllItems));
				game.Back();
				game.Wait(1);
				Drag(game, "MU_Eyeshadow_004", OntoTheFace);
				Assert.Equal("Eyeshadow_3", Records(game));
			}
		}

		[Fact]
		public void AStageDragTurnsHerUnlessItStartsOnTheList()
		{
			using (TestGame game = EnterMakeup())
			{
				Transform role = Role(game).transform;
				float yaw = role.eulerAngles.y;

				// Five moves of 10 px: the first starts the gesture, the other four turn her.
				Drag(game, "Face", new Vector2(50, 0));
				// Each counted 10 px move turns her 5 degrees, so 4 × 5 = 20, and a drag to the
				// right lowers the yaw.
				Assert.Equal(yaw - 20, role.eulerAngles.y, 1);

				Drag(game, "ItemList", new Vector2(50, 0));
				Assert.Equal(yaw - 20, role.eulerAngles.y, 1);
			}
		}

		[Fact]
		public void TheGuideDemoRunsAfterTheFirstCategoryStopsOnATouchAndResumesFiveSecondsLater()
		{
			using (TestGame game = new TestGame())
			{
				game.Enter(TallenorSceneID.Makeup, 1.5f);
				GameObject finger = game.Find("Makeup/Canvas/GuideDemo").transform.Find("Finger").gameObject;
				Assert.False(finger.activeSelf);
				// The finger is hidden at the entry settle time and appears one second later.
				game.Wait(1);
				Assert.True(finger.activeSelf);

				game.Tap("Face");
				Assert.False(finger.activeSelf);
				game.Wait(4.5f);
				// After a touch the finger stays hidden at 4.5 s and is back by 5.5 s, which
				// brackets the five-second resume.
				Assert.False(finger.activeSelf);
				game.Wait(1);
				Assert.True(finger.activeSelf);
			}
		}

		[Fact]
		public void ThreeNewItemsFillTheBarTheNextButtonLeavesForTheMapAndLaterRunsScoreLess()
		{
			using (TestGame game = EnterMakeup())
			{
				Drag(game, "MU_Eyeshadow_001", OntoTheFace);
				Drag(game, "MU_Eyeshadow_002", OntoTheFace);
				Drag(game, "MU_Eyeshadow_005", OntoTheFace);
				game.Wait(25);

				// Three new items take the bar to 100, and the 25-second wait lets the skill popup
				// appear.
				Assert.Equal(100, game.Find("ProcessBar").GetComponent<GameProcessBarManager>().StatusValue);
				Assert.Contains("Popup: SkillLevelPopup", game.Log);
				game.Tap("Common_Ok");
				game.Wait(2);
				Assert.Equal("Map", SceneManager.GetActiveScene().name);

				// Once the table was finished, a new item in place 0, 1, 4, 7 ... gives 25.
				game.Enter(TallenorSceneID.Makeup, 3);
				// The listener is added after re-entering, so only the new run's points are
				// collected. The first item now gives 25 instead of 35.
				List<int> points = new List<int>();
				game.Get<ProcessBarAddSignal>().AddListener(points.Add);
				Drag(game, "MU_Eyeshadow_001", OntoTheFace);
				Assert.Equal(new[] { 25 }, points);
			}
		}
	}
}
