using System.Linq;
using Game;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ZenmeNia;

namespace Host
{
	public static partial class GameScenes
	{
		/// <summary>
		/// The hair salon: its scene, the list buttons, the salon hair, the hairstyles a client
		/// can get (meshes at head height before the camera) and their dye patterns.
		/// </summary>
		static partial void RegisterHairSalon()
		{
			SceneManager.Register((int)TallenorSceneID.Hairsalon, TallenorSceneID.Hairsalon.ToString(), BuildHairSalon);

			RuntimeAnimatorController controller = new RuntimeAnimatorController { name = "hairsalon_animator" };
			foreach (CCAnimationData clip in typeof(HairSalonData).GetFields().Where(field => field.FieldType == typeof(CCAnimationData))
				.Select(field => (CCAnimationData)field.GetValue(HairSalonData.Instance)))
			{
				controller.AddClip(new AnimationClip { name = clip.clipName });
			}
			Resources.Register("hairsalon_animator", controller);

			HairButton<HairSalonItemButton>("hair_button_dress");
			HairButton<HairSalonColorButton>("hair_button_color");
			HairButton<HairSalonColorAutoButton>("hair_button_colorauto");

			GameObject salonHair = HairModel("hairforsalon");
			Resources.Register("hairforsalon", salonHair);
			Animation hairAnimation = salonHair.AddComponent<Animation>();
			SetField(salonHair.AddComponent<HairMoveAnimationControl>(), "m_Animation", hairAnimation);
			Resources.Register("hairParticle", new GameObject("hairParticle").AddComponent<ParticleSystem>().gameObject);
			Resources.Register("test/hair_brush_01", Pattern(new Color32(255, 255, 255, 255)));

			string[] ballet = Enumerable.Range(1, 10).Select(i => string.Format("ballerina_hair_{0:D3}", i)).ToArray();
			// There is no girl_hair_001. Hiphop hair runs from 002 to 009, plus 000 added below;
			// ballet runs from 001 to 010.
			string[] hiphop = new[] { 2, 3, 4, 5, 6, 7, 8, 9 }.Select(i => string.Format("girl_hair_{0:D3}", i)).ToArray();
			foreach (string hair in ballet.Concat(hiphop).Concat(new[] { "girl_hair_000" }))
			{
				// girl_hair_000 matches no "ballerina" prefix, so its texture is registered only
				// under the hiphop path. Its model is registered for both roles, e.g.
				// "role/ballet/hair/girl_hair_000_001" and "role/hiphop/hair/girl_hair_000_001".
				string style = hair.StartsWith("ballerina") ? "ballet" : "hiphop";
				Resources.Register(string.Format("role/hair/{0}/textures/{1}", style, hair), Pattern(new Color32(60, 60, 60, 255)));
				foreach (string role in hair == "girl_hair_000" ? new[] { "ballet", "hiphop" } : new[] { style })
				{
					// Each role gets its own HairModel object, even for the shared girl_hair_000.
					Resources.Register(string.Format("role/{0}/hair/{1}_001", role, hair), HairModel(hair + "_001"));
				}
			}
		}

