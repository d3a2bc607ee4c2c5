/*
 * Registers the makeup scene's builder and, at registration time, makes its prefabs and textures;
 * the scene's objects are made later by BuildMakeup. RegisterMakeup fills the resource registry
 * with the makeup animator, the category, clear and seven item drag buttons, a white brush, six
 * white masks and twelve patterns for each of seven item kinds. BuildMakeup lays out the camera,
 * the face colliders, two lists, the tips, the guide hand, the OK button and a progress bar, and
 * links them to the scene manager and controls through SetField. Components go on each root
 * between Inactive and Activate, so every field is set before Activate runs.
 */
using System.Collections.Generic;
using Game;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ZenmeNia;

namespace Host
{
	/// <summary>
	/// The makeup table: the dancer's face seen by the main camera (face regions for the clear
	/// tool and the eyelash turn in front of it), the category tabs and the item list, and the
	/// item, tab and clear-tool prefabs with generated brush, mask and pattern textures.
	/// </summary>
	public static partial class GameScenes
	{
		static partial void RegisterMakeup()
		{
			// BuildMakeup is passed as a method group and not called here, so none of the scene's
			// objects exist until the scene manager builds the Makeup scene.
			SceneManager.Register((int)TallenorSceneID.Makeup, TallenorSceneID.Makeup.ToString(), BuildMakeup);

			Resources.Register("_makeup_animator", AnimatorController("_makeup_animator"));
			// FillPlaceholders runs only after the Icon image is added, last for each prefab.
			MakeupCategoryButton category = MakeupButton<MakeupCategoryButton>("prefabs/Makeup_Category");
			SetField(category, "m_CategoryIcon", Child(category.transform, "Icon").AddComponent<Image>());
			SceneData.FillPlaceholders(category.gameObject);
			// The clear tool needs no extra fields, so it is filled as soon as MakeupButton
			// returns.
			SceneData.FillPlaceholders(MakeupButton<MakeupClearButton>("prefabs/makeup_item_clear").gameObject);
			foreach (string item in new[] { "EyeShadow", "EyeLine", "EyeLash", "Lipstick", "Lipgloss", "Cheek", "Painting" })
			{
				// Each path is prefabs/Makeup_Item_ plus the kind, e.g.
				// prefabs/Makeup_Item_Lipgloss.
				MakeupDragButton button = MakeupButton<MakeupDragButton>("prefabs/Makeup_Item_" + item);
				// m_Icons is an array, given a single Image: the Icon child.
				SetField(button, "m_Icons", new[] { Child(button.transform, "Icon").AddComponent<Image>() });
				Child(button.transform, "State").AddComponent<GameButtonStateControl>();
				SceneData.FillPlaceholders(button.gameObject);
			}

			// Opaque white brush and masks; each item's pattern a colour of its own.
			Resources.Register("brush/brush", MakeupTexture(Color.white));
			// Mask paths are mask/ plus the lower-case tag plus _mask, e.g. mask/eyeshadow_mask.
			foreach (string tag in new[] { "eyeshadow", "eyeline", "eyelash", "lipstick", "cheek", "painting" })
			{
				Resources.Register("mask/" + tag + "_mask", MakeupTexture(Color.white));
			}
			foreach (string pattern in new[] { "cheek/cheek", "eyelash/eyelash", "eyeline/eyeline", "eyeshadow/eyeshadow", "lipgloss/lipgloss", "lipstick/lipstick", "painting/painting" })
			{
				// i runs from 1 to 12 and D3 pads it to three digits, so the cheek set goes from
				// textures/cheek/cheek_001 to textures/cheek/cheek_012.
				for (int i = 1; i <= 12; i++)
				{
					// Red is i/12, about 0.083 for pattern 001, 0.5 for 006 and 1 for 012; green
					// and blue stay fixed, so the twelve patterns of a kind differ in red alone.
					Resources.Register(string.Format("textures/{0}_{1:D3}", pattern, i), MakeupTexture(new Color(i / 12f, 0.2f, 0.5f, 1f)));
				}
			}
		}

