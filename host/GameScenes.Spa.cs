/*
 * RegisterSpa registers the spa scene with BuildSpa as its builder, then the scene's animator and
 * face particle, then the UI prefabs: the category button, one shared tray view, and one tool
 * prefab for each step, stored under that step's GetPlantName path. Each tool prefab gets its
 * draggable tools from SpaTool, and some also get a progress bar from SpaBar. BuildSpa lays out an
 * inactive root holding the camera, the client, the nozzle and the canvas controls, wires their
 * fields with SetField, and only then calls Activate. Child3D, SpaPanel and SpaGuide parent with
 * SetParent(parent, false), so every position they set is local to the parent.
 */
using System.Collections.Generic;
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
		/// The spa: its scene, the step buttons, the eight tool trays, the removal tray and the face
		/// effect.
		/// </summary>
		static partial void RegisterSpa()
		{
			SceneManager.Register((int)TallenorSceneID.Spa, TallenorSceneID.Spa.ToString(), BuildSpa);
			Resources.Register("Spa_Animator", AnimatorController("Spa_Animator"));
			Resources.Register("particle_spa_face", new GameObject("particle_spa_face", typeof(ParticleSystem)));

			GameObject category = SpaPrefab("spa_category", new Vector2(140f, 80f));
			category.AddComponent<SpaCategoryButton>();
			SceneData.FillPlaceholders(category);

			GameObject tray = SpaPrefab("spa_tray", new Vector2(300f, 150f));
			SpaTrayView trayView = tray.AddComponent<SpaTrayView>();
			// The start and end points are both (0, -600); the target is 320 units higher, so the
			// tray leaves along the same path it came in by.
			SetField(trayView, "m_StartPos", new Vector3(0f, -600f, 0f));
			SetField(trayView, "m_TartetPos", new Vector3(0f, -280f, 0f));
			SetField(trayView, "m_EndPos", new Vector3(0f, -600f, 0f));
			// Two icon slots are made as children of the tray prefab itself.
			SetField(trayView, "m_IconPosTranses", new[] { Child(tray.transform, "Slot0").transform, Child(tray.transform, "Slot1").transform });

			GameObject cleaner = SpaPrefab(SpaCategory.Cleanser.GetPlantName(), Vector2.zero);
			SpaTool<SpaCleanserButton>(cleaner, "Cleanser", 0f, SpaCategory.Cleanser);

			GameObject mask = SpaPrefab(SpaCategory.Mask.GetPlantName(), Vector2.zero);
			// The mask control and the nosestrip control both get this same trayView instance from
			// the spa_tray prefab.
			SetField(mask.AddComponent<SpaMaskControl>(), "m_TrayPrefab", trayView);
			SpaTool<SpaCleanserButton>(mask, "Mask", 150f, SpaCategory.Mask);
			for (int i = 0; i < 2; i++)
			{
				GameObject cucumber = Child(mask.transform, "Cucumber" + i);
				// The two cucumbers are stacked below the mask tool: i 0 gives y -50, and i 1
				// gives -50 - 120 = -170.
				cucumber.transform.localPosition = new Vector3(0f, -50f - 120f * i, 0f);
				cucumber.AddComponent<SpaPasteButton>();
			}

			GameObject pimple = SpaPrefab(SpaCategory.Pimple.GetPlantName(), Vector2.zero);
			// Two tools share this tray, the needle at y 150 and the swab at -150, each with its
			// own step; SpaTool reuses the tray's DragRoot for the second.
			SpaTool<SpaPimpleButton>(pimple, "Needle", 150f, SpaCategory.Pimple);
			SpaTool<SpaPimpleButton>(pimple, "Swab", -150f, SpaCategory.PimpleSwab);

			GameObject nosestrip = SpaPrefab(SpaCategory.Nosestrip.GetPlantName(), Vector2.zero);
			SetField(nosestrip.AddComponent<SpaNosestripControl>(), "m_TrayPrefab", trayView);
			// The bar field name is given per tool: m_ProcessImage here, m_Progress for steam and
			// perfume.
			SpaBar(SpaTool<SpaNosestripButton>(nosestrip, "Nosestrip", 0f, SpaCategory.Nosestrip), "m_ProcessImage");

			SpaBar(SpaTool<SpaSteamButton>(SpaPrefab(SpaCategory.Steam.GetPlantName(), Vector2.zero), "Steam", 0f, SpaCategory.Steam), "m_Progress");
			SpaTool<SpaPouchButton>(SpaPrefab(SpaCategory.Pouch.GetPlantName(), Vector2.zero), "Pouch", 0f, SpaCategory.Pouch);
			SpaTool<SpaConcealerButton>(SpaPrefab(SpaCategory.Concealer.GetPlantName(), Vector2.zero), "Concealer", 0f, SpaCategory.Concealer);
			SpaBar(SpaTool<SpaPerfumeButton>(SpaPrefab(SpaCategory.Perfume.GetPlantName(), Vector2.zero), "Perfume", 0f, SpaCategory.Perfume), "m_Progress");
			// This runs after every tool above is built, so the fields already set are in place
			// before placeholders fill the rest.
			foreach (SpaCategory step in SpaData.GetCategory())
			{
				SceneData.FillPlaceholders(Resources.Load<GameObject>(step.GetPlantName()));
			}
			// The tray is not one of the step prefabs, so its placeholders are filled on their
			// own.
			SceneData.FillPlaceholders(tray);
		}

		/// <summary>
		/// The client's head (a box 0.3 wide at y 1) before a camera at +z; the step list on the
		/// left and the tool tray, which slides in from the right, on the UI camera's plane, each
		/// with the collider that keeps its drags from turning the client; the nozzle at rest off
		/// screen, its spray straight ahead.
		/// </summary>
		private static void BuildSpa()
		{
			// The root stays inactive until Activate at the end, so no script here runs before its
			// fields are set.
			GameObject spa = Inactive("Spa");
			spa.AddComponent<TallenorSpaSceneModule>();
			SpaSceneManager scene = spa.AddComponent<SpaSceneManager>();
			scene.m_SceneID = TallenorSceneID.Spa;
			scene.m_NextSceneID = TallenorSceneID.Map;

			GameObject camera = Child3D(spa.transform, "Camera", new Vector3(0f, 1f, 0.65f));
			// Turning 180° about y makes the camera at z 0.65 face back toward the client at the
			// origin.
			camera.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
			camera.AddComponent<Camera>().tag = "MainCamera";
			camera.AddComponent<SpaParticleControl>();

			GameObject client = Child3D(spa.transform, "Client", new Vector3(0f, 1f, 0f));
			client.transform.localScale = Vector3.one * 0.3f;
			SpaCharacterControl character = client.AddComponent<SpaCharacterControl>();
			SetField(scene, "m_CharacterControl", character);
			SetField(character, "m_PimpleGuide", SpaGuide(client.transform, "PimpleGuide", 7));
			SetField(character, "m_PouchGuide", SpaGuide(client.transform, "PouchGuide", 2));
			// Seven effects, the same count as the pimple guide's seven icons.
			ParticleSystem[] pimpleEffects = new ParticleSystem[7];
			for (int i = 0; i < pimpleEffects.Length; i++)
			{
				pimpleEffects[i] = Child3D(client.transform, "PimpleEffect" + i, Vector3.zero).AddComponent<ParticleSystem>();
			}
			SetField(character, "m_PimpleEffect", pimpleEffects);

			GameObject nozzle = Child3D(spa.transform, "Nozzle", new Vector3(-0.6f, 1.097f, 0.381f));
			nozzle.AddComponent<BoxCollider>().size = Vector3.one * 0.1f;
			GameSpaNozzleItemView nozzleView = nozzle.AddComponent<GameSpaNozzleItemView>();
			GameObject shower = Child3D(nozzle.transform, "Shower", Vector3.zero);
			// The shower is turned 10° about y relative to the nozzle.
			shower.transform.localEulerAngles = new Vector3(0f, 10f, 0f);
			shower.AddComponent<ParticleSystem>();
			SetField(nozzleView, "waterShowerhead", shower.AddComponent<TallenorMakeupShowerhead>());

			// BuildCoverPage set this camera up at one unit per pixel with the screen centre at
			// the origin, so the canvas positions below are pixel offsets from the screen centre.
			Camera uiCamera = TallenorMainController.UICamera;
			Transform canvas = Canvas(spa);
			SpaCategoryControl control = canvas.gameObject.AddComponent<SpaCategoryControl>();
			control.m_NozzleView = nozzleView;
			SetField(control, "UICamera", uiCamera);

			// The step list is 160 pixels wide and as tall as the screen, centred 432 pixels left
			// of the screen centre.
			GameObject panel = SpaPanel(canvas, "CategoryPanel", new Vector3(-432f, 0f, 0f), new Vector2(160f, Screen.height));
			TallenorScrollControl scroll = panel.AddComponent<TallenorScrollControl>();
			SetField(scroll, "m_ScrollRect", panel.AddComponent<ScrollRect>());
			SetField(scroll, "m_GridGroup", Child(panel.transform, "Grid").AddComponent<GridLayoutGroup>());
			SetField(control, "m_CategoryScroll", scroll);
			// This is the BoxCollider that SpaPanel added to the step list.
			SetField(control, "m_UICollider", panel.GetComponent<Collider>());

			// With its centred pivot, the plant area at x 406 and 212 wide spans x 300 to 512.
			SetField(control, "m_PlantCollider", SpaPanel(canvas, "PlantArea", new Vector3(406f, 0f, 0f), new Vector2(212f, Screen.height)).GetComponent<Collider>());
			GameObject plant = Child(canvas, "Plant");
			plant.transform.localPosition = new Vector3(650f, 0f, 0f);
			SpaPlantControl plantControl = plant.AddComponent<SpaPlantControl>();
			plantControl.nozzle = nozzleView;
			// No step is chosen at the start.
			plantControl.m_CurCategory = SpaCategory.None;
			// The plant rests at x 650; 650 plus this offset gives 432, inside the plant area's
			// span.
			SetField(plantControl, "m_ShowOffset", new Vector3(-218f, 0f, 0f));
			SetField(control, "m_PlantControl", plantControl);
			plantControl.anchorMiddle = Child(canvas, "AnchorMiddle");

			GameObject next = Child(canvas, "Next");
			next.AddComponent<Image>();
			// The next button sends Common_Ok; the scene keeps its tween-scale component and it
			// starts hidden.
			next.AddComponent<TallenorUINormalButton>().ButtonID = TallenorUIButtonID.Common_Ok;
			next.GetComponent<TallenorUINormalButton>().UseButtonID = true;
			SetField(scene, "m_NextButton", next.AddComponent<TallenorUITweenScaleButton>());
			next.SetActive(false);
			ProgressBar(spa.transform);
			Activate(spa);
		}

		/// <summary>
		/// A UI box at a place on the canvas, with a collider of its size for the UI camera.
		/// </summary>
		private static GameObject SpaPanel(Transform canvas, string name, Vector3 position, Vector2 size)
		{
			GameObject panel = Child(canvas, name);
			panel.transform.localPosition = position;
			((RectTransform)panel.transform).sizeDelta = size;
			// The collider matches the panel in pixels and is one unit deep.
			panel.AddComponent<BoxCollider>().size = new Vector3(size.x, size.y, 1f);
			return panel;
		}

		/// <summary>
		/// A plain object without a RectTransform, unlike Child, for the 3D parts of the scene.
		/// </summary>
		private static GameObject Child3D(Transform parent, string name, Vector3 localPosition)
		{
			GameObject go = new GameObject(name);
			go.transform.SetParent(parent, false);
			go.transform.localPosition = localPosition;
			return go;
		}

		/// <summary>
		/// All icons sit at the guide's origin, and the guide receives them as a List.
		/// </summary>
		private static SpaGuide SpaGuide(Transform parent, string name, int icons)
		{
			GameObject guide = Child3D(parent, name, Vector3.zero);
			List<GameObject> list = new List<GameObject>();
			for (int i = 0; i < icons; i++)
			{
				list.Add(Child3D(guide.transform, "Icon" + i, Vector3.zero));
			}
			SpaGuide spaGuide = guide.AddComponent<SpaGuide>();
			SetField(spaGuide, "m_Icons", list);
			return spaGuide;
		}

		/// <summary>
		/// A spa UI prefab, registered before its scripts are added so they never wake.
		/// </summary>
		private static GameObject SpaPrefab(string path, Vector2 size)
		{
			// The object is named after the text following the last '/'; with no slash,
			// LastIndexOf gives -1, so the whole path is used.
			GameObject prefab = new GameObject(path.Substring(path.LastIndexOf('/') + 1), typeof(RectTransform));
			((RectTransform)prefab.transform).sizeDelta = size;
			Resources.Register(path, prefab);
			return prefab;
		}

		/// <summary>
		/// A tool's progress bar, hidden and empty until a drag shows it.
		/// </summary>
		private static void SpaBar(SpaDragButton tool, string field)
		{
			GameObject bar = Child(tool.transform, "Bar");
			bar.AddComponent<Image>().fillAmount = 0f;
			bar.SetActive(false);
			// The caller passes the field name because tools name their bar field differently.
			SetField(tool, field, bar.GetComponent<Image>());
		}

		/// <summary>
		/// A tool of a tray at height y, for the step: its icon follows IconPos while dragged, and
		/// it paints at the icon's centre and lands in the tray's DragRoot.
		/// </summary>
		private static T SpaTool<T>(GameObject tray, string name, float y, SpaCategory step) where T : SpaDragButton
		{
			GameObject tool = Child(tray.transform, name);
			// y places the tool on its tray, for example 150 above or -150 below the tray's
			// centre.
			tool.transform.localPosition = new Vector3(0f, y, 0f);
			((RectTransform)tool.transform).sizeDelta = new Vector2(100f, 100f);
			GameObject icon = Child(tool.transform, "Icon");
			T button = tool.AddComponent<T>();
			SetField(button, "m_Icon", icon.transform);
			SetField(button, "m_IconPos", Child(tool.transform, "IconPos"));
			// The first tool on a tray creates DragRoot, and later tools find it, so each tray has
			// one DragRoot.
			SetField(button, "m_DragRoot", (tray.transform.Find("DragRoot") ?? Child(tray.transform, "DragRoot").transform));
			SetField(button, "m_category", step);
			return button;
		}
	}
}
