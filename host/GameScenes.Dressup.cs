using Game;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ZenmeNia;

namespace Host
{
	/// <summary>
	/// The two dress-up scenes (ballet, hip-hop): the scene manager with its module and list UI,
	/// the camera, the category and item lists, the next and home buttons, the list panel's
	/// collider and the progress bar; plus the tab and item prefabs, the dress animators, the hip-hop hair meshes and
	/// cloth pants.
	/// </summary>
	public static partial class GameScenes
	{
		static partial void RegisterDressup()
		{
			SceneManager.Register((int)TallenorSceneID.DressupBallet, TallenorSceneID.DressupBallet.ToString(), () => BuildDressup(TallenorSceneID.DressupBallet));
			SceneManager.Register((int)TallenorSceneID.DressupHiphop, TallenorSceneID.DressupHiphop.ToString(), () => BuildDressup(TallenorSceneID.DressupHiphop));

			GameObject tab = Prefab("prefabs/Dressup_Category");
			SetField(tab.AddComponent<TallenorDressupCategoryButton>(), "m_DragTrans", tab.transform);
			SceneData.FillPlaceholders(tab);

			GameObject item = Prefab("prefabs/Dressup_Item");
			SetField(item.AddComponent<TallenorDressupItemButton>(), "m_DragTrans", item.transform);
			Child(item.transform, "Lock").AddComponent<GameButtonStateControl>();
			SceneData.FillPlaceholders(item);

			foreach (string controller in new[] { "dress_ballet_animator", "dress_hiphop_animator" })
			{
				Resources.Register(controller, AnimatorController(controller));
			}
			// Hip-hop pants are cloth.
			foreach (string pants in new[] { "girl_bottom_001_001", "girl_bottom_002_001", "girl_bottom_004_001" })
			{
				GameObject model = GameObject.CreatePrefab(pants);
				model.AddComponent<SkinnedMeshRenderer>();
				model.AddComponent<Cloth>();
				model.AddComponent<GameDressClothControl>();
				Resources.Register("role/hiphop/pants/" + pants, model);
			}
			// Hip-hop hair: the plain model and the short one ("_t") worn under a hair decoration.
			foreach (string hair in new[] { "girl_hair_002", "girl_hair_004", "girl_hair_005", "girl_hair_006" })
			{
				Resources.Register("role/hair/hiphop/models/" + hair, HairModel(hair));
				Resources.Register("hair_t/" + hair + "_t", HairModel(hair + "_t"));
			}
		}

		private static void BuildDressup(TallenorSceneID sceneID)
		{
			GameObject root = Inactive(sceneID.ToString());
			root.AddComponent<TallenorDressupSceneModule>();
			GameDressupSceneManage scene = root.AddComponent<GameDressupSceneManage>();
			scene.m_SceneID = sceneID;
			scene.m_NextSceneID = TallenorSceneID.Map;
			TallenorDressupUIControl ui = root.AddComponent<TallenorDressupUIControl>();

			GameObject camera = new GameObject("Main Camera");
			camera.transform.SetParent(root.transform, false);
			camera.AddComponent<Camera>();
			camera.tag = "MainCamera";
			camera.transform.localEulerAngles = new Vector3(0, 180, 0);

			Transform canvas = Canvas(root);
			SetField(ui, "m_CategoryScroll", ScrollList(canvas, "CategoryList"));
			TallenorScrollControl items = ScrollList(canvas, "ItemList");
			items.transform.localPosition = new Vector3(384, 0, 0);
			SetField(ui, "m_ItemScroll", items);
			GameObject next = Button(canvas, "Common_Ok", TallenorUIButtonID.Common_Ok).gameObject;
			SetField(scene, "m_NextButton", next.AddComponent<TallenorUITweenScaleButton>());
			next.SetActive(false);
			SetField(scene, "mHomeButton", Button(canvas, "Common_Home", TallenorUIButtonID.None).gameObject);

			// The item list's panel as the UI camera sees it: the right quarter of the screen.
			Camera uiCamera = TallenorMainController.UICamera;
			GameObject panel = new GameObject("ListPanelCollider");
			panel.transform.SetParent(root.transform, false);
			BoxCollider box = panel.AddComponent<BoxCollider>();
			float distance = 10;
			Vector3 low = uiCamera.ViewportToWorldPoint(new Vector3(0.75f, 0, distance));
			Vector3 high = uiCamera.ViewportToWorldPoint(new Vector3(1, 1, distance));
			panel.transform.position = (low + high) / 2;
			panel.transform.rotation = uiCamera.transform.rotation;
			box.size = new Vector3(Mathf.Abs(high.x - low.x), Mathf.Abs(high.y - low.y), 1);
			SetField(scene, "m_UICollider", box);
			Activate(root);
			ProgressBar(root.transform);
		}
	}
}