		private static void BuildMakeup()
		{
			// The module root gets its own Inactive and Activate pair, finished before the Makeup
			// root is created.
			GameObject module = Inactive("MakeupModule");
			module.AddComponent<GameMakeupSceneModule>();
			Activate(module);

			GameObject makeup = Inactive("Makeup");
			GameMakeupSceneManage scene = makeup.AddComponent<GameMakeupSceneManage>();
			scene.m_SceneID = TallenorSceneID.Makeup;
			// When Makeup ends, the next scene is the Map.
			scene.m_NextSceneID = TallenorSceneID.Map;
			GameMakeupControl control = makeup.AddComponent<GameMakeupControl>();
			GameMakeupUIControl ui = makeup.AddComponent<GameMakeupUIControl>();
			MakeupGuideControl guide = makeup.AddComponent<MakeupGuideControl>();

			// The head (a unit box at (0.315, 0, 0)) fills the left of the screen, left of the lists'
			// buttons, which stay at the canvas centre where they are made (no layout runs).
			GameObject camera = new GameObject("Main Camera");
			camera.transform.SetParent(makeup.transform, false);
			// Default rotation looks down +z, toward the regions at z -0.6: the camera is 1.4
			// units in front of them and 0.785 to the right of their centre in x (1.1 - 0.315).
			camera.transform.position = new Vector3(1.1f, 0f, -2f);
			camera.AddComponent<Camera>();
			camera.tag = "MainCamera";

			Transform regions = new GameObject("FaceRegions").transform;
			regions.SetParent(makeup.transform, false);
			regions.position = new Vector3(0.315f, 0f, -0.6f);
			// The face box is 0.02 deep at the group origin; the feature boxes sit 0.01 nearer the
			// camera (local z -0.01), so a ray from the camera meets an eye, cheek or mouth box
			// before the face box behind it.
			FaceRegion(regions, "Face", MakeupClearTag.face, Vector3.zero, new Vector3(1f, 1f, 0.02f));
			// The two eye boxes mirror at x ±0.2 and are 0.4 wide, so they span 0 to 0.4 and -0.4
			// to 0 and meet at the centre line; in y they span 0.075 to 0.225.
			FaceRegion(regions, "EyeLeft", MakeupClearTag.Eye, new Vector3(0.2f, 0.15f, -0.01f), new Vector3(0.4f, 0.15f, 0.02f));
			FaceRegion(regions, "EyeRight", MakeupClearTag.Eye, new Vector3(-0.2f, 0.15f, -0.01f), new Vector3(0.4f, 0.15f, 0.02f));
			// Cheeks is one 0.9-wide box spanning y -0.125 to 0.025, just under the eyes; Mouth
			// spans y -0.3 to -0.2, so no two feature boxes overlap in y.
			FaceRegion(regions, "Cheeks", MakeupClearTag.Cheek, new Vector3(0f, -0.05f, -0.01f), new Vector3(0.9f, 0.15f, 0.02f));
			FaceRegion(regions, "Mouth", MakeupClearTag.Mouth, new Vector3(0f, -0.25f, -0.01f), new Vector3(0.4f, 0.1f, 0.02f));
			GameObject eyelashes = new GameObject("EyelashColliders");
			eyelashes.transform.SetParent(regions, false);
			// The eyelash boxes repeat the eye boxes at z -0.05, nearer the camera than every
			// other region, and are reachable as a group through mEyelashCollordParent.
			FaceRegion(eyelashes.transform, "EyelashLeft", MakeupClearTag.Eye, new Vector3(0.2f, 0.15f, -0.05f), new Vector3(0.4f, 0.15f, 0.02f));
			FaceRegion(eyelashes.transform, "EyelashRight", MakeupClearTag.Eye, new Vector3(-0.2f, 0.15f, -0.05f), new Vector3(0.4f, 0.15f, 0.02f));
			SetField(scene, "mEyelashCollordParent", eyelashes);

			Transform canvas = Canvas(makeup);
			// The category list is 800 by 100 near the top (y 330) and drags sideways; the item
			// list is 200 by 660 at the centre and drags up and down.
			TallenorScrollControl categories = MakeupList(canvas, "CategoryList", new Vector2(-100f, 330f), new Vector2(800f, 100f), DragMoveType.Horizontal);
			TallenorScrollControl items = MakeupList(canvas, "ItemList", Vector2.zero, new Vector2(200f, 660f), DragMoveType.Vertical);
			// The item list's collider matches its 200 by 660 rect, is 10 deep, and becomes the
			// scene's m_UICollider.
			BoxCollider panel = items.gameObject.AddComponent<BoxCollider>();
			panel.size = new Vector3(200f, 660f, 10f);
			SetField(scene, "m_UICollider", panel);

			SetField(ui, "m_CategoryScroll", categories);
			SetField(ui, "m_ItemScroll", items);
			SetField(ui, "m_MakeupControl", control);
			// The same control reaches the UI twice: through the m_MakeupControl field and the
			// public m_MakeUpCtrl.
			ui.m_MakeUpCtrl = control;
			List<MakeupTipObjectMaping> tips = new List<MakeupTipObjectMaping>();
			// There is one tip entry per category, in GameMakeupData's list order, each keyed to a
			// canvas child named Tip_ plus the category's enum name.
			foreach (TallenorMakeupCategory category in new GameMakeupData().GetCategoryList().ConvertAll(data => data.Category))
			{
				MakeupTipObjectMaping tip = new MakeupTipObjectMaping();
				SetField(tip, "key", category);
				SetField(tip, "value", Child(canvas, "Tip_" + category).transform);
				// Every tip object starts hidden.
				tip.Value.gameObject.SetActive(false);
				tips.Add(tip);
			}
			SetField(ui, "m_TipAnimObject", tips);
			// m_TipMapping is given an empty list, not null.
			SetField(ui, "m_TipMapping", new List<MakeupTipMaping>());

			// The guide hand is a copy of the UI_Guide resource; GetComponent gives null if the
			// copy has no CCGuideManager.
			GameObject hand = Object.Instantiate(Resources.Load<GameObject>("UI_Guide"));
			hand.name = "GuideDemo";
			hand.transform.SetParent(canvas, false);
			SetField(guide, "m_GuideManager", hand.GetComponent<CCGuideManager>());

			TallenorUINormalButton next = Button(canvas, "Common_Ok", TallenorUIButtonID.Common_Ok);
			// Top right of the canvas; it starts hidden and the scene holds its tween scale button
			// as m_NextButton.
			next.transform.localPosition = new Vector3(430f, 330f, 0f);
			SetField(scene, "m_NextButton", next.gameObject.AddComponent<TallenorUITweenScaleButton>());
			next.gameObject.SetActive(false);
			// The bar goes under the Makeup root itself, as ProgressBar requires, before the root
			// is activated.
			ProgressBar(makeup.transform);
			Activate(makeup);
		}

