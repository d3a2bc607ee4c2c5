/*
 * Exercises the ballet and hip-hop dress-up scenes through taps on named objects, simulated drags
 * and pinches, and dispatched signals. It checks the role entity's worn items, the category
 * sprites, the camera position and logged popups. The path constants point at each scene's
 * category and item grids. Children turns a grid into the ordered names of its active children,
 * and Near compares camera positions within 0.001 units.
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
	/// The dress-up scenes: wardrobe, categories, wearing, locks, inspecting, finish and cloth.
	/// </summary>
	public class DressupTests
	{
		/// <summary>
		/// Grid paths end in a slash so an item or tab name can be appended; Children trims the
		/// slash before looking the grid up.
		/// </summary>
		private const string BalletItems = "DressupBallet/Canvas/ItemList/Grid/";
		private const string HiphopItems = "DressupHiphop/Canvas/ItemList/Grid/";
		private const string BalletTabs = "DressupBallet/Canvas/CategoryList/Grid/";
		private const string HiphopTabs = "DressupHiphop/Canvas/CategoryList/Grid/";

		[Fact]
		public void TheWardrobeOpensWithTheFirstTabSelectedItsItemsTheWornMarkAndTheHandOnTheSecondItem()
		{
			using (TestGame game = new TestGame())
			{
				game.Enter(TallenorSceneID.DressupBallet);

				TallenorRoleEntity role = game.Find("ballet").GetComponent<TallenorRoleEntity>();
				Assert.Equal("dress_ballet_animator", role.Animation.animator.runtimeAnimatorController.name);
				Assert.Equal(0.25f, role.GetComponent<CapsuleCollider>().radius);
				// Checks the start state: leotards is the focused tab, only three leotards are
				// active in the list, the first one is worn, and the guide hand sits on the second
				// item.
				Assert.Equal(new Vector3(-0.02f, 0.67f, 2.98f), Camera.main.transform.position);
				Assert.NotNull(game.Find("character_rotate_arrow"));
				Assert.Equal(new[] { "leotards", "tutus", "tights", "skirts", "shoes", "hairdeco", "accessories" }, Children(BalletTabs));
				Assert.Equal("btn_focus", game.Find(BalletTabs + "leotards/m_CategoryBG").GetComponent<Image>().sprite.name);
				Assert.Equal(new[] { "ballerina_leotards_001_001", "ballerina_leotards_002_003", "ballerina_leotards_004_001" }, Children(BalletItems));
				Assert.NotNull(game.Find(BalletItems + "ballerina_leotards_001_001/m_Select"));
				Assert.Null(game.Find(BalletItems + "ballerina_leotards_002_003/m_Select"));
				Assert.NotNull(game.Find(BalletItems + "ballerina_leotards_002_003/UI_Guide/HandClick"));
				Assert.Null(game.Find("Common_Home"));
				// Back must be handled in the wardrobe, which has no home button.
				Assert.True(game.Back());
			}
		}

		[Fact]
		public void PickingShoesSwapsTheTabsRefillsTheListHidesTheHandAndMovesTheCameraToTheShoes()
		{
			using (TestGame game = new TestGame())
			{
				game.Enter(TallenorSceneID.DressupHiphop);
				game.Tap("shoes");
				game.Wait(1);

				Assert.Equal("btn_focus", game.Find(HiphopTabs + "shoes/m_CategoryBG").GetComponent<Image>().sprite.name);
				Assert.Equal("btn_normal", game.Find(HiphopTabs + "top/m_CategoryBG").GetComponent<Image>().sprite.name);
				Assert.Equal(new[] { "girl_shoes_001_001", "girl_shoes_004_001", "girl_shoes_005_001" }, Children(HiphopItems));
				Assert.Null(game.Find("HandClick"));
				// The shoes tab moves the camera to this fixed position and removes the guide
				// hand.
				Assert.Equal(new Vector3(0.15f, 0.3f, 1.5f), Camera.main.transform.position);

				// Tapping the tab that is already selected keeps the same item object, so the list
				// is not rebuilt.
				GameObject first = game.Find(HiphopItems + "girl_shoes_001_001");
				game.Tap("shoes");
				game.Wait(1);
				Assert.Same(first, game.Find(HiphopItems + "girl_shoes_001_001"));
			}
		}

		[Fact]
		public void AHairDecorationIsWornWithItsClipSparkleAndShortHairScoresOnceAndComesOffOnASecondTap()
		{
			using (TestGame game = new TestGame())
			{
				game.Enter(TallenorSceneID.DressupHiphop);
				List<int> points = new List<int>();
				// Records every value the process bar is given, to check that an item scores only
				// once.
				game.Get<ProcessBarAddSignal>().AddListener(points.Add);
				game.Tap("hairdeco");
				game.Wait(1);
				game.Tap(HiphopItems + "girl_hairdeco_001_001");

				TallenorRoleEntity role = game.Find("hiphop").GetComponent<TallenorRoleEntity>();
				Assert.True(role.Dress.ItemIsDressed("girl_hairdeco_001_001"));
				Assert.NotNull(game.Find(HiphopItems + "girl_hairdeco_001_001/m_Select"));
				Assert.Same(game.Get<GameAnimatorData>().CA_Dressup_Hiphop_Top, role.Animation.CurrAnimData);
				Assert.NotNull(role.Dress.GetDressItem("girl_hairdeco_001_001").ItemRenderers[0].GetComponent<TallenorSkinnedMeshEffect>());
				Assert.Null(role.transform.Find("DressParticlesystem"));
				// Wearing the decoration swaps the worn hair's mesh to girl_hair_002_t, and the
				// item joins the fashion designer achievement list.
				Assert.Equal("girl_hair_002_t", role.Dress.GetDressItemsByCategory("hair")[0].ItemRenderers[0].sharedMesh.name);
				Assert.Equal(new[] { 35 }, points);
				Assert.Contains("girl_hairdeco_001_001", game.Get<GameCenterRecordModel>().FashionDesignerAchievementsList);

				// Two more taps leave the item worn and add no points. The tap after them takes it
				// off and removes the select mark.
				game.Tap(HiphopItems + "girl_hairdeco_001_001");
				game.Tap(HiphopItems + "girl_hairdeco_001_001");
				Assert.True(role.Dress.ItemIsDressed("girl_hairdeco_001_001"));
				Assert.Equal(new[] { 35 }, points);
				game.Tap(HiphopItems + "girl_hairdeco_001_001");
				Assert.False(role.Dress.ItemIsDressed("girl_hairdeco_001_001"));
				Assert.Null(game.Find(HiphopItems + "girl_hairdeco_001_001/m_Select"));
			}
		}

		[Fact]
		public void ATutuPlaysTheSuitEffectAndBringsItsSocksOnlyWithoutTights()
		{
			using (TestGame game = new TestGame())
			{
				game.Enter(TallenorSceneID.DressupBallet);
				TallenorRoleEntity role = game.Find("ballet").GetComponent<TallenorRoleEntity>();
				game.Tap("tutus");
				game.Wait(1);
				game.Tap(BalletItems + "ballerina_tutus_003_001");
				// The tutu starts the particle system under the role and brings no socks. Once
				// tights are worn, socks 003 are on.
				Assert.NotNull(role.transform.Find("DressParticlesystem"));
				Assert.Empty(role.Dress.GetDressIdsByCategory("socks"));

				game.Tap("tights");
				game.Wait(1);
				game.Tap(BalletItems + "ballerina_tights_001_001");
				Assert.Equal(new[] { "ballerina_socks_003_001" }, role.Dress.GetDressIdsByCategory("socks"));
			}
		}

		[Fact]
		public void ALockedItemOpensTheStoreUntilAllItemsIsBought()
		{
			using (TestGame game = new TestGame())
			{
				game.Enter(TallenorSceneID.DressupBallet);
				TallenorRoleEntity role = game.Find("ballet").GetComponent<TallenorRoleEntity>();
				// Leotard 002_003 is locked, so the tap logs the AllItems store and nothing is
				// worn.
				game.Tap(BalletItems + "ballerina_leotards_002_003");
				Assert.Contains("Store: mini store for AllItems (ItemClickMiniStore)", game.Log);
				Assert.False(role.Dress.ItemIsDressed("ballerina_leotards_002_003"));
				game.Back();
				game.Wait(1);

				// Only the purchase mark is set here, with no store update signal dispatched,
				// before leotard 004_001 is worn.
				PsdkBilling.MarkPurchasedForTest("AllItems");
				game.Tap(BalletItems + "ballerina_leotards_004_001");
				Assert.True(role.Dress.ItemIsDressed("ballerina_leotards_004_001"));
			}
		}

		[Fact]
		public void DragsTurnHerOrMoveTheCameraInItsBandAPinchZoomsAndDragsFromTheListDoNothing()
		{
			using (TestGame game = new TestGame())
			{
				game.Enter(TallenorSceneID.DressupBallet);
				GameObject role = game.Find("ballet");
				Transform camera = Camera.main.transform;
				float yaw = role.transform.eulerAngles.y;

				// A 100 px drag to the right on her turns her 40° left, 0.4° per pixel. The same
				// drag starting on ItemList leaves the angle where it was.
				PointerInput.Drag(role, new Vector2(100, 0));
				Assert.Equal(-40f, Mathf.DeltaAngle(yaw, role.transform.eulerAngles.y), 3);
				PointerInput.Drag(game.Find("ItemList"), new Vector2(100, 0));
				Assert.Equal(-40f, Mathf.DeltaAngle(yaw, role.transform.eulerAngles.y), 3);

				// Dragging down 100 px leaves the camera at its starting height of 0.67. After a
				// 100 pinch moves the camera in, dragging up 100 px lowers it to 0.485, and a 1000
				// pinch ends at the second position. Equal with precision 3 rounds both values to
				// three decimals before comparing.
				PointerInput.Drag(role, new Vector2(0, -100));
				Assert.Equal(0.67f, camera.position.y, 3);
				PointerInput.TwoFingers(role, 100, Vector2.zero);
				Near(new Vector3(0.065f, 0.82f, 2.24f), camera.position);
				PointerInput.Drag(role, new Vector2(0, 100));
				Assert.Equal(0.485f, camera.position.y, 3);
				PointerInput.TwoFingers(role, 1000, Vector2.zero);
				Near(new Vector3(0.15f, 0.97f, 1.5f), camera.position);
			}
		}

		[Fact]
		public void AtAHundredTheSkillPopupBringsTheNextButtonWhichLeavesForTheMapWithoutHerDressUpCollider()
		{
			using (TestGame game = new TestGame())
			{
				game.Enter(TallenorSceneID.DressupBallet);
				GameObject role = game.Find("ballet");
				game.Tap(BalletItems + "ballerina_leotards_001_001");
				game.Tap("tutus");
				game.Wait(1);
				game.Tap(BalletItems + "ballerina_tutus_003_001");
				game.Tap("tights");
				game.Wait(1);
				game.Tap(BalletItems + "ballerina_tights_001_001");
				// Three worn items and then 25 s of waiting bring up the skill level popup.
				game.Wait(25);

				Assert.Contains("Popup: SkillLevelPopup", game.Log);
				bool shown = true;
				CapsuleCollider capsule = null;
				// Runs when the map scene loads, which happens inside the Common_Ok tap, so it is
				// removed right after that tap. It records that at load time the role was hidden
				// and had no capsule collider; a second later the role has exactly one capsule
				// collider again.
				System.Action<Scene, LoadSceneMode> loaded = (scene, mode) => { shown = role.activeSelf; capsule = role.GetComponent<CapsuleCollider>(); };
				SceneManager.sceneLoaded += loaded;
				game.Tap("Common_Ok");
				SceneManager.sceneLoaded -= loaded;
				Assert.False(shown);
				Assert.Null(capsule);
				game.Wait(1);
				Assert.Equal(TallenorSceneID.Map, game.Get<GameGlobalData>().CurSceneID);
				Assert.Single(role.GetComponents<CapsuleCollider>());
			}
		}

		[Fact]
		public void ClothPantsFollowTheClothSignalAndStopWhenTheSceneIsLeft()
		{
			using (TestGame game = new TestGame())
			{
				game.Enter(TallenorSceneID.DressupHiphop);
				Cloth cloth = game.Find("girl_bottom_001_001").GetComponent<Cloth>();
				// The signal turns the pants' Cloth on. Entering the map turns it off and resets
				// the static DressClothState.
				TallenorSignals.DressClothStateSignal.Dispatch(true);
				Assert.True(cloth.enabled);

				game.Enter(TallenorSceneID.Map);
				Assert.False(cloth.enabled);
				Assert.False(TallenorSignals.DressClothState);
			}
		}

		private static void Near(Vector3 expected, Vector3 actual)
		{
			// Passes when the points are less than 0.001 apart; the failure message prints both
			// vectors.
			Assert.True(Vector3.Distance(expected, actual) < 0.001f, "expected " + expected + ", was " + actual);
		}

		private static string[] Children(string path)
		{
			// Uses the static Host.Program finder rather than a game, and keeps only active
			// children, in sibling order.
			Transform parent = Host.Program.Find(path.TrimEnd('/')).transform;
			return Enumerable.Range(0, parent.childCount).Select(i => parent.GetChild(i)).Where(t => t.gameObject.activeSelf).Select(t => t.name).ToArray();
		}
	}
}
