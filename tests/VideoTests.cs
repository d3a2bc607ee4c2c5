/*
 * Plays a first ballet show through DanceAShow and checks what follows: the saved video record,
 * voting on the rival clip, the lost contest and its fans, the my-videos panel, replaying a saved
 * video and the map's rank strip. MapWithAVideo instead copies one rival clip into the player's
 * list without dancing. Saved videos are parsed with JsonMapper for the checks.
 */
using System.Collections.Generic;
using System.IO;
using Game;
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using ZenmeNia;

namespace Tests
{
	/// <summary>
	/// After the show: saving it as a video, voting on a rival's clip, the result and fans.
	/// </summary>
	public class VideoTests
	{
		/// <summary>
		/// Dances a first show with four moves to its end, when the save popup has closed and
		/// the DJ asks for a vote.
		/// </summary>
		private static void DanceAShow(TestGame game)
		{
			// A count of 0 makes this the first show. Move names 001, 004, 005 and 004 are saved
			// as indexes 0, 3, 4 and 3, each one less than its name.
			game.Get<GameRecordStateModel>().EnterDanceTime = 0;
			game.Enter(TallenorSceneID.Dance, 3);
			foreach (string move in new[] { "001", "004", "005", "004" })
			{
				game.Tap("Dance Moves Ballerina_DanceSkill_" + move);
				game.Wait(0.5f);
			}
			game.Tap("SkillDone");
			// A 100-second wait lets the show, the save popup and the talk run to their end.
			game.Wait(100);
		}

		[Fact]
		public void TheFinishedShowIsSavedWithItsStageMovesAndThumbnail()
		{
			using (TestGame game = new TestGame())
			{
				DanceAShow(game);
				Assert.Contains("Popup: DanceFinal/DanceVideoSaveUIPrefab", game.Log);
				Assert.Null(game.Find("DanceVideoSaveUIPrefab"));
				// The talk line shows the vote text key as its text.
				Assert.Equal("txt_vote_video_content", game.Find("Dance/Canvas/Talk/m_Talk_01").GetComponent<Text>().text);

				// Single also checks that exactly one video was saved.
				GameVideoData video = JsonMapper.ToObject<GameVideoData>(Assert.Single(game.Get<GameVideoRecordModel>().PlayerBalletVideoList));
				// The saved stage is 0, 0, 0, 0, 1. The rival is HipHop with four moves, and the
				// thumbnail file exists under its persistent path.
				Assert.Equal(new[] { 0, 0, 0, 0, 1 }, video.m_CurSceneData.m_CurDanceStageData);
				Assert.Equal(new[] { 0, 3, 4, 3 }, video.m_CurSceneData.m_CurPlayerSkillData.ConvertAll(skill => skill.m_Index));
				Assert.Equal(4, video.m_CurSceneData.m_CurBattleSkillData.Count);
				Assert.Equal(GameRoleID.HipHop, video.m_CurCharacterData.m_CurBattleID);
				Assert.True(video.m_NewVideo);
				Assert.True(File.Exists(CCShot.GetTexturePersistentDataPath(video.m_VideoImagePath)));
			}
		}

		[Fact]
		public void AVoteWaitsForTheClipToEndThenTheClipIsCleanedUp()
		{
			using (TestGame game = new TestGame())
			{
				DanceAShow(game);
				// Ok on the talk starts the rival clip. Voting for 02 shows only its own icon, and
				// the vote pop-up appears a second later.
				game.Tap("Talk_ok");
				game.Wait(2);
				GameRecordManage record = Object.FindObjectOfType<GameRecordManage>();
				Assert.True(record.m_IsVideoing);
				game.Tap("DanceVote02");
				Assert.NotNull(game.Find("VoteIcon02"));
				Assert.Null(game.Find("VoteIcon03"));
				game.Wait(1);
				Assert.NotNull(game.Find("Panel_VotePop"));

				// The pop-up waits for the clip to end. Sixteen seconds on it is gone, recording
				// has stopped and no role entity is left, inactive ones included.
				game.Wait(16);
				Assert.Null(game.Find("Panel_VotePop"));
				Assert.False(record.m_IsVideoing);
				Assert.Empty(record.GetComponentsInChildren<TallenorRoleEntity>(true));
			}
		}