		/// <summary>
		/// The client before a camera at -z; on the left the tabs, on the right the item list, at
		/// the bottom the area a drag turns her from, and the colour plate sliding in from below.
		/// </summary>
		private static void BuildHairSalon()
		{
			GameObject salon = Inactive("Hairsalon");
			salon.AddComponent<TallenorSceneModuleBase>();
			GameHairSalonScenceManager scene = salon.AddComponent<GameHairSalonScenceManager>();
			scene.m_SceneID = TallenorSceneID.Hairsalon;
			scene.m_NextSceneID = TallenorSceneID.Map;
			SetField(scene, "m_RoleID", GameRoleID.Invalid);

			Camera mainCamera = new GameObject("Main Camera").AddComponent<Camera>();
			mainCamera.transform.SetParent(salon.transform, false);
			mainCamera.transform.localPosition = new Vector3(-0.075f, 1.042f, -0.88f);
			mainCamera.tag = "MainCamera";
			Camera mirrorCamera = new GameObject("MirrorCamera").AddComponent<Camera>();
			mirrorCamera.transform.SetParent(salon.transform, false);
			scene.m_MirCam = mirrorCamera;
			Camera uiCamera = new GameObject("Camera_UI").AddComponent<Camera>();
			uiCamera.transform.SetParent(salon.transform, false);
			uiCamera.tag = "UICamera";
			UICamera(uiCamera);

			Transform canvas = Canvas(salon);
			GameObject next = Button(canvas, "Next", TallenorUIButtonID.Common_Ok).gameObject;
			SetField(scene, "m_NextButton", next.AddComponent<TallenorUITweenScaleButton>());
			next.SetActive(false);

			GameObject roleObject = Child(canvas, "HairSalonRoleControl");
			HairSalonRoleControl roleControl = roleObject.AddComponent<HairSalonRoleControl>();
			HairPaintColorControl paintControl = roleObject.AddComponent<HairPaintColorControl>();
			SetField(scene, "hairRoleControl", roleControl);
			GameObject paintParticle = Child(roleObject.transform, "PaintHairParticle");
			paintParticle.AddComponent<ParticleSystemRenderer>();
			SetField(roleControl, "m_PaintHairParticle", paintParticle.AddComponent<ParticleSystem>());

			GameObject uiObject = Child(canvas, "HairSalonUIControl");
			HairSalonUIControl ui = uiObject.AddComponent<HairSalonUIControl>();
			SetField(scene, "m_UIControl", ui);
			SetField(ui, "m_RoleControl", roleControl);
			SetField(ui, "m_PaintColorControl", paintControl);
			SetField(ui, "m_MainCam", mainCamera);
			SetField(ui, "m_MirrorCam", mirrorCamera);
			HairsalonCategory[] tabs = { HairsalonCategory.HairDress, HairsalonCategory.HairColor, HairsalonCategory.HairColorAuto };
			for (int i = 0; i < tabs.Length; i++)
			{
				GameObject tab = Child(uiObject.transform, tabs[i].ToString());
				// Tabs sit in a column at y 200, 80 and -40.
				tab.transform.localPosition = new Vector3(-450f, 200f - 120f * i, 0f);
				tab.AddComponent<Image>();
				tab.AddComponent<HairSalonCategoryButton>().m_stepType = tabs[i];
			}

			GameObject list = Child(canvas, "ItemScroll");
			list.transform.localPosition = new Vector3(400f, 0f, 0f);
			TallenorScrollControl scroll = list.AddComponent<TallenorScrollControl>();
			SetField(scroll, "m_ScrollRect", list.AddComponent<ScrollRect>());
			SetField(scroll, "m_GridGroup", Child(list.transform, "Grid").AddComponent<GridLayoutGroup>());
			SetField(ui, "m_ItemScroll", scroll);

			GameObject guideObject = Child(canvas, "PaintGuide");
			HairPaintGuide guide = guideObject.AddComponent<HairPaintGuide>();
			SetField(guide, "time", 1f);
			SetField(guide, "m_PathTrans", Enumerable.Range(0, 4).Select(i => Child(guideObject.transform, "Path" + i).transform).ToArray());
			SetField(ui, "m_PaintGuide", guide);

			HairSalonRotateControl rotate = Child(canvas, "HairSalonRotateControl").AddComponent<HairSalonRotateControl>();
			SetField(rotate, "m_RoleControl", roleControl);
			SetField(rotate, "m_UIControl", ui);
			SetField(rotate, "m_PaintControl", paintControl);
			GameObject rotateArea = Child(canvas, "RotateArea");
			rotateArea.transform.localPosition = new Vector3(0f, -250f, 0f);
			((RectTransform)rotateArea.transform).sizeDelta = new Vector2(600f, 250f);
			rotateArea.AddComponent<Image>();
			// The collider matches the 600 × 250 rect, 10 deep.
			rotateArea.AddComponent<BoxCollider>().size = new Vector3(600f, 250f, 10f);
			// This returns the BoxCollider added just above.
			SetField(rotate, "m_RotateCollider", rotateArea.GetComponent<Collider>());
			GameObject colorPlate = Child(canvas, "ColorPlate");
			colorPlate.transform.localPosition = new Vector3(0f, -500f, 0f);
			SetField(rotate, "m_ColorPlate", colorPlate);
			SetField(ui, "m_RotateControl", rotate);
			SalonTools(roleObject.transform, uiCamera);
			ProgressBar(salon.transform);
			Activate(salon);
		}

