/*
 * Registers the map's animators, the hip-hop crews' hair models and several popup prefabs, builds
 * the map scene, and offers ProgressBar, which activity scenes call. RegisterMap puts five
 * animator controllers, two hair models per listed hair, the crew lock button, the role profile
 * and rename popups, the moving star and the finish popup into the resource registry. BuildMap
 * lays out two cameras, the crew root, the door and a canvas of doors, bars, panels and crew
 * controls, and hands each part to the scene manager or its control through SetField. ProgressBar
 * builds a world-space canvas in front of the UI camera under whatever parent it is given.
 */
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
			// Each controller is registered under its own name.
			foreach (string controller in new[] { "map_ballet_animator", "map_hiphop_animator", "crew_ballet_animator", "crew_hiphop_animator", "crew_boy_animator" })
			{
				Resources.Register(controller, AnimatorController(controller));
			}
			// The hip-hop crews' hair, plain and short ("_t", under a hair decoration).
			foreach (string hair in new[] { "girl_hair_002", "girl_hair_004", "girl_hair_005", "girl_hair_006", "girl_hair_007", "girl_hair_008", "girl_hair_009" })
			{
				// Each hair is registered twice: girl_hair_002 goes to
				// role/hair/hiphop/models/girl_hair_002 and hair_t/girl_hair_002_t.
				Resources.Register("role/hair/hiphop/models/" + hair, HairModel(hair));
				Resources.Register("hair_t/" + hair + "_t", HairModel(hair + "_t"));
			}

			GameObject lockButton = Prefab("crew_lock_button");
			GameCrewLockControl lockControl = lockButton.AddComponent<GameCrewLockControl>();
			SceneData.FillPlaceholders(lockButton);
			// crewCamera and followObject are dereferenced only after FillPlaceholders, so they
			// must have values by then; both are then removed with DestroyImmediate, so the
			// registered prefab keeps neither.
			Object.DestroyImmediate(lockControl.crewCamera.gameObject);
			Object.DestroyImmediate(lockControl.followObject);

			GameObject profile = Prefab("PopupRoleProfile");
			GameRoleProfilePopup card = profile.AddComponent<GameRoleProfilePopup>();
			card.m_PopupKey = "RoleProfile";
			card.m_ScaleParent = Child(profile.transform, "Panel");
			Transform panel = card.m_ScaleParent.transform;
			// Close works by button ID; gohome and switchrole are known by name only.
			Button(panel, "Close", TallenorUIButtonID.Popup_Close);
			NamedButton(panel, "gohome");
			SetField(card, "m_SwitchRoleBtn", NamedButton(panel, "switchrole"));
			SetField(card, "m_SwitchRoleSpriteMaping", new List<SwitchRoleSpriteMaping>());
			// One Text serves twice: the card's m_RoleName and the RoleName button's m_NameText.
			Text roleName = Child(panel, "m_RoleName").AddComponent<Text>();
			SetField(card, "m_RoleName", roleName);
			GameObject nameButton = Child(panel, "RoleName");
			nameButton.AddComponent<Image>();
			SetField(nameButton.AddComponent<GameRoleNameButton>(), "m_NameText", roleName);
			// Loading and SwitchRoleTip start hidden.
			SetField(card, "m_LoadingObject", Hidden(panel, "Loading"));
			SetField(card, "m_SwitchRoleTip", Hidden(panel, "SwitchRoleTip"));
			SceneData.FillPlaceholders(profile);

			GameObject namePopup = Prefab("RoleNamePopup");
			GameRoleNamePopup rename = namePopup.AddComponent<GameRoleNamePopup>();
			rename.m_PopupKey = "RoleName";
			rename.m_ScaleParent = Child(namePopup.transform, "Panel");
			// Save and Close both work by button ID.
			Button(rename.m_ScaleParent.transform, "Save", TallenorUIButtonID.Popup_Save);
			Button(rename.m_ScaleParent.transform, "Close", TallenorUIButtonID.Popup_Close);
			InputField input = Child(rename.m_ScaleParent.transform, "InputField").AddComponent<InputField>();
			// The input's textComponent is its Text child, and m_Text points at that same Text.
			input.textComponent = Child(input.transform, "Text").AddComponent<Text>();
			SetField(rename, "m_InputField", input);
			SetField(rename, "m_Text", input.textComponent);
			SceneData.FillPlaceholders(namePopup);

			// Unlike the popups above, the moving star and the finish popup come from
			// CreatePrefab, get their RectTransform by hand, and are registered only after
			// FillPlaceholders.
			GameObject star = GameObject.CreatePrefab("processbar_movestar");
			star.AddComponent<RectTransform>();
			GameObject moveStar = Child(star.transform, "star");
			moveStar.AddComponent<Animation>();
			// The tap box is 100 by 100 by 1 in the star's local units.
			moveStar.AddComponent<BoxCollider>().size = new Vector3(100, 100, 1);
			moveStar.AddComponent<GameMoveStar>();
			SceneData.FillPlaceholders(star);
			Resources.Register("processbar_movestar", star);

			GameObject popup = GameObject.CreatePrefab("SkillLevelPopup");
			popup.AddComponent<RectTransform>();
			FinishStarManeger finish = popup.AddComponent<FinishStarManeger>();
			// DanceEndPos is the transform of an Image child.
			finish.DanceEndPos = Child(popup.transform, "DanceEndPos").AddComponent<Image>().transform;
			SceneData.FillPlaceholders(popup);
			Resources.Register("SkillLevelPopup", popup);
		}

		/// <summary>
		/// The map: the dancer before the main camera at +z, the crew far off at x 1000 (out of the UI camera's view) before its
		/// own camera (so the two cameras' taps never meet), the door, and on the canvas the star
		/// bar, the seven scene doors (named after their scenes), the avatar bar, the fan panels,
		/// the crew panel, the story hint and "RecordVideo" for the record player. Buttons sit
		/// where a tap on them passes beside the dancer and the crews.
		/// </summary>
		private static void BuildMap()
		{
			GameObject map = Inactive("Map");
			map.AddComponent<GameMapSceneModule>();
			GameMapSceneManage scene = map.AddComponent<GameMapSceneManage>();
			// Unlike Home and Makeup, no m_NextSceneID is set here.
			scene.m_SceneID = TallenorSceneID.Map;

			GameObject camera = new GameObject("Camera");
			camera.transform.SetParent(map.transform, false);
			// At (0, 1, 3) and turned 180°, the main camera looks down -z, back toward the origin.
			camera.transform.localPosition = new Vector3(0f, 1f, 3f);
			camera.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
			camera.AddComponent<Camera>().tag = "MainCamera";
			GameObject crewCamera = new GameObject("CrewCamera");
			crewCamera.transform.SetParent(map.transform, false);
			// The crew camera takes the same yaw at x 1000, one unit further out in z (4 against
			// 3), facing the Crew root at (1000, 0, 0).
			crewCamera.transform.localPosition = new Vector3(1000f, 1f, 4f);
			crewCamera.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
			SetField(scene, "m_CrewCamera", crewCamera.AddComponent<Camera>());
			GameObject crew = new GameObject("Crew");
			crew.transform.SetParent(map.transform, false);
			crew.transform.localPosition = new Vector3(1000f, 0f, 0f);
			SetField(scene, "m_CrewParent", crew.transform);
			GameObject door = new GameObject("Door");
			door.transform.SetParent(map.transform, false);
			// The same Door object goes to the scene as mDoor and to the door buttons' control as
			// m_Door.
			SetField(scene, "mDoor", door);

			Transform canvas = Canvas(map);
			GameMapProgressBarControl bar = Child(canvas, "MapProgressBar").AddComponent<GameMapProgressBarControl>();
			bar.fullEffect = Hidden(bar.transform, "fullEffect");
			SceneData.FillPlaceholders(bar.gameObject);
			scene.m_MapProcressBar = bar;
			// Find runs after FillPlaceholders and gives null if the bar has no m_StarObject child
			// by then.
			Transform barStar = bar.transform.Find("m_StarObject");
			TallenorSceneID[] targets = { TallenorSceneID.Dressup, TallenorSceneID.Makeup, TallenorSceneID.Hairsalon,
				TallenorSceneID.Spa, TallenorSceneID.GYM, TallenorSceneID.Clinic, TallenorSceneID.Photo };
			for (int i = 0; i < targets.Length; i++)
			{
				TallenorSceneID target = targets[i];
				GameObject enter = Child(canvas, target.ToString());
				// The doors line up at y 250, 100 apart: i 0 (Dressup) at x -300, i 6 (Photo) at x
				// 300.
				enter.transform.localPosition = new Vector3(-300 + 100 * i, 250, 0);
				Child(enter.transform, "line").AddComponent<Image>();
				Transform icon = NamedButton(enter.transform, "icon").transform;
				Child(icon, "star");
				Child(icon, "multistar");
				Child(enter.transform, "title").AddComponent<Image>();
				Child(enter.transform, "lock");
				GameSceneEnterBtnControl control = enter.AddComponent<GameSceneEnterBtnControl>();
				control.targetSceneId = target;
				SetField(control, "m_SpriteMaping", new List<SceneEnterSpriteMaping>());
				// Every door gets the same bar star as m_FlyStarTargetTrans.
				SetField(control, "m_FlyStarTargetTrans", barStar);
			}

			GameMapDoorControl doorControl = Child(canvas, "DoorButtons").AddComponent<GameMapDoorControl>();
			// Bottom left; the control holds the open button (enterStageBtn) and the grey one
			// (enterStageGreyBtn).
			doorControl.transform.localPosition = new Vector3(-400, -300, 0);
			SetField(doorControl, "m_DoorOpenButton", NamedButton(doorControl.transform, "enterStageBtn").gameObject);
			SetField(doorControl, "m_DoorCloseButton", NamedButton(doorControl.transform, "enterStageGreyBtn").gameObject);
			SetField(doorControl, "m_Door", door);
			// closerole sits top right and starts hidden; MapVideo sits bottom right.
			GameObject closeRole = NamedButton(canvas, "closerole").gameObject;
			closeRole.SetActive(false);
			closeRole.transform.localPosition = new Vector3(400, 300, 0);
			SetField(scene, "m_RoleCloseBtn", closeRole);
			GameObject video = NamedButton(canvas, "MapVideo").gameObject;
			video.transform.localPosition = new Vector3(450, -300, 0);
			SetField(scene, "m_VideoButton", video);

			GameObject avatarBar = Child(canvas, "AvatarBar");
			// Top left, holding the profile popup button and the head image control.
			avatarBar.transform.localPosition = new Vector3(-430, 330, 0);
			NamedButton(avatarBar.transform, "profilepopup");
			scene.mHeadCtrl = avatarBar.AddComponent<CharacterInfoBarHeadImageControl>();
			SetField(scene, "m_AvatarBar", avatarBar);
			SetField(scene, "m_AvatarBarTip", Hidden(avatarBar.transform, "AvatarBarTip"));
			// m_FirstFlowHideObject holds the avatar bar and the door buttons;
			// m_SecondFlowHideObject holds the avatar bar alone.
			SetField(scene, "m_FirstFlowHideObject", new[] { avatarBar, doorControl.gameObject });
			SetField(scene, "m_SecondFlowHideObject", new[] { avatarBar });
			scene.m_HeadTip = Child(canvas, "HeadTip").AddComponent<GameMapHeadTipView>();
			foreach (GameRoleID role in new[] { GameRoleID.Ballet, GameRoleID.HipHop })
			{
				// Named from the enum, giving BalletResults and HipHopResults; each VS image also
				// carries a particle system.
				GameMapGlobalResultsControl results = Child(canvas, role + "Results").AddComponent<GameMapGlobalResultsControl>();
				SetField(results, "m_RoleID", role);
				GameObject vs = Child(results.transform, "m_VSImage");
				SetField(results, "m_VSImage", vs.AddComponent<Image>());
				vs.AddComponent<ParticleSystem>();
			}
			SetField(scene, "m_Mask", Hidden(canvas, "Mask"));
			// The story button sits under the hidden StoryMask, so it is hidden with it.
			GameObject story = Hidden(canvas, "StoryMask");
			SetField(scene, "m_StoryMaskRoot", story);
			SetField(scene, "m_StoryMaskButton", NamedButton(story.transform, "storybutton").gameObject);

			GameObject crewUI = Child(canvas, "CrewUI");
			SetField(scene, "m_CrewUI", crewUI);
			// The crew arrows sit at x ±500 and the select button below, at y -350.
			NamedButton(crewUI.transform, "crewleft").transform.localPosition = new Vector3(-500, 0, 0);
			NamedButton(crewUI.transform, "crewright").transform.localPosition = new Vector3(500, 0, 0);
			TallenorUINormalButton crewSelect = NamedButton(crewUI.transform, "crewselect");
			crewSelect.transform.localPosition = new Vector3(0, -350, 0);
			// The grey version over the select button: shown for a locked team, it takes the tap.
			GameObject crewGray = Hidden(crewSelect.transform, "CrewGrayButton");
			crewGray.AddComponent<Image>();
			crewGray.AddComponent<Button>();
			SetField(scene, "m_CrewGrayButton", crewGray);
			SetField(scene, "mCrewFingerTip", Hidden(crewUI.transform, "CrewFingerTip"));
			SetField(scene, "m_CrewMask", Child(crewUI.transform, "CrewMask"));
			// CrewLocks and RecordVideo are empty canvas children handed to the scene as parents.
			SetField(scene, "m_CrewUIParent", Child(canvas, "CrewLocks").transform);
			SetField(scene, "m_RecordVideoParent", Child(canvas, "RecordVideo").transform);
			MapVideos(map.transform, canvas);
			Activate(map);
		}

		private static TallenorUINormalButton NamedButton(Transform parent, string name)
		{
			// With ID None and UseButtonID false, the button is known by its name only.
			TallenorUINormalButton button = Button(parent, name, TallenorUIButtonID.None);
			button.UseButtonID = false;
			return button;
		}

		private static GameObject Hidden(Transform parent, string name)
		{
			// The child is deactivated before it is returned.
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
			// The bar is built inactive, given its RectTransform, parent and canvas, then
			// activated once the manager is in place.
			GameObject bar = Inactive("ProcessBar");
			bar.AddComponent<RectTransform>();
			bar.transform.SetParent(parent, false);
			Canvas canvas = bar.AddComponent<Canvas>();
			canvas.renderMode = RenderMode.WorldSpace;
			// World space with the UI camera as worldCamera, so UI raycasts on this canvas go
			// through that camera.
			canvas.worldCamera = TallenorMainController.UICamera;
			// TransformPoint(0, 0, 10) puts the bar 10 units along the UI camera's own z axis,
			// whatever its rotation.
			bar.transform.position = canvas.worldCamera.transform.TransformPoint(new Vector3(0, 0, 10));
			// At scale 0.01 one canvas unit is 0.01 world units, so a 1000-unit-wide layout spans
			// 10 world units.
			bar.transform.localScale = Vector3.one * 0.01f;
			GameProcessBarManager manager = bar.AddComponent<GameProcessBarManager>();
			Activate(bar);
			return manager;
		}
	}
}