		[Fact]
		public void TheFirstContestIsLostAndPaysItsFansThenOffersTheFullVersion()
		{
			using (TestGame game = new TestGame())
			{
				DanceAShow(game);
				game.Tap("Talk_ok");
				game.Wait(2);
				game.Tap("DanceVote01");
				// Sixty seconds covers the result. The first contest is lost at 1150 fans against
				// 1418, the fans are stored in both records, the dance count becomes 1, and the
				// offer pop-up follows.
				game.Wait(60);

				GameRecordStateModel record = game.Get<GameRecordStateModel>();
				Assert.Equal(1, record.EnterDanceTime);
				Assert.Equal(1150, record.roleFans);
				Assert.False(game.Get<GameDanceData>().IsWin);
				Assert.Equal(1150, game.Get<GameGlobalData>().curRoleInfos.fans);
				Transform rank = game.Find("Dance/Canvas").transform.Find("ContestRank");
				Assert.Equal("1150", rank.Find("m_PlayerScore").GetComponent<Text>().text);
				Assert.Equal("1418", rank.Find("m_BattlerScore").GetComponent<Text>().text);
				Assert.Contains("Popup: Panel_SpecialOffer", game.Log);
			}
		}

		/// <summary>
		/// The map after the tutorial, and one saved video of mine (a copy of the first seeded rival clip).
		/// </summary>
		private static GameVideoRecordModel MapWithAVideo(TestGame game)
		{
			// Flow step 5 is set before entering the map. The copied rival clip is added
			// afterwards, followed by a short wait.
			game.Get<GameRecordStateModel>().FlowStep = 5;
			game.Enter(TallenorSceneID.Map);
			GameVideoRecordModel videos = game.Get<GameVideoRecordModel>();
			videos.AddPlayerBalletVideoData(videos.BalletRankVideoList[0]);
			game.Wait(0.1f);
			return videos;
		}

		[Fact]
		public void MyVideosListsMyStylesVideosThenTwoEmptySlotsAndDeletes()
		{
			using (TestGame game = new TestGame())
			{
				GameVideoRecordModel videos = MapWithAVideo(game);
				game.Tap("MapVideo");
				game.Wait(1);
				GameMyVideoItemView[] items = game.Find("Panel_MyDancePop").GetComponentsInChildren<GameMyVideoItemView>();
				// The one video comes first, marked new, followed by two empty slots without a
				// play button. After it is deleted the list is empty and only the two empty slots
				// remain.
				Assert.Equal(new[] { "Dance NO.1", "Empty", "Empty" }, System.Array.ConvertAll(items, item => item.transform.Find("m_TitleText").GetComponent<Text>().text));
				Assert.True(items[0].transform.Find("New").gameObject.activeSelf);
				Assert.False(items[1].transform.Find("Play").gameObject.activeSelf);

				PointerInput.Tap(items[0].transform.Find("Delete").gameObject);
				game.Wait(1);
				Assert.Empty(videos.PlayerBalletVideoList);
				Assert.Equal(2, game.Find("Panel_MyDancePop").GetComponentsInChildren<GameMyVideoItemView>().Length);
			}
		}

