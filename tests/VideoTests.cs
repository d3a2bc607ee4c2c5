using System.IO;
using Game;
using LitJson;
using UnityEngine;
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
			game.Get<GameRecordStateModel>().EnterDanceTime = 0;
			game.Enter(TallenorSceneID.Dance, 3);
			foreach (string move in new[] { "001", "004", "005", "004" })
			{
				game.Tap("Dance Moves Ballerina_DanceSkill_" + move);
				game.Wait(0.5f);
			}
			game.Tap("SkillDone");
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
				Assert.Equal("txt_vote_video_content", game.Find("Dance/Canvas/Talk/m_Talk_01").GetComponent<Text>().text);

				GameVideoData video = JsonMapper.ToObject<GameVideoData>(Assert.Single(game.Get<GameVideoRecordModel>().PlayerBalletVideoList));
				Assert.Equal(new[] { 0, 0, 0, 0, 1 }, video.m_CurSceneData.m_CurDanceStageData);
				Assert.Equal(new[] { 0, 3, 4, 3 }, video.m_CurSceneData.m_CurPlayerSkillData.ConvertAll(skill => skill.m_Index));
				Assert.Equal(4, video.m_CurSceneData.m_CurBattleSkillData.Count);
				Assert.Equal(GameRoleID.HipHop, video.m_CurCharacterData.m_CurBattleID);
				Assert.True(video.m_NewVideo);
				Assert.True(File.Exists(CCShot.GetTexturePersistentDataPath(video.m_VideoImagePath)));
			}
		}
	}
}
