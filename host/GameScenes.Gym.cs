using System.Linq;
using Game;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ZenmeNia;

namespace Host
{
	/// <summary>
	/// The gym: the dancer with the skipping rope, the score, combo and perfect labels, the
	/// countdown, the note layer and the progress bar; the difficulty and how-to-play popups and
	/// the two catwalk notes.
	/// </summary>
	public static partial class GameScenes
	{
		static partial void RegisterGym()
		{
			SceneManager.Register((int)TallenorSceneID.GYM, TallenorSceneID.GYM.ToString(), BuildGym);
			foreach (string controller in new[] { "gym_hiphop_animator", "gym_ballet_animator" })
			{
				Resources.Register(controller, AnimatorController(controller));
			}

			GameObject select = Prefab("GYMSelectGradePrefab");
			GymPopup(select.AddComponent<GameGYMChooseLevelPop>(), "SelectDifficulty");
			foreach (string level in new[] { "Easy", "Medium", "Hard" })
			{
				// Find("Panel") relies on GymPopup having created Panel just above. Run before it,
				// Find returns null.
				Button(select.transform.Find("Panel"), level, TallenorUIButtonID.None).UseButtonID = false;
			}
			GameObject howToPlay = Prefab("Panel_HowToPlay");
			GymPopup(howToPlay.AddComponent<TallenorGenericPopupBase>(), "HowToPlay");
			Button(howToPlay.transform.Find("Panel"), "Close", TallenorUIButtonID.Popup_Close);

			Prefab("Catwalk_Button_One").AddComponent<DanceSceneButton>();
			Prefab("Catwalk_Button_Double").AddComponent<DanceSceneDoubleButton>();
		}

		private static void GymPopup(TallenorGenericPopupBase popup, string key)
		{
			popup.m_PopupKey = key;
			popup.m_ScaleParent = Child(popup.transform, "Panel");
		}

		private static void BuildGym()
		{
			GameObject gym = Inactive(TallenorSceneID.GYM.ToString());
			gym.AddComponent<GameGYMSceneModule>();
			GameGYMSceneManage scene = gym.AddComponent<GameGYMSceneManage>();
			scene.m_SceneID = TallenorSceneID.GYM;
			scene.m_NextSceneID = TallenorSceneID.Map;
			SetSerialized(scene, "m_RoleID", GameRoleID.None);

			Animation rope = new GameObject("Rope").AddComponent<Animation>();
			rope.transform.SetParent(gym.transform, false);
			foreach (string clip in new[] { "rope_001", "rope_002", "rope_003" })
			{
				// rope_002 lasts 1 s and the other two 0.5 s each.
				rope.AddClip(new AnimationClip { name = clip, length = clip == "rope_002" ? 1f : 0.5f }, clip);
			}
			SetSerialized(scene, "m_RopeAnimation", rope);
			SetSerialized(scene, "processManager", ProgressBar(gym.transform));

			Transform canvas = Canvas(gym);
			foreach (string label in new[] { "Score", "Combo", "Perfect" })
			{
				SetSerialized(scene, "m_" + label + "Txt", Child(canvas, label).AddComponent<Text>());
			}
			SetSerialized(scene, "m_StarEndPos", Child(canvas, "StarEndPos").transform);
			GameObject count = Child(canvas, "TimeCount");
			count.AddComponent<Image>();
			// The sprites are in display order: 1, 2, 3, then go.
			count.AddComponent<GameGYMCountDownView>().countDownSprites = new[] { "count_1", "count_2", "count_3", "count_go" }
				.Select(name => Resources.Load<Sprite>(name)).ToArray();
			// The countdown stays hidden until it is shown.
			count.SetActive(false);
			SetSerialized(scene, "m_TimeCount", count);
			SetSerialized(scene, "m_NoteMiniGameControl", Child(canvas, "Notes").AddComponent<GameNoteMiniGameControl>());
			Activate(gym);
		}
	}
}
