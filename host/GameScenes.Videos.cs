/*
 * RegisterVideos builds the save, vote and My Videos pop-ups through Popup, plus a video row
 * prefab whose play and delete buttons point back to the row's view. MapVideos gives the map a
 * replay rig from RecordManage and an inactive rank strip, and activates the strip once its fields
 * are set. RecordManage derives most field names and child names from the same strings, dropping
 * the "m_" prefix, and creates one child for each field. It fills the rig's placeholders last and
 * returns it at zero scale.
 */
using System.Linq;
using Game;
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;

namespace Host
{
	public static partial class GameScenes
	{
		/// <summary>
		/// The video pop-ups: saving the show, voting on a clip, My Videos and its rows.
		/// </summary>
		static partial void RegisterVideos()
		{
			GameDanceVideoSavePopup save = Popup<GameDanceVideoSavePopup>("DanceFinal/DanceVideoSaveUIPrefab", "DanceVideoSave");
			SceneData.FillPlaceholders(save.gameObject);

			GameDanceVideoPopup vote = Popup<GameDanceVideoPopup>("DanceFinal/Panel_VotePop", "DanceVote", "DanceVote01", "DanceVote02", "DanceVote03", "VideoRePlay");
			// Range(1, 3) yields 1, 2 and 3, giving hidden icons VoteIcon01 to VoteIcon03.
			SetField(vote, "m_Vote", Enumerable.Range(1, 3).Select(i => Hidden(vote.m_ScaleParent.transform, "VoteIcon0" + i)).ToArray());
			SetField(vote, "m_Tip", Hidden(vote.m_ScaleParent.transform, "Tip"));
			SceneData.FillPlaceholders(vote.gameObject);

			GameMyVideoPopup myVideos = Popup<GameMyVideoPopup>("RecordVideo/Panel_MyDancePop", "MyDancePop");
			SetField(myVideos, "m_VideoItemScroll", ScrollList(myVideos.m_ScaleParent.transform, "Videos"));
			SceneData.FillPlaceholders(myVideos.gameObject);

			GameObject item = Prefab("RecordVideo/VideoItemPrefab");
			GameMyVideoItemView view = item.AddComponent<GameMyVideoItemView>();
			GameObject delete = Child(item.transform, "Delete");
			// The row view and its buttons point at each other: each button gets the view, and the
			// view gets each button's object.
			SetField(delete.AddComponent<GameMyVideoDeleteButton>(), "m_CurVideoItem", view);
			SetField(view, "m_DeleteBtn", delete);
			GameObject play = Child(item.transform, "Play");
			SetField(play.AddComponent<GameMyVideoPlayButton>(), "m_CurVideoItem", view);
			SetField(view, "m_PlayBtn", play);
			SetField(view, "m_NewImage", Child(item.transform, "New"));
			SetField(view, "m_EmptyTxt", Child(item.transform, "Empty"));
			SceneData.FillPlaceholders(item);
		}

		/// <summary>
		/// What the map holds for videos and ranks: the record player (My Videos plays on it) and
		/// the top-names strip of each style (three names).
		/// </summary>
		public static void MapVideos(Transform map, Transform canvas)
		{
			RecordManage(map);
			// The strip stays inactive until Activate below, after its lists and names are set.
			GameObject strip = Inactive("MiniRank");
			strip.transform.SetParent(canvas, false);
			GameMiniRankView rank = strip.AddComponent<GameMiniRankView>();
			foreach (string style in new[] { "HipHop", "Ballet" })
			{
				GameObject list = Child(strip.transform, style);
				// For "HipHop" this sets m_HipHop and m_HipHopTop.
				SetField(rank, "m_" + style, list);
				SetField(rank, "m_" + style + "Top", Parts<Text>(list.transform, style + "Top"));
			}
			Activate(strip);
		}

		/// <summary>
		/// The replay of a saved or rival show: its stage, spots, camera and overlay (pause,
		/// return), hidden until a video plays. The dance scene and the map each hold one, with
		/// the scene's two UI particle effects that hide while it plays.
		/// </summary>
		public static GameRecordManage RecordManage(Transform parent)
		{
			GameObject record = Child(parent, "RecordVideo");
			GameRecordManage manage = record.AddComponent<GameRecordManage>();
			foreach (string name in new[] { "m_BGParent", "m_FloorParent", "m_LightParent", "m_AudioParent" })
			{
				// For example, "m_BGParent" sets its field to a new child named "BGParent".
				SetField(manage, name, Child(record.transform, name.Substring(2)).transform);
			}
			foreach (string team in new[] { "m_CurRole", "m_Battle" })
			{
				foreach (string step in new[] { "Start", "Show", "End", "Result" })
				{
					// For "m_CurRole" and "Start", this sets m_CurRoleStartTrans to children
					// CurRoleStart0 to CurRoleStart2; the eight fields make 24 children in all.
					SetField(manage, team + step + "Trans", Enumerable.Range(0, 3).Select(i => Child(record.transform, team.Substring(2) + step + i).transform).ToArray());
				}
			}
			GameObject camera = Child(record.transform, "RecordCamera");
			camera.AddComponent<Camera>();
			camera.SetActive(false);
			SetField(manage, "m_RecordCamera", camera);
			// A 400 by 300 texture with a 24-bit depth buffer.
			SetField(manage, "m_RenderTexture", new RenderTexture(400, 300, 24));

			GameObject ui = Child(record.transform, "RecordUI");
			SetField(manage, "m_UIObj", ui);
			GameObject pause = Child(ui.transform, "RecordPause");
			pause.AddComponent<Image>();
			SetField(manage, "pauseBtn", pause.AddComponent<GamePauseButtonView>());
			NamedButton(ui.transform, "VideoReturn");
			SetField(manage, "m_DanceVSControl", Child(ui.transform, "VS").AddComponent<GameDanceVSControl>());
			foreach (string name in new[] { "m_PlayerName", "m_BattlerName" })
			{
				GameObject label = Child(ui.transform, name.Substring(2));
				label.AddComponent<Text>();
				SetField(manage, name, label.AddComponent<GameFollowBone>());
			}
			foreach (string name in new[] { "m_UIParticleSystem01", "m_UIParticleSystem02" })
			{
				// These effects are children of parent, not of the rig, so the rig's zero scale
				// leaves them unaffected.
				SetField(manage, name, Child(parent, name.Substring(2)).AddComponent<ParticleSystem>().gameObject);
			}
			// The effect tag lists are set to empty arrays rather than being left unset.
			SetField(manage, "m_EffectLights", new GameDanceEffectLightTag[0]);
			SetField(manage, "m_EffectDance", new GameDanceEffectDanceTag[0]);
			SetField(manage, "m_EffectStage", new GameDanceEffectStageTag[0]);
			// Zero scale hides the rig while its objects stay active.
			record.transform.localScale = Vector3.zero;
			SceneData.FillPlaceholders(record);
			return manage;
		}
	}
}
