using System.Collections.Generic;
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
			foreach (string controller in new[] { "map_ballet_animator", "map_hiphop_animator", "crew_ballet_animator", "crew_hiphop_animator", "crew_boy_animator" })
			{
				Resources.Register(controller, AnimatorController(controller));
			}
			// The hip-hop crews' hair, plain and short ("_t", under a hair decoration).
			foreach (string hair in new[] { "girl_hair_002", "girl_hair_004", "girl_hair_005", "girl_hair_006", "girl_hair_007", "girl_hair_008", "girl_hair_009" })
			{
				Resources.Register("role/hair/hiphop/models/" + hair, HairModel(hair));
				Resources.Register("hair_t/" + hair + "_t", HairModel(hair + "_t"));
			}

			GameObject lockButton = Prefab("crew_lock_button");
			GameCrewLockControl lockControl = lockButton.AddComponent<GameCrewLockControl>();
			SceneData.FillPlaceholders(lockButton);
			Object.DestroyImmediate(lockControl.crewCamera.gameObject);
			Object.DestroyImmediate(lockControl.followObject);

			GameObject profile = Prefab("PopupRoleProfile");
			GameRoleProfilePopup card = profile.AddComponent<GameRoleProfilePopup>();
			card.m_PopupKey = "RoleProfile";
			card.m_ScaleParent = Child(profile.transform, "Panel");
			Transform panel = card.m_ScaleParent.transform;
			Button(panel, "Close", TallenorUIButtonID.Popup_Close);
			NamedButton(panel, "gohome");
			SetField(card, "m_SwitchRoleBtn", NamedButton(panel, "switchrole"));
			SetField(card, "m_SwitchRoleSpriteMaping", new List<SwitchRoleSpriteMaping>());
			Text roleName = Child(panel, "m_RoleName").AddComponent<Text>();
			SetField(card, "m_RoleName", roleName);
			GameObject nameButton = Child(panel, "RoleName");
			nameButton.AddComponent<Image>();
			SetField(nameButton.AddComponent<GameRoleNameButton>(), "m_NameText", roleName);
			SetField(card, "m_LoadingObject", Hidden(panel, "Loading"));
			SetField(card, "m_SwitchRoleTip", Hidden(panel, "SwitchRoleTip"));
			SceneData.FillPlaceholders(profile);

			GameObject namePopup = Prefab("RoleNamePopup");
			GameRoleNamePopup rename = namePopup.AddComponent<GameRoleNamePopup>();
			rename.m_PopupKey = "RoleName";
			rename.m_ScaleParent = Child(namePopup.transform, "Panel");
			Button(rename.m_ScaleParent.transform, "Save", TallenorUIButtonID.Popup_Save);
			Button(rename.m_ScaleParent.transform, "Close", TallenorUIButtonID.Popup_Close);
			InputField input = Child(rename.m_ScaleParent.transform, "InputField").AddComponent<InputField>();
			input.textComponent = Child(input.transform, "Text").AddComponent<Text>();
			SetField(rename, "m_InputField", input);
			SetField(rename, "m_Text", input.textComponent);
			SceneData.FillPlaceholders(namePopup);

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
		/// The map: its scene manager and module come once the record player compiles; until then
		/// a generic scene with the current dancer and a plain module.
		/// </summary>
		private static void BuildMap()
		{
			GameObject map = Inactive("Map");
			map.AddComponent<TallenorSceneModuleBase>();
			GameGenericSceneBase scene = map.AddComponent<GameGenericSceneBase>();
			scene.m_SceneID = TallenorSceneID.Map;
			Activate(map);
		}

		private static TallenorUINormalButton NamedButton(Transform parent, string name)
		{
			TallenorUINormalButton button = Button(parent, name, TallenorUIButtonID.None);
			button.UseButtonID = false;
			return button;
		}

		private static GameObject Hidden(Transform parent, string name)
		{
			GameObject go = Child(parent, name);
			go.SetActive(false);
			return go;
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
