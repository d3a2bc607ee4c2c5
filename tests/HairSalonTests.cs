/*
 * Tests the hair salon scene by entering it, tapping tabs and items by name, and dragging tools,
 * hair and the rotate area with simulated pointer drags. It then checks the client's dress items,
 * the hair texture's pixels, the saved colour index and the values sent to the process bar.
 * EnterSalon records every bar addition after entry in a list owned by the caller, and HairPixel
 * samples the current hair renderer's texture. Active reads three numbered spots under the water
 * control, and step signals are collected in lists to check their order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Game;
using UnityEngine;
using Xunit;
using ZenmeNia;

namespace Tests
{
	/// <summary>
	/// The hair salon: the client, the tabs, hairstyles, dyeing and turning her.
	/// </summary>
	public class HairSalonTests
	{
		private static TallenorRoleEntity EnterSalon(TestGame game, List<int> added)
		{
			game.Enter(TallenorSceneID.Hairsalon);
			game.Get<ProcessBarAddSignal>().AddListener(added.Add);
			return game.Get<TallenorRoleControl>().CurRole;
		}

		private static void Drag(TestGame game, string path, Vector2 delta)
		{
			UnityEngine.EventSystems.PointerInput.Drag(game.Find(path), delta);
		}

		private static Color32 HairPixel(TestGame game, float u, float v)
		{
			// The texture belongs to whichever renderer the control holds at the moment: the salon
			// hair at first, and the worn hairstyle after one is picked.
			Texture2D texture = (Texture2D)game.Find("HairSalonRoleControl").GetComponent<HairSalonRoleControl>().HairRenderer.material.mainTexture;
			// The UV in 0..1 is scaled and truncated to a pixel, so 0.5 on a 256 pixel texture
			// reads pixel 128. GetPixel's Color converts to Color32 on return.
			return texture.GetPixel((int)(u * texture.width), (int)(v * texture.height));
		}

		[Fact]
		public void EnteringTheSalonPutsTheSalonHairOnTheClientAndSlidesTheColourPlateIn()
		{
			using (TestGame game = new TestGame())
			{
				TallenorRoleEntity role = EnterSalon(game, new List<int>());

				// Entry hides the worn hair and decorations and puts hairforsalon under the head
				// bone as the renderer to paint. The head gets a MeshCollider, the colour plate
				// sits at y 0, the finger hint shows, and the hairstyle tab is selected with 11
				// entries.
				Assert.All(role.Dress.GetDressItemsByCategory("hair"), item => Assert.False(item.IsActive));
				Assert.All(role.Dress.GetDressItemsByCategory("hairdeco"), item => Assert.False(item.IsActive));
				Transform salonHair = role.Dress.GetBone("Bip001 Head").Find("hairforsalon");
				Assert.Same(salonHair.GetComponent<SkinnedMeshRenderer>(), game.Find("HairSalonRoleControl").GetComponent<HairSalonRoleControl>().HairRenderer);
				Assert.NotNull(role.Body.GetRenderer(TallenorRoleRendererID.Head).GetComponent<MeshCollider>());
				Assert.Equal(0f, game.Find("ColorPlate").transform.localPosition.y);
				Assert.True(game.Find("Finger").activeInHierarchy);
				Assert.True(game.Find("HairDress").GetComponent<HairSalonCategoryButton>().InSelected);
				Assert.Equal(11, game.Find("Grid").transform.childCount);
			}
		}

		[Fact]
		public void ATabRebuildsTheListAndTheColourTabPreselectsColourOne()
		{
			using (TestGame game = new TestGame())
			{
				EnterSalon(game, new List<int>());

				game.Tap("HairColor");
				game.Wait(1);

				// The colour tab rebuilds the grid to 21 buttons ending at colour 021, preselects
				// colour 1 for painting and moves the camera.
				Assert.Equal(21, game.Find("Grid").transform.childCount);
				Assert.NotNull(game.Find("Hair salon_button_color_021"));
				Assert.Equal(1, game.Find("HairSalonUIControl").GetComponent<HairSalonUIControl>().PaintData.index);
				Assert.Equal(new Vector3(-0.075f, 1.049f, -0.723f), game.Find("Main Camera").transform.localPosition);
				Assert.False(game.Find("HairDress").GetComponent<HairSalonCategoryButton>().InSelected);
			}
		}

		[Fact]
		public void PickingAHairstyleDressesItDropsTheSavedColourAndAddsFifteenOnce()
		{
			using (TestGame game = new TestGame())
			{
				List<int> added = new List<int>();
				TallenorRoleEntity role = EnterSalon(game, added);
				// A saved colour is preset so the test can check that picking a hairstyle clears
				// it to -1.
				game.Get<GameGlobalData>().curRoleInfos.hairColorIndex = 5;

				game.Tap("Hair salon_Hair_004");
				game.Wait(1);
				game.Tap("Hair salon_Hair_007");
				game.Wait(1);

				// Two picks leave one hair, ballerina_hair_006_001, and remove the salon hair. The
				// new hair becomes the renderer to paint, and 15 is added only once.
				Assert.Equal(new[] { "ballerina_hair_006_001" }, role.Dress.GetDressIdsByCategory("hair"));
				Assert.Null(role.Dress.GetBone("Bip001 Head").Find("hairforsalon"));
				Assert.Same(role.Dress.GetDressItem("ballerina_hair_006_001").ItemRenderers[0], game.Find("HairSalonRoleControl").GetComponent<HairSalonRoleControl>().HairRenderer);
				Assert.Equal(-1, game.Get<GameGlobalData>().curRoleInfos.hairColorIndex);
				Assert.Equal(new[] { 15 }, added);
			}
		}

		[Fact]
		public void ALockedHairstyleOpensTheStoreAndChangesNothing()
		{
			using (TestGame game = new TestGame())
			{
				TallenorRoleEntity role = EnterSalon(game, new List<int>());
				List<string> hair = role.Dress.GetDressIdsByCategory("hair");

				game.Tap("Hair salon_Hair_002");
				game.Wait(1);

				Assert.Contains("Store: mini store for AllItems (ItemClickMiniStore)", game.Log);
				// Hairstyle 002 is locked, so the store opens and the worn hair list is unchanged.
				Assert.Equal(hair, role.Dress.GetDressIdsByCategory("hair"));
			}
		}

		[Fact]
		public void BrushingTheHairPaintsTheDyeWhereTheDragGoesAndSavesTheColour()
		{
			using (TestGame game = new TestGame())
			{
				List<int> added = new List<int>();
				EnterSalon(game, added);
				game.Tap("HairColor");
				game.Wait(1);

				// Two 30 px drags across the hair paint the centre pixel, while the corner at
				// 0.05, 0.05 stays white. Colour 1 is saved and 15 is added once.
				Drag(game, "hairforsalon", new Vector2(30f, 0f));
				Drag(game, "hairforsalon", new Vector2(30f, 0f));

				Assert.NotEqual(new Color32(255, 255, 255, 255), HairPixel(game, 0.5f, 0.5f));
				Assert.Equal(new Color32(255, 255, 255, 255), HairPixel(game, 0.05f, 0.05f));
				Assert.Equal(1, game.Get<GameGlobalData>().curRoleInfos.hairColorIndex);
				Assert.Equal(new[] { 15 }, added);
			}
		}

		[Fact]
		public void OneTapDyePaintsTheWholeHairAQuarterSecondLater()
		{
			using (TestGame game = new TestGame())
			{
				EnterSalon(game, new List<int>());
				game.Tap("HairColorAuto");
				game.Wait(1);

				game.Tap("Hair salon_button_color_auto_007");
				// The colour index reads 4 right after the tap. Only after the delayed paint,
				// checked 0.3 s later, is the corner pixel dyed and the index 7.
				Assert.Equal(4, game.Get<GameGlobalData>().curRoleInfos.hairColorIndex);
				game.Wait(0.3f);

				Assert.NotEqual(new Color32(255, 255, 255, 255), HairPixel(game, 0.05f, 0.05f));
				Assert.Equal(7, game.Get<GameGlobalData>().curRoleInfos.hairColorIndex);
			}
		}

		[Fact]
		public void ADragOnTheRotateAreaTurnsTheClientAndHidesTheHint()
		{
			using (TestGame game = new TestGame())
			{
				TallenorRoleEntity role = EnterSalon(game, new List<int>());

				Drag(game, "RotateArea", new Vector2(100f, 0f));

				// The first 20 px start the gesture; the other 80 turn her 0.5° each, to the left.
				Assert.Equal(320f, role.transform.localEulerAngles.y, 1);
				Assert.False(game.Find("RotateArea").GetComponent<UnityEngine.UI.Image>().enabled);
				Assert.Null(game.Find("Finger"));
			}
		}

		private static bool[] Active(TestGame game, string spot)
		{
			// Reads activeSelf of spot0, spot1 and spot2 under HairsalonWaterControl, in that
			// order.
			return new[] { 0, 1, 2 }.Select(i => game.Find("HairsalonWaterControl").transform.Find(spot + i).gameObject.activeSelf).ToArray();
		}

		[Fact]
		public void ShampooShowerAndDryerFoamRinseAndDryTheSpotsEachEndingItsStep()
		{
			using (TestGame game = new TestGame())
			{
				EnterSalon(game, new List<int>());
				List<HairsalonCategory> steps = new List<HairsalonCategory>();
				game.Get<HairSalonToNextStepSignal>().AddListener(steps.Add);

				// Each 450 px tool drag covers all three spots. Shampoo shows the foams, the
				// shower clears them and shows drops, and the dryer clears the drops a second
				// later. Each step sends its category once, in that order.
				Drag(game, "Shampoo", new Vector2(450f, 0f));
				Assert.Equal(new[] { true, true, true }, Active(game, "Pao"));
				Drag(game, "Shower", new Vector2(450f, 0f));
				Assert.Equal(new[] { false, false, false }, Active(game, "Pao"));
				Assert.Equal(new[] { true, true, true }, Active(game, "Drop"));
				Drag(game, "Dryer", new Vector2(450f, 0f));
				game.Wait(1);

				Assert.Equal(new[] { false, false, false }, Active(game, "Drop"));
				Assert.Equal(new[] { HairsalonCategory.Shampoo, HairsalonCategory.Shower, HairsalonCategory.Direr }, steps);

				// A second visit counts its foams anew: one spot does not finish the shampoo.
				game.Enter(TallenorSceneID.Hairsalon);
				// After re-entry a 270 px drag foams only spot 0, and no fourth step is sent.
				Drag(game, "Shampoo", new Vector2(270f, 0f));
				Assert.Equal(new[] { true, false, false }, Active(game, "Pao"));
				Assert.Equal(3, steps.Count);
			}
		}

		[Fact]
		public void TheCurlerCurlsThreeZonesThenOilsTheScissorsCutFourAndTheCombWorksOnTheHeadOnly()
		{
			using (TestGame game = new TestGame())
			{
				EnterSalon(game, new List<int>());
				List<HairsalonCategory> steps = new List<HairsalonCategory>();
				List<int> cuts = new List<int>();
				game.Get<HairSalonToNextStepSignal>().AddListener(steps.Add);
				game.Get<HairSalonPutdownHairSignal>().AddListener(cuts.Add);

				// Screen deltas from the shelf onto the zones seen by the camera at -0.88.
				foreach (float dx in new[] { 328f, 394f, 443f })
				{
					Drag(game, "Curler", new Vector2(dx, 16f));
					game.Wait(1.5f);
				}
				// No step is sent while curling; the Curler step arrives within the following 7 s.
				Assert.Empty(steps);
				game.Wait(7);
				Assert.Equal(new[] { HairsalonCategory.Curler }, steps);

				foreach (Vector2 delta in new[] { new Vector2(368f, 58f), new Vector2(376f, -19f), new Vector2(495f, 1f), new Vector2(438f, -70f) })
				{
					Drag(game, "Scissors", delta);
					game.Wait(0.3f);
				}
				game.Wait(2);

				// The four scissor drags send cuts 1 to 4 in any order, so they are sorted before
				// comparing. The Scissors step follows.
				Assert.Equal(new[] { 1, 2, 3, 4 }, cuts.OrderBy(cut => cut));
				Assert.Equal(new[] { HairsalonCategory.Curler, HairsalonCategory.Scissors }, steps);

				// The comb: two seconds below the shelf do nothing, over a second on the head ends it.
				FieldInfo combing = typeof(HairSalonCombView).GetField("isCanDrag", BindingFlags.Instance | BindingFlags.NonPublic);
				UnityEngine.EventSystems.PointerInput.Drag(game.Find("Comb"), new Vector2(0f, -300f), 60);
				game.Wait(1);
				Assert.True((bool)combing.GetValue(game.Find("Comb").GetComponent<HairSalonCombView>()));
				UnityEngine.EventSystems.PointerInput.Drag(game.Find("Comb"), new Vector2(380f, -50f), 100);
				Assert.False((bool)combing.GetValue(game.Find("Comb").GetComponent<HairSalonCombView>()));
			}
		}

		[Fact]
		public void AFullBarSavesTheStyleLevelShowsNextAndLeavingGivesTheHairBack()
		{
			using (TestGame game = new TestGame())
			{
				List<int> added = new List<int>();
				TallenorRoleEntity role = EnterSalon(game, added);
				GameRoleDB roleDB = game.Get<GameGlobalData>().curRoleInfos;
				float level = roleDB.stylelevel;
				bool finished = false;
				game.Get<ProcessBarFinishedSignal>().AddListener(() => finished = true);
				game.Tap("Hair salon_Hair_004");
				game.Tap("HairColor");
				game.Wait(1);
				Drag(game, "ballerina_hair_003_001", new Vector2(30f, 0f));
				game.Tap("HairColorAuto");
				game.Wait(1);
				game.Tap("Hair salon_button_color_auto_007");
				game.Wait(1);
				// Hairstyle, brushing and one-tap dye each add 15.
				Assert.Equal(new[] { 15, 15, 15 }, added);

				// The five tool steps add 11 each, a step finished again nothing.
				Drag(game, "Shampoo", new Vector2(450f, 0f));
				Drag(game, "Shower", new Vector2(450f, 0f));
				Drag(game, "Dryer", new Vector2(450f, 0f));
				game.Wait(1);
				foreach (float dx in new[] { 328f, 394f, 443f })
				{
					Drag(game, "Curler", new Vector2(dx, 16f));
					game.Wait(1.5f);
				}
				game.Wait(7);
				foreach (Vector2 delta in new[] { new Vector2(368f, 58f), new Vector2(376f, -19f), new Vector2(495f, 1f), new Vector2(438f, -70f) })
				{
					Drag(game, "Scissors", delta);
					game.Wait(0.3f);
				}
				game.Wait(2);
				// Replaying the shampoo completion adds nothing, so the bar gets 3 × 15 + 5 × 11 =
				// 100 in all.
				game.Get<HairSalonPlayCompletePSSignal>().Dispatch(HairsalonCategory.Shampoo);
				Assert.Equal(new[] { 15, 15, 15, 11, 11, 11, 11, 11 }, added);
				game.Wait(12);
				Assert.Contains("Popup: SkillLevelPopup", game.Log);
				game.Wait(8);

				// The bar's finished signal fired and the style level rose. Next returns to the
				// map with her hair and decorations shown again.
				Assert.True(finished);
				Assert.True(roleDB.stylelevel > level);
				game.Tap("Next");
				game.Wait(1);
				Assert.Equal(TallenorSceneID.Map, game.Get<GameGlobalData>().CurSceneID);
				Assert.All(role.Dress.GetDressItemsByCategory("hair"), item => Assert.True(item.IsActive));
				Assert.All(role.Dress.GetDressItemsByCategory("hairdeco"), item => Assert.True(item.IsActive));
			}
		}

		[Fact]
		public void ADragBegunOnTheUiOrTouchingTheHeadNeverPaintsAndALockedColourOpensTheStore()
		{
			using (TestGame game = new TestGame())
			{
				TallenorRoleEntity role = EnterSalon(game, new List<int>());
				game.Tap("HairColor");
				game.Wait(1);
				game.Tap("Hair salon_button_color_002");
				// Colour 002 is locked, so the store opens and the paint colour stays 1.
				Assert.Contains("Store: mini store for AllItems (ItemClickMiniStore)", game.Log);
				Assert.Equal(1, game.Find("HairSalonUIControl").GetComponent<HairSalonUIControl>().PaintData.index);
				game.Back();

				Vector2 hair = Camera.main.WorldToScreenPoint(game.Find("hairforsalon").GetComponent<Collider>().bounds.center);
				// The delta takes the drag from the HairColor button to the hair's screen point,
				// offset by half the screen. The touch ends on the hair's collider, yet the centre
				// stays white because the drag began on the UI.
				Drag(game, "HairColor", hair - (Vector2)game.Find("HairColor").transform.position - new Vector2(Screen.width, Screen.height) / 2);
				Assert.Same(game.Find("hairforsalon").GetComponent<Collider>(), CCCollider.GetTouchHit().collider);
				Assert.Equal(new Color32(255, 255, 255, 255), HairPixel(game, 0.5f, 0.5f));

				// The head in front of the hair: the stroke ends where it is touched.
				role.Body.GetRenderer(TallenorRoleRendererID.Head).sharedMesh.bounds = new Bounds(new Vector3(0f, 1.05f, -0.3f), new Vector3(0.4f, 0.4f, 0.1f));
				Drag(game, "hairforsalon", new Vector2(30f, 0f));
				Assert.Equal(new Color32(255, 255, 255, 255), HairPixel(game, 0.5f, 0.5f));
				Assert.Equal(4, game.Get<GameGlobalData>().curRoleInfos.hairColorIndex);
			}
		}
	}
}