		[Fact]
		public void ASavedVideoReplaysItsStageAndTrackPausesAndReturnsToTheMapMusic()
		{
			using (TestGame game = new TestGame())
			{
				DanceAShow(game);
				game.Get<GameRecordStateModel>().FlowStep = 5;
				game.Enter(TallenorSceneID.Map);
				GameVideoRecordModel videos = game.Get<GameVideoRecordModel>();
				// Parsed before playing, because playing clears the new flag checked below.
				GameVideoData saved = JsonMapper.ToObject<GameVideoData>(videos.PlayerBalletVideoList[0]);
				game.Tap("MapVideo");
				game.Wait(1);
				PointerInput.Tap(game.Find("Panel_MyDancePop").GetComponentInChildren<GameMyVideoItemView>().transform.Find("Play").gameObject);
				game.Wait(1);
				Assert.False(JsonMapper.ToObject<GameVideoData>(videos.PlayerBalletVideoList[0]).m_NewVideo);
				GameRecordManage record = Object.FindObjectOfType<GameRecordManage>();
				Assert.True(record.m_IsVideoing);
				int[] stage = saved.m_CurSceneData.m_CurDanceStageData;
				// Stage values name the objects one-based, so stage[0] = 0 gives
				// dance_background_01. The track uses stage[4] as it is, so 1 gives
				// ballet_theatre_dance_music_01.
				Assert.NotNull(record.transform.Find("BGParent/dance_background_0" + (stage[0] + 1)));
				Assert.NotNull(record.transform.Find("FloorParent/dance_floor_0" + (stage[1] + 1)));

				// Pausing sets timeScale to 0, and a second tap sets it back to 1.
				game.Tap("RecordPause");
				Assert.Equal(0, Time.timeScale);
				game.Tap("RecordPause");
				Assert.Equal(1, Time.timeScale);
				game.Wait(15);
				Assert.Contains("Audio: background music bgm/ballet_theatre_dance_music_0" + stage[4], game.Log);

				// Cleared so the map music line must come from the return.
				game.Log.Clear();
				game.Tap("VideoReturn");
				game.Wait(1);
				Assert.False(record.m_IsVideoing);
				Assert.Null(record.transform.Find("BGParent/dance_background_0" + (stage[0] + 1)));
				Assert.Contains("Audio: background music bgm/ballet_map_music", game.Log);

				// Played to its own end, the replay gives the map its music back too.
				game.Tap("MapVideo");
				game.Wait(1);
				PointerInput.Tap(game.Find("Panel_MyDancePop").GetComponentInChildren<GameMyVideoItemView>().transform.Find("Play").gameObject);
				game.Wait(1);
				game.Log.Clear();
				// Forty seconds lets the replay end by itself.
				game.Wait(40);
				Assert.False(record.m_IsVideoing);
				Assert.Contains("Audio: background music bgm/ballet_map_music", game.Log);

				// Paused, the back button ends the replay and the game runs on.
				game.Tap("MapVideo");
				game.Wait(1);
				PointerInput.Tap(game.Find("Panel_MyDancePop").GetComponentInChildren<GameMyVideoItemView>().transform.Find("Play").gameObject);
				game.Wait(1);
				game.Tap("RecordPause");
				// Back while paused is handled and restores timeScale to 1.
				Assert.True(game.Back());
				Assert.False(record.m_IsVideoing);
				Assert.Equal(1, Time.timeScale);
			}
		}

		[Fact]
		public void TheRankStripShowsTheTopNamesOfMyStyleAndSwitchesWithIt()
		{
			using (TestGame game = new TestGame())
			{
				MapWithAVideo(game);
				GameGlobalData globalData = game.Get<GameGlobalData>();
				// The sort runs on a copy, leaving the role's own list as it is. The first name
				// after sorting must head the strip.
				List<GameRankItemData> ballet = new List<GameRankItemData>(globalData.roleInfos(GameRoleID.Ballet).rankData);
				ballet.Sort();
				Assert.Equal(ballet[0].name, game.Find("BalletTop0").GetComponent<Text>().text);
				// Scale one marks the strip that is shown and scale zero the hidden one. After the
				// role-change signal the hip-hop strip shows.
				Assert.Equal(Vector3.one, game.Find("MiniRank").transform.Find("Ballet").transform.localScale);
				Assert.Equal(Vector3.zero, game.Find("MiniRank").transform.Find("HipHop").transform.localScale);

				globalData.curRole = GameRoleID.HipHop;
				game.Get<GameCurrentRoleChangeSignal>().Dispatch();
				Assert.Equal(Vector3.one, game.Find("MiniRank").transform.Find("HipHop").transform.localScale);
			}
		}
	}
}
