using System.Linq;
using Game;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ZenmeNia;

namespace Host
{
	/// <summary>
	/// The scene data the engine would load: each builder makes its objects inactive, adds the
	/// game's scripts, sets their fields and then activates them. Engine fields left unset get
	/// blank placeholders. Also registers the prefabs whose structure a job needs.
	/// </summary>
	public static partial class GameScenes
	{
		public static void Register()
		{
			SceneManager.Register(0, "Boot", BuildBoot);
			SceneManager.Register(1, TallenorSceneID.CoverPage.ToString(), BuildCoverPage);
			SceneManager.Register(2, TallenorSceneID.Intro.ToString(), BuildIntro);
			SceneManager.Register(3, TallenorSceneID.Map.ToString(), BuildMap);
			RegisterPrefabs();
			RegisterHome();
			RegisterDance();
			RegisterVideos();
			RegisterMap();
			RegisterDressup();
			RegisterMakeup();
			RegisterHairSalon();
			RegisterSpa();
			RegisterClinic();
			RegisterGym();
			RegisterPhoto();
			RegisterMusic();
		}

		/// <summary>
		/// Each area's scenes and prefabs, in a file of its own (GameScenes.Area.cs).
		/// </summary>
		static partial void RegisterHome();
		static partial void RegisterDance();
		static partial void RegisterVideos();
		static partial void RegisterMap();
		static partial void RegisterDressup();
		static partial void RegisterMakeup();
		static partial void RegisterHairSalon();
		static partial void RegisterSpa();
		static partial void RegisterClinic();
		static partial void RegisterGym();
		static partial void RegisterPhoto();
		static partial void RegisterMusic();

		private static void BuildBoot()
		{
			GameObject boot = Inactive("GameFirstSceneManager");
			boot.AddComponent<GameFirstSceneManager>();
			Activate(boot);
		}

		/// <summary>
		/// Scene 1 holds the framework root, kept across scenes, and the cover page itself.
		/// </summary>
		private static void BuildCoverPage()
		{
			GameObject root = Inactive("TallenorMainController");
			root.AddComponent<TallenorMainController>();
			Activate(root);
			// The UI camera sees the screen-space canvases one unit a pixel, the screen's centre at
			// the origin.
			Camera uiCamera = TallenorMainController.UICamera;
			uiCamera.orthographic = true;
			uiCamera.orthographicSize = Screen.height * 0.5f;
			uiCamera.transform.position = new Vector3(0, 0, -10);

			GameObject cover = Inactive("CoverPage");
			GameGenericSceneBase scene = cover.AddComponent<GameGenericSceneBase>();
			scene.m_SceneID = TallenorSceneID.CoverPage;
			scene.m_NextSceneID = TallenorSceneID.Intro;
			Button(Canvas(cover), "Common_Ok", TallenorUIButtonID.Common_Ok);
			Activate(cover);
		}

		private static void BuildIntro()
		{
			GameObject intro = Inactive("Intro");
			GameIntroManage scene = intro.AddComponent<GameIntroManage>();
			scene.m_SceneID = TallenorSceneID.Intro;
			Activate(intro);
			scene.m_IntroCamera.tag = "MainCamera";
		}

		/// <summary>
		/// Story dialog boxes show their line in a Text child; the DJ's microphone plays three
		/// legacy clips.
		/// </summary>
		private static void RegisterPrefabs()
		{
			foreach (string dialog in new[] { "StoryDialogLeft", "StoryDialogRight", "StoryDialogTop", "StoryDialogBottom",
				"StoryDialogDJLeft", "StoryDialogDJRight", "StoryDialogDJLeftSmall", "StoryDialogDJRightSmall" })
			{
				GameObject prefab = new GameObject(dialog, typeof(RectTransform));
				GameObject text = new GameObject("Text", typeof(RectTransform));
				text.transform.SetParent(prefab.transform, false);
				text.AddComponent<Text>();
				GameObject tip = new GameObject("Tip", typeof(RectTransform));
				tip.transform.SetParent(prefab.transform, false);
				Resources.Register(dialog, prefab);
			}

			GameObject microphone = new GameObject("microphone");
			Animation animation = microphone.AddComponent<Animation>();
			foreach (string clip in new[] { "intro_pose1", "intro_pose2", "intro_pose3" })
			{
				animation.AddClip(new AnimationClip { name = clip }, clip);
			}
			Resources.Register("microphone", microphone);

			GameObject guide = new GameObject("UI_Guide", typeof(RectTransform));
			CCGuideManager guideManager = guide.AddComponent<CCGuideManager>();
			guideManager.m_Finger = Child(guide.transform, "Finger");
			guideManager.m_HandClick = Child(guide.transform, "HandClick");
			guideManager.m_Finger.SetActive(false);
			guideManager.m_HandClick.SetActive(false);
			Resources.Register("UI_Guide", guide);

			foreach (string controller in new[] { "BalletIntroAnim", "HiphopIntroAnim", "BoyIntroAnim" })
			{
				Resources.Register(controller, AnimatorController(controller));
			}
		}

		/// <summary>
		/// An animator controller holding a clip for every clip name of the game's animation
		/// catalogue, as the intro's controllers do.
		/// </summary>
		private static RuntimeAnimatorController AnimatorController(string name)
		{
			RuntimeAnimatorController controller = new RuntimeAnimatorController { name = name };
			GameAnimatorData catalogue = new GameAnimatorData();
			foreach (string clip in typeof(GameAnimatorData).GetFields()
				.Where(field => field.FieldType == typeof(CCAnimationData))
				.Select(field => ((CCAnimationData)field.GetValue(catalogue)).clipName)
				.Distinct())
			{
				controller.AddClip(new AnimationClip { name = clip });
			}
			return controller;
		}

		/// <summary>
		/// Sets a serialized field the scene data would set, private ones included.
		/// </summary>
		private static void SetField(object target, string name, object value)
		{
			for (System.Type type = target.GetType(); type != null; type = type.BaseType)
			{
				System.Reflection.FieldInfo field = type.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
				if (field != null)
				{
					field.SetValue(target, value);
					return;
				}
			}
			throw new System.ArgumentException("no field " + name + " on " + target.GetType().Name);
		}

		private static GameObject Inactive(string name)
		{
			GameObject go = new GameObject(name);
			go.SetActive(false);
			return go;
		}

		private static void Activate(GameObject root)
		{
			SceneData.FillPlaceholders(root);
			root.SetActive(true);
		}

		private static Transform Canvas(GameObject scene)
		{
			GameObject canvas = new GameObject("Canvas", typeof(RectTransform));
			canvas.AddComponent<Canvas>();
			canvas.transform.SetParent(scene.transform, false);
			return canvas.transform;
		}

		private static GameObject Child(Transform parent, string name)
		{
			GameObject go = new GameObject(name, typeof(RectTransform));
			go.transform.SetParent(parent, false);
			return go;
		}

		private static TallenorUINormalButton Button(Transform parent, string name, TallenorUIButtonID id)
		{
			GameObject go = new GameObject(name, typeof(RectTransform));
			go.transform.SetParent(parent, false);
			go.AddComponent<Image>();
			TallenorUINormalButton button = go.AddComponent<TallenorUINormalButton>();
			button.ButtonID = id;
			button.UseButtonID = true;
			return button;
		}
	}
}