		/// <summary>
		/// The wash and style tools on a shelf at the left, three water spots before the face
		/// (100 px apart) that a drag of 450 px to the right sweeps over, and the head's area that
		/// the comb works on.
		/// </summary>
		private static void SalonTools(Transform roleControl, Camera uiCamera)
		{
			GameObject water = Child(roleControl, "HairsalonWaterControl");
			HairsalonWaterControl waterControl = water.AddComponent<HairsalonWaterControl>();
			SetField(waterControl, "m_Radius", 40f);
			SetField(waterControl, "m_Paos", Spots(water.transform, "Pao"));
			GameObject[] drops = Spots(water.transform, "Drop");
			foreach (GameObject drop in drops)
			{
				drop.AddComponent<Animation>();
			}
			SetField(waterControl, "m_Drops", drops);

			// Shampoo, shower, dryer and comb all sit at y 50, the curler at 0 and the scissors at
			// -50.
			SalonTool<HairSalonShampooView>(roleControl, "Shampoo", 50f, waterControl);
			SalonTool<HairSalonShowerView>(roleControl, "Shower", 50f, waterControl);
			SalonTool<HairSalonDirerView>(roleControl, "Dryer", 50f, waterControl);
			HairSalonCombView comb = SalonTool<HairSalonCombView>(roleControl, "Comb", 50f, null);
			// The head as the UI camera sees it, on the Ignore Raycast layer: here the canvas
			// shares the world's origin, so the main camera's rays would meet it before the client.
			GameObject head = Child(roleControl, "CombHeadArea");
			head.transform.localPosition = new Vector3(30f, 0f, 0f);
			head.layer = 2;
			head.AddComponent<BoxCollider>().size = new Vector3(250f, 300f, 1f);
			SetField(comb, "m_Collider", head.GetComponent<Collider>());
			HairSalonCurlerView curler = SalonTool<HairSalonCurlerView>(roleControl, "Curler", 0f, null);
			curler.m_UICamera = uiCamera;
			SetField(curler, "mats", Enumerable.Range(0, 3).Select(i => new Material(Shader.Find("Standard"))).ToArray());
			Image curlerImage = Child(curler.transform, "baseImg").AddComponent<Image>();
			curlerImage.material = new Material(Shader.Find("Standard"));
			SetField(curler, "baseImg", curlerImage);
			HairSalonScissorsView scissors = SalonTool<HairSalonScissorsView>(roleControl, "Scissors", -50f, null);
			scissors.m_UICamera = uiCamera;
			// The name must match the "hair_scissors" object registered below.
			scissors.m_3DItemName = "hair_scissors";
			SetField(scissors, "tips", Enumerable.Range(0, 4).Select(i => Child(scissors.transform, "Tip" + i).AddComponent<Image>()).ToArray());

			GameObject oil = new GameObject("salon_oil");
			Resources.Register("salon_oil", oil);
			oil.AddComponent<Animation>().clip = new AnimationClip { name = "salon_oil" };
			GameObject shears = new GameObject("hair_scissors");
			Resources.Register("hair_scissors", shears);
			shears.AddComponent<Animation>().clip = new AnimationClip { name = "scissors" };
			GameObject moveWater = new GameObject("moveDropWater");
			Resources.Register("moveDropWater", moveWater);
			moveWater.AddComponent<HairSalonDyeWaterHideControl>();
			// This wires the same pattern as the salon hair: the move control is handed the
			// object's own Animation.
			SetField(moveWater.AddComponent<HairMoveAnimationControl>(), "m_Animation", moveWater.AddComponent<Animation>());
		}

		private static T SalonTool<T>(Transform roleControl, string name, float y, HairsalonWaterControl water) where T : HairSalonBaseItem
		{
			GameObject tool = Child(roleControl, name);
			tool.transform.localPosition = new Vector3(-350f, y, 0f);
			tool.AddComponent<Image>();
			T view = tool.AddComponent<T>();
			SetField(view, "m_DragTrans", tool.transform);
			// The comb, curler and scissors pass null and keep their m_WaterControl unset.
			if (water != null)
			{
				SetField(view, "m_WaterControl", water);
			}
			return view;
		}

		private static GameObject[] Spots(Transform water, string name)
		{
			return Enumerable.Range(0, 3).Select(i =>
			{
				GameObject spot = Child(water, name + i);
				// The three spots sit at x -100, 0 and 100, 50 px up, and start hidden.
				spot.transform.localPosition = new Vector3(-100f + 100f * i, 50f, 0f);
				spot.SetActive(false);
				return spot;
			}).ToArray();
		}

		/// <summary>
		/// A camera that sees the overlay canvases as they show: one world unit a pixel, the
		/// screen's centre at the origin.
		/// </summary>
		private static void UICamera(Camera camera)
		{
			camera.orthographic = true;
			// The orthographic size is half the view height in world units, so half the screen
			// height gives one unit per pixel; a 1080 px screen gives 540. It is read when the
			// camera is set up.
			camera.orthographicSize = Screen.height * 0.5f;
			// The camera sits at z -10 and looks along +z, so a canvas at z 0 lies in front of it.
			camera.transform.position = new Vector3(0f, 0f, -10f);
		}

		/// <summary>
		/// A list button prefab of the salon, with its lock state.
		/// </summary>
		private static void HairButton<T>(string path) where T : TallenorScrollDragButton
		{
			// Created with a RectTransform so the button is laid out as a UI element.
			GameObject button = new GameObject(path, typeof(RectTransform));
			button.AddComponent<Image>();
			Resources.Register(path, button);
			SetField(button.AddComponent<T>(), "m_DragTrans", button.transform);
			Child(button.transform, "State").AddComponent<GameButtonStateControl>();
			SceneData.FillPlaceholders(button);
		}

		/// <summary>
		/// A hair model: one skinned mesh at head height, just before the face.
		/// </summary>
		private static GameObject HairModel(string name)
		{
			GameObject hair = new GameObject(name);
			// The mesh has no vertices. Its bounds are set by hand to span y 0.875 to 1.225 and z
			// -0.15 to -0.05.
			Mesh mesh = new Mesh { name = name, bounds = new Bounds(new Vector3(0f, 1.05f, -0.1f), new Vector3(0.3f, 0.35f, 0.1f)) };
			hair.AddComponent<SkinnedMeshRenderer>().sharedMesh = mesh;
			return hair;
		}

		private static Texture2D Pattern(Color32 color)
		{
			Texture2D texture = new Texture2D(4, 4);
			// SetPixels32 needs exactly width × height colours: 4 × 4 = 16.
			texture.SetPixels32(Enumerable.Repeat(color, 16).ToArray());
			// Apply uploads the pixels to the GPU; without it the texture would not show them.
			texture.Apply();
			return texture;
		}
	}
}
