using System.Collections.Generic;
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
			Texture2D texture = (Texture2D)game.Find("HairSalonRoleControl").GetComponent<HairSalonRoleControl>().HairRenderer.material.mainTexture;
			return texture.GetPixel((int)(u * texture.width), (int)(v * texture.height));
		}

		[Fact]
		public void EnteringTheSalonPutsTheSalonHairOnTheClientAndSlidesTheColourPlateIn()
		{
			using (TestGame game = new TestGame())
			{
				TallenorRoleEntity role = EnterSalon(game, new List<int>());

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
				game.Get<GameGlobalData>().curRoleInfos.hairColorIndex = 5;

				game.Tap("Hair salon_Hair_004");
				game.Wait(1);
				game.Tap("Hair salon_Hair_007");
				game.Wait(1);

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
	}
}
