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
		/// The face editor (Home) and the store popups: main store, mini store and scene lock.
		/// </summary>
		static partial void RegisterHome()
		{
			SceneManager.Register((int)TallenorSceneID.Home, TallenorSceneID.Home.ToString(), BuildHome);

			Resources.Register("CommonHomeAnimator", AnimatorController("CommonHomeAnimator"));
			GameObject category = Prefab("prefabs/Home_Category");
			SetField(category.AddComponent<GameHomeCategoryButton>(), "m_DragTrans", category.transform);
			SceneData.FillPlaceholders(category);

			GameObject item = Prefab("prefabs/home_item");
			SetField(item.AddComponent<GameHomeItemButton>(), "m_DragTrans", item.transform);
			Child(item.transform, "State").AddComponent<GameButtonStateControl>();
			SceneData.FillPlaceholders(item);

			Popup<GameMainStorePopManager>(TallenorMainController.MainStorePopupPath, "MainStore", "FullVersion");
			Popup<GameMiniStorePopManager>(TallenorMainController.MiniStorePopupPath, "MiniStore", "FullVersion");
			Popup<MiniStoreManager>(TallenorMainController.SceneLockPopupPath, "SceneLock", "FullVersion");
		}

		/// <summary>
		/// The camera at +z sees the dancer left of centre; the lists' items stay at the canvas
		/// centre (no layout runs), where the UI collider, over the screen's right part, keeps
		/// drags from spinning her.
		/// </summary>
		private static void BuildHome()
		{
			GameObject home = Inactive("Home");
			home.AddComponent<GameHomeSceneModule>();
			GameHomeSceneManager scene = home.AddComponent<GameHomeSceneManager>();
			scene.m_SceneID = TallenorSceneID.Home;
			scene.m_NextSceneID = TallenorSceneID.Map;
			GameHomeUIControl ui = home.AddComponent<GameHomeUIControl>();

			GameObject camera = new GameObject("Camera");
			camera.transform.SetParent(home.transform, false);
			camera.transform.localPosition = new Vector3(0f, 1f, 6f);
			camera.transform.localEulerAngles = new Vector3(0f, 195f, 0f);
			camera.AddComponent<Camera>().tag = "MainCamera";

			Camera uiCamera = TallenorMainController.UICamera;
			GameObject uiCollider = new GameObject("UICollider");
			uiCollider.transform.SetParent(home.transform, false);
			uiCollider.transform.position = uiCamera.ScreenToWorldPoint(new Vector3(Screen.width - 280f, Screen.height * 0.5f, 10f));
			Vector3 size = uiCamera.ScreenToWorldPoint(new Vector3(560f, Screen.height, 10f)) - uiCamera.ScreenToWorldPoint(new Vector3(0f, 0f, 10f));
			uiCollider.AddComponent<BoxCollider>().size = new Vector3(size.x, size.y, 1f);
			SetField(scene, "m_UICollider", uiCollider.GetComponent<Collider>());

			Transform canvas = Canvas(home);
			Button(canvas, "Common_Ok", TallenorUIButtonID.Common_Ok);
			Button(canvas, "Common_MainStore", TallenorUIButtonID.Common_MainStore);
			SetField(ui, "m_CategoryScroll", ScrollList(canvas, "CategoryScroll"));
			SetField(ui, "m_ItemScroll", ScrollList(canvas, "ItemScroll"));
			Activate(home);
		}

		private static TallenorScrollControl ScrollList(Transform canvas, string name)
		{
			GameObject list = Child(canvas, name);
			TallenorScrollControl scroll = list.AddComponent<TallenorScrollControl>();
			SetField(scroll, "m_ScrollRect", list.AddComponent<ScrollRect>());
			SetField(scroll, "m_GridGroup", Child(list.transform, "Grid").AddComponent<GridLayoutGroup>());
			return scroll;
		}

		/// <summary>
		/// A popup prefab closing with key: a Close button (Popup_Close) and buttons by name.
		/// </summary>
		private static T Popup<T>(string path, string key, params string[] buttons) where T : TallenorGenericPopupBase
		{
			GameObject popup = Prefab(path);
			T view = popup.AddComponent<T>();
			view.m_PopupKey = key;
			view.m_ScaleParent = Child(popup.transform, "Panel");
			Button(view.m_ScaleParent.transform, "Close", TallenorUIButtonID.Popup_Close);
			foreach (string name in buttons)
			{
				Button(view.m_ScaleParent.transform, name, TallenorUIButtonID.None).UseButtonID = false;
			}
			SceneData.FillPlaceholders(popup);
			return view;
		}

		/// <summary>
		/// A UI prefab registered under path before its scripts are added, so they never wake.
		/// </summary>
		private static GameObject Prefab(string path)
		{
			GameObject prefab = new GameObject(path.Substring(path.LastIndexOf('/') + 1), typeof(RectTransform));
			Resources.Register(path, prefab);
			prefab.AddComponent<Image>();
			return prefab;
		}
	}
}
