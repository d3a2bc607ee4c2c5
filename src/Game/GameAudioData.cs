/*
 * Builds the table that maps each TallenorAudioID to a clip path by calling AddAudioData from the
 * base audio data class inside InitAudioDatas. Paths are grouped by folder, with short effects
 * under sound_effect/, background music under bgm/ and spoken lines under voice/, all given
 * without a file extension. Some clips are shared, so several IDs lead to the same path; for
 * example, Intro_Crowd and Dance_Buzzz both map to sound_effect/buzzz.
 */
using ZenmeNia;

namespace Game
{
	/// <summary>
	/// Game audio data.
	/// </summary>
	public class GameAudioData : TallenorAudioBaseData
	{
		/// <summary>
		/// Does no work of its own; the table is filled only when InitAudioDatas is called.
		/// </summary>
		public GameAudioData ()
		{
			
		}

		/// <summary>
		/// Each call registers one ID and path pair, and other code plays sounds by ID, as
		/// SpaSteamButton does with Spa_Steam.
		/// </summary>
		public override void InitAudioDatas()
		{
			// Seven click sounds, numbered 01 to 07 in both the ID and the file name.
			AddAudioData(TallenorAudioID.Button_Click_01, "sound_effect/button_click_01");
			AddAudioData(TallenorAudioID.Button_Click_02, "sound_effect/button_click_02");
			AddAudioData(TallenorAudioID.Button_Click_03, "sound_effect/button_click_03");
			AddAudioData(TallenorAudioID.Button_Click_04, "sound_effect/button_click_04");
			AddAudioData(TallenorAudioID.Button_Click_05, "sound_effect/button_click_05");
			AddAudioData(TallenorAudioID.Button_Click_06, "sound_effect/button_click_06");
			AddAudioData(TallenorAudioID.Button_Click_07, "sound_effect/button_click_07");
			
			// The ID name and the file name differ here, since Coins_Drop plays coins_fall, so
			// trace a sound by its ID rather than by its file.
			AddAudioData(TallenorAudioID.Coins_Drop, "sound_effect/coins_fall");
			
			// Hair salon tool sounds; HairSalon_Pao plays the shampoo clip and
			// HairSalon_PaintColor plays the comb clip.
			AddAudioData(TallenorAudioID.HairSalon_Pao, "sound_effect/hair_salon_shampoo");
			AddAudioData(TallenorAudioID.HairSalon_Wind, "sound_effect/hair_salon_blower");
			AddAudioData(TallenorAudioID.HairSalon_Scissors, "sound_effect/scissors1");
			AddAudioData(TallenorAudioID.HairSalon_Curler, "sound_effect/cruling_hair_rolled_up");
			AddAudioData(TallenorAudioID.HairSalon_OilMachine, "sound_effect/hair_machine");
			AddAudioData(TallenorAudioID.HairSalon_Effect, "sound_effect/hair_salon_changing_color");
            AddAudioData(TallenorAudioID.HairSalon_PaintColor, "sound_effect/hair_salon_comb");
			
			
			// buzzz, contest_cheering, big_cheer and small_cheer are registered again below under
			// Dance IDs, so replacing one of these files changes the sound for both groups.
			AddAudioData(TallenorAudioID.Intro_Crowd, "sound_effect/buzzz");
			AddAudioData(TallenorAudioID.Intro_Contest_Cheering, "sound_effect/contest_cheering");
			AddAudioData(TallenorAudioID.Intro_Contest_Applause, "sound_effect/big_cheer");
			AddAudioData(TallenorAudioID.Intro_Smallcheer, "sound_effect/small_cheer");
			AddAudioData(TallenorAudioID.Intro_Alright, "sound_effect/alright");
			
			AddAudioData(TallenorAudioID.Gym_Count, "sound_effect/gym_count");
			AddAudioData(TallenorAudioID.Gym_Rope, "sound_effect/gym_rope");
			AddAudioData(TallenorAudioID.Gym_Rotate, "sound_effect/gym_rotate");
            AddAudioData(TallenorAudioID.Contest_Miss, "sound_effect/contest_miss");
            AddAudioData(TallenorAudioID.Contest_Plosive, "sound_effect/contest_plosive");
			
			// Ballet music under bgm/ has one activities track, one map track and five theatre
			// dance tracks numbered 01 to 05.
			AddAudioData(TallenorAudioID.ballet_activities_music, "bgm/ballet_activities_music");
			AddAudioData(TallenorAudioID.ballet_map_music, "bgm/ballet_map_music");
			AddAudioData(TallenorAudioID.ballet_theatre_dance_music_01, "bgm/ballet_theatre_dance_music_01");
			AddAudioData(TallenorAudioID.ballet_theatre_dance_music_02, "bgm/ballet_theatre_dance_music_02");
			AddAudioData(TallenorAudioID.ballet_theatre_dance_music_03, "bgm/ballet_theatre_dance_music_03");
			AddAudioData(TallenorAudioID.ballet_theatre_dance_music_04, "bgm/ballet_theatre_dance_music_04");
			AddAudioData(TallenorAudioID.ballet_theatre_dance_music_05, "bgm/ballet_theatre_dance_music_05");
			
			// Hip hop music follows the ballet set track for track, with the same suffixes and
			// numbering.
			AddAudioData(TallenorAudioID.hiphop_activities_music, "bgm/hiphop_activities_music");
			AddAudioData(TallenorAudioID.hiphop_map_music, "bgm/hiphop_map_music");
			AddAudioData(TallenorAudioID.hiphop_theatre_dance_music_01, "bgm/hiphop_theatre_dance_music_01");
			AddAudioData(TallenorAudioID.hiphop_theatre_dance_music_02, "bgm/hiphop_theatre_dance_music_02");
			AddAudioData(TallenorAudioID.hiphop_theatre_dance_music_03, "bgm/hiphop_theatre_dance_music_03");
			AddAudioData(TallenorAudioID.hiphop_theatre_dance_music_04, "bgm/hiphop_theatre_dance_music_04");
			AddAudioData(TallenorAudioID.hiphop_theatre_dance_music_05, "bgm/hiphop_theatre_dance_music_05");
			
			AddAudioData(TallenorAudioID.dance_clash_cover_music, "bgm/dance_clash_cover_music");
			
			// Dance_Interactive_01 reuses small_cheer and Dance_Cheering reuses contest_cheering
			// from the intro group.
			AddAudioData(TallenorAudioID.Dance_Interactive_01, "sound_effect/small_cheer");
			AddAudioData(TallenorAudioID.Dance_Interactive_02, "sound_effect/7.07");
			AddAudioData(TallenorAudioID.Dance_CoinsBling, "sound_effect/coins_bling");
			AddAudioData(TallenorAudioID.Dance_Cheering, "sound_effect/contest_cheering");
			AddAudioData(TallenorAudioID.Dance_ScoreRaising, "sound_effect/score_sequence");
			AddAudioData(TallenorAudioID.Dance_FireWorks, "sound_effect/contest_fireworks");
			AddAudioData(TallenorAudioID.Dance_CardsIn, "sound_effect/contest_cards_in");
			AddAudioData(TallenorAudioID.Dance_Crowd02, "sound_effect/dance_crowd_02");
      
            // Voice file names put an @ between the speaker prefix and the line name, and the path
            // must match the stored name exactly.
            AddAudioData(TallenorAudioID.Dance_SalonMirror01, "voice/player@salon_mirror_01");
            AddAudioData(TallenorAudioID.Dance_DuNotSatisfied, "voice/player01@du_not_satisfied");
            AddAudioData(TallenorAudioID.Dance_MainSceneGroupPose1, "voice/player01@main_scene_group_pose1_left");
			AddAudioData(TallenorAudioID.Dance_MainSceneGroupPose2, "voice/player02@main_scene_group_pose2_right");
			
			AddAudioData(TallenorAudioID.Dance_Buzzz, "sound_effect/buzzz");
			AddAudioData(TallenorAudioID.Dance_BigCheer, "sound_effect/big_cheer");
			AddAudioData(TallenorAudioID.Dance_Woooo, "sound_effect/woooo");
			AddAudioData(TallenorAudioID.Dance_CheerLoop, "sound_effect/cheer_loop");
			
			// These four file names begin with an underscore and a digit from 1 to 4, and the IDs
			// follow the same order: firework, electricity, smoke, stars.
			AddAudioData(TallenorAudioID.Dance_Firework, "sound_effect/_1firework");
			AddAudioData(TallenorAudioID.Dance_Electricity, "sound_effect/_2electricity");
			AddAudioData(TallenorAudioID.Dance_Smoke, "sound_effect/_3smoke");
			AddAudioData(TallenorAudioID.Dance_Stars, "sound_effect/_4stars");

            // Spa IDs are not registered in clip-number order: Spa_Cleanser takes spa_01, the next
            // entries run from spa_04 to spa_11, and Spa_Water, added last, takes spa_02.
            AddAudioData(TallenorAudioID.Spa_Cleanser, "sound_effect/spa_01");
            AddAudioData(TallenorAudioID.Spa_PimpleSwab, "sound_effect/spa_04");
            AddAudioData(TallenorAudioID.Spa_Pimple, "sound_effect/spa_05");
            AddAudioData(TallenorAudioID.Spa_NosestripUp, "sound_effect/spa_06");
            AddAudioData(TallenorAudioID.Spa_NosestripDown, "sound_effect/spa_07");
            AddAudioData(TallenorAudioID.Spa_Steam, "sound_effect/spa_08");
            AddAudioData(TallenorAudioID.Spa_Pouch, "sound_effect/spa_09");
            AddAudioData(TallenorAudioID.Spa_Concealer, "sound_effect/spa_10");
            AddAudioData(TallenorAudioID.Spa_Perfume, "sound_effect/spa_11");
            AddAudioData(TallenorAudioID.Spa_Water, "sound_effect/spa_02");

        }
	}
}
