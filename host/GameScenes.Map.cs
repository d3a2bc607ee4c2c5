using Game;
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;

namespace Host
{
	/// <summary>
	/// The map hub, and the activity progress bar with its reward stars and finish popup, which
	/// every activity's builder puts in its scene through ProgressBar.
	/// </summary>
	public static partial class GameScenes
	{
		static partial void RegisterMap()
		{
			GameObject star = GameObject.CreatePrefab("processbar_movestar");
			star.AddComponent<RectTransform>();
			GameObject moveStar = Child(star.transform, "star");
			moveStar.AddComponent<Animation>();
			moveStar.AddComponent<BoxCollider>().size = new Vector3(100, 100, 1);
			moveStar.AddComponent<GameMoveStar>();
			SceneData.FillPlaceholders(star);
			Resources.Register("processbar_movestar", star);

			GameObject popup = GameObject.CreatePrefab("SkillLevelPopup");
			popup.AddComponent<RectTransform>();
			FinishStarManeger finish = popup.AddComponent<FinishStarManeger>();
			finish.DanceEndPos = Child(popup.transform, "DanceEndPos").AddComponent<Image>().transform;
			SceneData.FillPlaceholders(popup);
			Resources.Register("SkillLevelPopup", popup);
		}

		/// <summary>
		/// The map: its scene manager and module come with the map's jobs; until then a generic
		/// scene with the current dancer and a plain module.
		/// </summary>
		private static void BuildMap()
		{
			GameObject map = Inactive("Map");
			map.AddComponent<TallenorSceneModuleBase>();
			GameGenericSceneBase scene = map.AddComponent<GameGenericSceneBase>();
			scene.m_SceneID = TallenorSceneID.Map;
			Activate(map);
		}

		/// <summary>
		/// Puts a progress bar ("ProcessBar": Title_Star, slider, m_ValueText "N/100", StarTempRoot)
		/// under parent, on a canvas the UI camera sees, so a tap reaches its stars. Pass the scene's
		/// root, not an overlay canvas.
		/// </summary>
		public static GameProcessBarManager ProgressBar(Transform parent)
		{
			GameObject bar = Inactive("ProcessBar");
			bar.AddComponent<RectTransform>();
			bar.transform.SetParent(parent, false);
			Canvas canvas = bar.AddComponent<Canvas>();
			canvas.renderMode = RenderMode.WorldSpace;
			canvas.worldCamera = TallenorMainController.UICamera;
			bar.transform.position = canvas.worldCamera.transform.TransformPoint(new Vector3(0, 0, 10));
			bar.transform.localScale = Vector3.one * 0.01f;
			GameProcessBarManager manager = bar.AddComponent<GameProcessBarManager>();
			Activate(bar);
			return manager;
		}
	}
}
