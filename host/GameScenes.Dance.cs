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
		/// The dance battle scene and its prefabs: stage and move lists, camera clips, stage
		/// objects, effect panels and the pause popup.
		/// </summary>
		static partial void RegisterDance()
		{
			SceneManager.Register((int)TallenorSceneID.Dance, TallenorSceneID.Dance.ToString(), BuildDance);
			// The dance controllers hold a clip (1 s) for every clip and move of the game's catalogue; the
			// moves loaded by path are clips under that path.
			GameAnimatorData catalogue = new GameAnimatorData();
			// Only Load-type models are registered, under animPath + "/" + clipName. The
			// controllers below take every model's clip name, whatever its type.
			foreach (GameAnimationDataModel model in typeof(GameAnimatorData).GetFields().Where(field => field.FieldType == typeof(GameAnimationDataModel))
				.Select(field => (GameAnimationDataModel)field.GetValue(catalogue)).Where(model => model.animType == AnimationDataType.Load))
			{
				Resources.Register(model.animPath + "/" + model.clipName, new AnimationClip { name = model.clipName });
			}
			foreach (string controller in new[] { "Ballet_DanceAnimator", "Ballet_Dance01Animator", "Ballet_Dance02Animator",
				"Hiphop_Dance01Animator", "Hiphop_Dance02Animator", "Hiphop_DanceBoyAnimator", "DJ_DanceAnimator" })
			{
				RuntimeAnimatorController animator = AnimatorController(controller);
				// Except skips clip names the controller already has and also yields each name
				// once. A name shared by several catalogue fields is added only once.
				foreach (string clip in typeof(GameAnimatorData).GetFields().Where(field => field.FieldType == typeof(GameAnimationDataModel))
					.Select(field => ((GameAnimationDataModel)field.GetValue(catalogue)).clipName).Except(animator.animationClips.Select(clip => clip.name)))
				{
					animator.AddClip(new AnimationClip { name = clip });
				}
				Resources.Register(controller, animator);
			}

			// Camera clips: a mover and a look-at point, 2 s long.
			string[] clips = new[] { "contest_enter", "contest_enter01", "contest_enter02", "contest_end", "dance_scene01", "dance_scene02",
				"dance_entrance_ready", "dance_entrance_right", "dance_entrance_Left", "ballet_combination_01", "hiphop_combination_01" }
				.Concat(Enumerable.Range(1, 20).SelectMany(i => new[] { "ballet_dance_" + i.ToString("D3"), "hiphop_dance_" + i.ToString("D3") }))
				.ToArray();
			// This is 51 clips: the 11 named ones plus 20 ballet and 20 hiphop numbered with D3.
			// For example, i = 7 gives "ballet_dance_007" and "hiphop_dance_007".
			foreach (string clip in clips)
			{
				GameObject camera = new GameObject("camera@" + clip);
				GameCameraAniControl control = camera.AddComponent<GameCameraAniControl>();
				control.m_MoveTrans = Child(camera.transform, "Move").transform;
				control.m_LookTrans = Child(camera.transform, "Look").transform;
				control.m_LookTrans.localPosition = new Vector3(0f, 1f, -5f);
				camera.AddComponent<Animation>().clip = new AnimationClip { name = clip, length = 2f };
				Resources.Register("Camera/camera@" + clip, camera);
			}

			foreach (string item in new[] { "dance_background_0", "dance_floor_0", "dance_decoration_0", "light_0" })
			{
				// Names end in 01 to 05 because "_0" is already in the item. BuildDance
				// instantiates the "_01" variants (see defaults), so those four must stay
				// registered.
				for (int i = 1; i <= 5; i++)
				{
					GameObject stage = new GameObject(item + i);
					stage.AddComponent<GameDanceStageItemTag>();
					Resources.Register(item + i, stage);
				}
			}

			GameObject category = Prefab("DanceStage/DanceStage_CategoryPrefabs");
			SetField(category.AddComponent<GameDanceStageCategoryButton>(), "m_DragTrans", category.transform);
			Placeholders(category);

			GameObject stageItem = Prefab("DanceStage/DanceStage_ItemPrefabs");
			SetField(stageItem.AddComponent<GameDanceStageItemButton>(), "m_DragTrans", stageItem.transform);
			Child(stageItem.transform, "State").AddComponent<GameButtonStateControl>();
			Placeholders(stageItem);

			GameObject move = Prefab("SelectDance/Skill_ItemParent");
			GameObject drag = Child(move.transform, "DragIcon");
			SetField(move.AddComponent<GameDanceSkillListItemButton>(), "m_DragTrans", drag.transform);
			SetField(move.GetComponent<GameDanceSkillListItemButton>(), "m_DragIcon", drag.AddComponent<Image>());
			Child(move.transform, "State").AddComponent<GameButtonStateControl>();
			Placeholders(move);

			GameObject foot = new GameObject("DanceRoleFootEffect");
			foot.AddComponent<GameFollowBone>();
			Resources.Register("DanceRoleFootEffect", foot);

			EffectPanel<GameDanceEffectDanceItemButton>("Dance/Image_DesignEffectDance", DanceEffectCategory.DanceEffect_Dance, 4);
			EffectPanel<GameDanceEffectInteractiveItemButton>("Dance/Image_DesignEffectInteractive", DanceEffectCategory.DanceEffect_Interactive, 2);
			EffectPanel<GameDanceEffectLightItemButton>("Dance/Image_DesignEffectLight", DanceEffectCategory.DanceEffect_Light, 4);
			foreach (string path in new[] { "Dance/Image_DesignEffectStage", "Dance/Image_DesignEffectBattleStage" })
			{
				GameObject panel = Prefab(path);
				// Both stage panels get eight buttons, "Stage0" to "Stage7". Unlike EffectPanel,
				// no category is set on them.
				for (int i = 0; i < 8; i++)
				{
					GameObject button = Child(panel.transform, "Stage" + i);
					GameDanceEffectStageItemButton item = button.AddComponent<GameDanceEffectStageItemButton>();
					item.m_Index = i;
					SetField(item, "m_DragTrans", button.transform);
				}
				// The fill comes after the fields are set above, so only what is still unset gets
				// a blank part.
				SceneData.FillPlaceholders(panel);
			}

			GameObject pause = Prefab("Dance/DancePausePanelPrefab");
			GameDancePausePopup pausePopup = pause.AddComponent<GameDancePausePopup>();
			pausePopup.m_PopupKey = "DancePausePop";
			pausePopup.m_ScaleParent = Child(pause.transform, "Panel");
			Button(pausePopup.m_ScaleParent.transform, "DancePauseResume", TallenorUIButtonID.Popup_Close);
			Button(pausePopup.m_ScaleParent.transform, "DancePauseBackMap", TallenorUIButtonID.None).UseButtonID = false;
			SceneData.FillPlaceholders(pause);
		}

		/// <summary>
		/// Blank parts for a prefab's unset fields; its first-visit tip starts hidden.
		/// </summary>
		private static void Placeholders(GameObject prefab)
		{
			SceneData.FillPlaceholders(prefab);
			// This lookup runs after the fill. If the prefab has no direct child named m_Tip by
			// then, Find returns null and .gameObject throws.
			prefab.transform.Find("m_Tip").gameObject.SetActive(false);
		}

		private static void EffectPanel<T>(string path, DanceEffectCategory category, int count) where T : GameDanceEffectItemButton
		{
			GameObject panel = Prefab(path);
			for (int i = 0; i < count; i++)
			{
				// Substring(12) drops the "DanceEffect_" prefix, which is 12 characters, so
				// DanceEffect_Dance gives children "Dance0" to "Dance3". A category name shorter
				// than 12 characters would throw ArgumentOutOfRangeException here.
				GameObject button = Child(panel.transform, category.ToString().Substring(12) + i);
				T item = button.AddComponent<T>();
				item.m_Index = i;
				item.m_CurEffectCategory = category;
				SetField(item, "m_DragTrans", button.transform);
			}
			SceneData.FillPlaceholders(panel);
		}

		/// <summary>
		/// Teams stand on the stage before a camera at +z; the stage objects of each slot under
		/// Stage; the stage panel, the move panel, the slot row and the show overlay on the canvas.
		/// </summary>
		private static void BuildDance()
		{
			GameObject dance = Inactive("Dance");
			dance.AddComponent<GameDanceSceneModule>();
			GameDanceSceneManage scene = dance.AddComponent<GameDanceSceneManage>();
			scene.m_SceneID = TallenorSceneID.Dance;
			scene.m_NextSceneID = TallenorSceneID.Map;

			GameObject camera = Child(dance.transform, "Camera");
			// Yaw 180 turns the camera back toward -z, onto the stage, tilted down by 6.93
			// degrees.
			camera.transform.localPosition = new Vector3(0f, 1.09f, 3.77f);
			camera.transform.localEulerAngles = new Vector3(6.93f, 180f, 0f);
			camera.AddComponent<Camera>().tag = "MainCamera";

			MusicControl(dance.transform);
			Transform stage = Child(dance.transform, "Stage").transform;
			Transform[] stageParents = new[] { "BG", "Floor", "Audio", "Lights" }.Select(name => Child(stage, name).transform).ToArray();
			// Defaults pair by index with stageParents: background under BG, floor under Floor,
			// decoration under Audio, light under Lights. Both arrays must keep the same order.
			string[] defaults = { "dance_background_01", "dance_floor_01", "dance_decoration_01", "light_01" };
			for (int i = 0; i < defaults.Length; i++)
			{
				TallenorLoad.Instantiate(defaults[i], stageParents[i]);
			}

			Transform spots = Child(dance.transform, "Spots").transform;
			foreach (string team in new[] { "m_CurRole", "m_Battle" })
			{
				foreach (string step in new[] { "Start", "Show", "End", "Result" })
				{
					float side = team == "m_CurRole" ? -1f : 1f;
					// The field name is built as e.g. "m_CurRoleShowTrans". Substring(2) strips
					// "m_", giving children such as "CurRoleShow0".
					SetField(scene, team + step + "Trans", Enumerable.Range(0, 3).Select(i =>
					{
						Transform spot = Child(spots, team.Substring(2) + step + i).transform;
						// Player spots go left (side -1) and battler spots right (+1), each 0.8
						// further out and 0.9 further back than the last. For example, the
						// battler's spot 2 is at (3.1, 0, -1.8).
						spot.localPosition = new Vector3(side * (1.5f + i * 0.8f), 0f, -i * 0.9f);
						return spot;
					}).ToArray());
				}
			}

			Transform canvas = Canvas(dance);

			GameObject stageUI = Child(canvas, "StageUI");
			GameDanceStageUIControl stageControl = stageUI.AddComponent<GameDanceStageUIControl>();
			SetField(stageControl, "m_CategoryScroll", ScrollList(stageUI.transform, "StageCategories"));
			SetField(stageControl, "m_ItemScroll", ScrollList(stageUI.transform, "StageItems"));
			GameDanceNextButton stageDone = Child(stageUI.transform, "StageDone").AddComponent<GameDanceNextButton>();
			stageDone.gameObject.SetActive(false);
			SetField(stageControl, "m_NextButton", stageDone);
			SetField(stageControl, "m_StageParents", stageParents);
			stageUI.SetActive(false);
			SetField(scene, "DanceStageUIControl", stageControl);

			GameObject selectUI = Child(canvas, "SelectDanceUI");
			GameDanceSelectDanceUIControl selectControl = selectUI.AddComponent<GameDanceSelectDanceUIControl>();
			SetField(selectControl, "m_SkillScroll", ScrollList(selectUI.transform, "Moves"));
			Button(selectUI.transform, "BackStage", TallenorUIButtonID.None).UseButtonID = false;
			GameObject skillDone = Child(selectUI.transform, "SkillDone");
			skillDone.AddComponent<TallenorUINormalButton>();
			skillDone.SetActive(false);
			SetField(selectControl, "m_PlayDanceButton", skillDone);
			GameObject showSkill = Child(selectUI.transform, "ShowCurSkill");
			showSkill.AddComponent<GameDanceShowSkillButton>().ChangeButtonStatus(true);
			showSkill.SetActive(false);
			SetField(selectControl, "m_ShowSkillButton", showSkill);
			selectUI.SetActive(false);
			SetField(scene, "DanceSkillUIControl", selectControl);

			// The slot row: the moves picked for the show, four a round; the second round's
			// slots stay locked until Dancetime is bought.
			GameObject slots = Child(canvas, "Slots");
			slots.transform.localPosition = new Vector3(0f, 300f, 0f);
			SetField(selectControl, "m_SelectSkillItems", Enumerable.Range(0, 8).Select(i =>
			{
				GameObject slotObject = Child(slots.transform, "Slot" + i);
				// Slot i sits at x = -420 + 120i, so slots span -420 to 420. That gives 100 px
				// slots with 20 px gaps, centred on the row.
				slotObject.transform.localPosition = new Vector3(-420f + i * 120f, 0f, 0f);
				slotObject.AddComponent<Image>();
				slotObject.GetComponent<RectTransform>().sizeDelta = new Vector2(100f, 100f);
				GameDanceSelectSkillItemButton slot = slotObject.AddComponent<GameDanceSelectSkillItemButton>();
				GameObject icon = Child(slotObject.transform, "Icon");
				SetField(slot, "m_Icon", icon.AddComponent<Image>());
				SetField(slot, "m_DragTrans", icon.transform);
				SetField(slot, "m_DragParent", canvas);
				SetField(slot, "m_IsLock", i >= 4);
				SetField(slot, "m_SelectDanceUIControl", selectControl);
				GameObject delete = Child(slotObject.transform, "Delete");
				SetField(delete.AddComponent<GameDanceDeleteSkillButton>(), "m_SkillItemButton", slot);
				SetField(slot, "m_DeleteBtn", delete);
				return slot;
			}).ToArray());

			GameObject danceUI = Child(canvas, "DanceUI");
			GameDanceUIControl danceControl = danceUI.AddComponent<GameDanceUIControl>();
			SetField(danceControl, "m_SelectSkillTrans", slots);
			TallenorUINormalButton pauseButton = Button(danceUI.transform, "DancePause", TallenorUIButtonID.None);
			pauseButton.UseButtonID = false;
			SetField(danceControl, "m_PauseObj", pauseButton.gameObject);
			// The effect strip hangs off the screen's right edge: slid out (x 142) it is off the screen.
			GameObject rightEdge = Child(danceUI.transform, "RightEdge");
			// Screen.width is read once, when the scene is built. A later change of screen width
			// does not move the edge.
			rightEdge.transform.localPosition = new Vector3(Screen.width * 0.5f, 0f, 0f);
			GameObject effectCategories = Child(rightEdge.transform, "EffectCategories");
			effectCategories.transform.localPosition = new Vector3(142f, 0f, 0f);
			foreach (DanceEffectCategory category in new[] { DanceEffectCategory.DanceEffect_Dance, DanceEffectCategory.DanceEffect_Interactive,
				DanceEffectCategory.DanceEffect_Light, DanceEffectCategory.DanceEffect_Stage })
			{
				// Category buttons are named by the full enum name (e.g. "DanceEffect_Light"),
				// unlike the panel buttons, which drop the prefix.
				GameObject button = Child(effectCategories.transform, category.ToString());
				GameDanceEffectCategoryButton categoryButton = button.AddComponent<GameDanceEffectCategoryButton>();
				categoryButton.m_CurEffectCategory = category;
				SetField(categoryButton, "m_DragTrans", button.transform);
			}
			SetField(danceControl, "m_EffectCategoryObj", effectCategories);
			SetField(danceControl, "m_EffectItemParent", Child(danceUI.transform, "EffectItems").transform);
			SetField(scene, "m_DanceUIControl", danceControl);

			// Effects on the stage: four light and four dance effects for each of three dancers,
			// eight stage effects (the last, one for each dancer, follows them).
			Transform effects = Child(dance.transform, "Effects").transform;
			GameDanceEffectLightTag[] lights = Effects<GameDanceEffectLightTag>(effects, "Light", 4, (tag, index, role) => { tag.m_Index = index; tag.m_RoleIndex = role; });
			GameDanceEffectDanceTag[] dances = Effects<GameDanceEffectDanceTag>(effects, "Dance", 4, (tag, index, role) => { tag.m_Index = index; tag.m_RoleIndex = role; });
			// This builds 24 stage tags (8 indices × 3 dancers). The filter keeps all eight of
			// dancer 0 plus index 7 of dancers 1 and 2, so 10 are wired. The other 14 stay in the
			// scene unreferenced.
			GameDanceEffectStageTag[] stages = Effects<GameDanceEffectStageTag>(effects, "Stage", 8, (tag, index, role) => { tag.m_Index = index; tag.m_RoleIndex = role; })
				.Where(tag => tag.m_RoleIndex == 0 || tag.m_Index == 7).ToArray();
			// The scene and the dance UI are handed the same three arrays.
			foreach (object control in new object[] { scene, danceControl })
			{
				SetField(control, "m_EffectLights", lights);
				SetField(control, "m_EffectDance", dances);
				SetField(control, "m_EffectStage", stages);
			}

			GameObject vs = Child(canvas, "VS");
			SetField(scene, "m_DanceVSControl", vs.AddComponent<GameDanceVSControl>());
			vs.SetActive(false);
			SetField(scene, "m_TurnText", Child(Child(canvas, "Turn").transform, "TurnText").AddComponent<Text>());
			SetField(scene, "m_TurnObj", canvas.Find("Turn").gameObject);
			// Turn is hidden only after both its fields are taken. Find needs Turn to be a direct
			// child of the canvas.
			canvas.Find("Turn").gameObject.SetActive(false);
			SetField(scene, "m_WinnerImage", Child(dance.transform, "WinnerImage").AddComponent<GameFollowBone>());
			foreach (string name in new[] { "m_PlayerName", "m_BattlerName" })
			{
				// Substring(2) strips "m_", so the labels are "PlayerName" and "BattlerName".
				GameObject label = Child(canvas, name.Substring(2));
				label.AddComponent<Text>();
				SetField(scene, name, label.AddComponent<GameFollowBone>());
			}
			GameObject talk = Child(canvas, "Talk");
			GameTalkControl talkControl = talk.AddComponent<GameTalkControl>();
			SetField(talkControl, "m_BtnOkObj", NamedButton(talk.transform, "Talk_ok").gameObject);
			SetField(scene, "m_TalkControl", talkControl);
			SetField(scene, "m_RankView", RankView(canvas));
			SetField(scene, "m_RecordManage", RecordManage(dance.transform));
			// Activated only after every field above is set.
			Activate(dance);
		}

		/// <summary>
		/// The contest result: both sides' three score bars, fan columns and the style share.
		/// </summary>
		private static GameContestRankView RankView(Transform canvas)
		{
			GameObject rank = Child(canvas, "ContestRank");
			GameContestRankView view = rank.AddComponent<GameContestRankView>();
			foreach (string side in new[] { "m_Player", "m_Battler" })
			{
				// Each side gets three parts of each kind, named without "m_", e.g. "PlayerIcon0"
				// to "PlayerIcon2".
				SetField(view, side + "FlyIcons", Enumerable.Range(0, 3).Select(i => Child(rank.transform, side.Substring(2) + "Icon" + i)).ToArray());
				SetField(view, side + "Tralling", Parts<ParticleSystem>(rank.transform, side.Substring(2) + "Tralling"));
				SetField(view, side + "Boom", Parts<ParticleSystem>(rank.transform, side.Substring(2) + "Boom"));
				SetField(view, side + "Process", Parts<Image>(rank.transform, side.Substring(2) + "Process"));
				SetField(view, side + "Texts", Parts<Text>(rank.transform, side.Substring(2) + "Text"));
				SetField(view, side + "RankMask", Child(rank.transform, side.Substring(2) + "RankMask"));
			}
			GameObject fans = Child(rank.transform, "GlobalResult");
			GameDanceResultFansControl fansControl = fans.AddComponent<GameDanceResultFansControl>();
			SetField(fansControl, "m_BalletResultControl", Child(fans.transform, "Ballet").AddComponent<GameDanceGlobalResultsControl>());
			SetField(fansControl, "m_HiphopResultControl", Child(fans.transform, "Hiphop").AddComponent<GameDanceGlobalResultsControl>());
			SetField(view, "m_GlobalResult", fansControl);
			// The result view starts hidden.
			rank.SetActive(false);
			return view;
		}

		private static T[] Parts<T>(Transform parent, string name) where T : Component
		{
			return Enumerable.Range(0, 3).Select(i => Child(parent, name + i).AddComponent<T>()).ToArray();
		}

		/// <summary>
		/// Effects of so many kinds for each of three dancers, each with its particles.
		/// </summary>
		private static T[] Effects<T>(Transform parent, string name, int count, System.Action<T, int, int> set) where T : Component
		{
			return Enumerable.Range(0, count * 3).Select(i =>
			{
				// Integer division and remainder split the flat index, and the callback gets them
				// as (index, dancer). For example, i = 7 with name "Light" gives child "Light2_1",
				// m_Index 2, m_RoleIndex 1.
				GameObject effect = Child(parent, name + i / 3 + "_" + i % 3);
				effect.AddComponent<ParticleSystem>();
				T tag = effect.AddComponent<T>();
				SetField(tag, "targetFollowName", "Bip001");
				set(tag, i / 3, i % 3);
				return tag;
			}).ToArray();
		}
	}
}