		/// <summary>
		/// The drag transform is the prefab's own root; callers add icons and state parts, then
		/// fill placeholders.
		/// </summary>
		private static T MakeupButton<T>(string path) where T : TallenorScrollDragButton
		{
			GameObject prefab = Prefab(path);
			T button = prefab.AddComponent<T>();
			SetField(button, "m_DragTrans", prefab.transform);
			return button;
		}

		private static Texture2D MakeupTexture(Color color)
		{
			// 4 by 4 gives 16 pixels, walked row by row: i = 5 sets (1, 1) and i = 15 sets (3, 3).
			Texture2D texture = new Texture2D(4, 4);
			for (int i = 0; i < 16; i++)
			{
				texture.SetPixel(i % 4, i / 4, color);
			}
			// Without Apply, the SetPixel changes stay in the CPU copy and are not drawn.
			texture.Apply();
			return texture;
		}

		private static void FaceRegion(Transform parent, string name, MakeupClearTag tag, Vector3 localPosition, Vector3 size)
		{
			GameObject region = new GameObject(name);
			region.transform.SetParent(parent, false);
			region.transform.localPosition = localPosition;
			region.AddComponent<BoxCollider>().size = size;
			// This tag is the MakeupClearColliderTag member of type MakeupClearTag, not the
			// GameObject's string tag.
			region.AddComponent<MakeupClearColliderTag>().tag = tag;
		}

		/// <summary>
		/// A list at a canvas position: a ScrollRect with a grid child holding the buttons.
		/// </summary>
		private static TallenorScrollControl MakeupList(Transform canvas, string name, Vector2 position, Vector2 size, DragMoveType dragType)
		{
			// The casts below throw if Child returns an object without a RectTransform; the list
			// and its Grid get the same size.
			GameObject list = Child(canvas, name);
			list.transform.localPosition = position;
			((RectTransform)list.transform).sizeDelta = size;
			// The ScrollRect is added first and read back with GetComponent for m_ScrollRect.
			list.AddComponent<ScrollRect>();
			GameObject grid = Child(list.transform, "Grid");
			((RectTransform)grid.transform).sizeDelta = size;
			TallenorScrollControl scroll = list.AddComponent<TallenorScrollControl>();
			scroll.DragType = dragType;
			SetField(scroll, "m_GridGroup", grid.AddComponent<GridLayoutGroup>());
			SetField(scroll, "m_ScrollRect", list.GetComponent<ScrollRect>());
			// Drags are rooted at the canvas itself.
			SetField(scroll, "m_DragRootObj", canvas.gameObject);
			return scroll;
		}
	}
}
