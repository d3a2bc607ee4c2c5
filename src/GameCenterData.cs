/*
 * Tracks achievement progress in a GameCenterRecordModel and reports unlocks and a leaderboard
 * score through TallenorGcGpgsService. The class is a lazily created singleton, and its record
 * model is fetched from TallenorRoot once, in the private constructor. Each collection method
 * ignores an item id already in its list, appends a new one, assigns the list back to its own
 * property and then checks the new count against three exact thresholds. When a threshold is hit,
 * the matching achievement is reported at progress 100 and an analytics event is logged through
 * TallenorFlurry. The gym counter and the league value follow the same reporting step with their
 * own rules.
 */
using System;
using ZenmeNia;

public class GameCenterData
{
		//Dance Magic Star
		public const string ACHIEVEMENT_FITNESSFREAK_I = "achievement_fitnessfreak_i";
		/// <summary>
		/// The three fitness tiers are unlocked by AddGymCompleteTimes at 2, 5 and 20 completions.
		/// </summary>
		public const string ACHIEVEMENT_FITNESSFREAK_II = "achievement_fitnessfreak_ii";
		public const string ACHIEVEMENT_FITNESSFREAK_III = "achievement_fitnessfreak_iii";
		
		/// <summary>
		/// Dream team tiers are unlocked by SetDreamTeamAchievements at 2, 4 and 8 distinct ids.
		/// </summary>
		public const string ACHIEVEMENT_DREAMTEAM_I = "achievement_dreamteam_i";
		public const string ACHIEVEMENT_DREAMTEAM_II = "achievement_dreamteam_ii";
		public const string ACHIEVEMENT_DREAMTEAM_III = "achievement_dreamteam_iii";
		
		/// <summary>
		/// Choreography tiers are unlocked by SetDanceMovesAchievements at 3, 8 and 16 distinct
		/// ids.
		/// </summary>
		public const string ACHIEVEMENT_CHOREOGRAPHYSTAR_I = "achievement_choreographystar_i";
		public const string ACHIEVEMENT_CHOREOGRAPHYSTAR_II = "achievement_choreographystar_ii";
		public const string ACHIEVEMENT_CHOREOGRAPHYSTAR_III = "achievement_choreographystar_iii";
		
		/// <summary>
		/// Fashion tiers are unlocked by SetFashionDesignerAchievements at 10, 50 and 150 distinct
		/// ids.
		/// </summary>
		public const string ACHIEVEMENT_FASHIONISTA_I = "achievement_fashionista_i";
		public const string ACHIEVEMENT_FASHIONISTA_II = "achievement_fashionista_ii";
		public const string ACHIEVEMENT_FASHIONISTA_III = "achievement_fashionista_iii";
		
		/// <summary>
		/// Makeover tiers are unlocked by SetMakeUpAchievements at 10, 30 and 80 distinct ids.
		/// </summary>
		public const string ACHIEVEMENT_MAKEOVERMAGICIAN_I = "achievement_makeovermagician_i";
		public const string ACHIEVEMENT_MAKEOVERMAGICIAN_II = "achievement_makeovermagician_ii";
		public const string ACHIEVEMENT_MAKEOVERMAGICIAN_III = "achievement_makeovermagician_iii";
		
		/// <summary>
		/// Set by SetLeagueAchievements: rising star for a league value of 61 to 80, shooting star
		/// for 21 to 60, and super star for 0 to 20.
		/// </summary>
		public const string ACHIEVEMENT_RISINGSTAR = "achievement_risingstar";
		public const string ACHIEVEMENT_SHOOTINGSTAR = "achievement_shootingstar";
		public const string ACHIEVEMENT_SUPERSTAR = "achievement_superstar";
		
		/// <summary>
		/// Leaderboard name passed by SendLeaderBoard.
		/// </summary>
		public const string LEADERBOARD_BEST_DANCERS = "leaderboard_best_dancers";

        /// <summary>
        /// Created on the first read of Instance; the private constructor keeps other code from
        /// making a second one.
        /// </summary>
        private static GameCenterData _instance;
        private GameCenterRecordModel recordModel;

        private GameCenterData()
        {
            // The model is read once here, so every method writes into the same instance.
            recordModel = TallenorRoot.GetInstance<GameCenterRecordModel>(null);
        }

        public static GameCenterData Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GameCenterData();
                }
                return _instance;
            }
        }

        ////AddGymCompleteTimes-------------------------------------------------------------------
        //CompleteGymTime
        public void AddGymCompleteTimes()
        {
            // The counter rises by one per call and the switch needs an exact match: 1 gives
            // nothing, 2 unlocks tier I, 3 and 4 give nothing, 5 unlocks tier II, 20 unlocks tier
            // III, and counts after 20 never report again.
            recordModel.CompleteGymTime++;
            string achievementId = string.Empty;
            switch (recordModel.CompleteGymTime)
            {
                case 2:
                    achievementId = ACHIEVEMENT_FITNESSFREAK_I;
                    TallenorFlurry.LogEvent("Achievement_1_Reached");
                    break;
                case 5:
                    achievementId = ACHIEVEMENT_FITNESSFREAK_II;
                    TallenorFlurry.LogEvent("Achievement_2_Reached");
                    break;
                case 20:
                    achievementId = ACHIEVEMENT_FITNESSFREAK_III;
                    TallenorFlurry.LogEvent("Achievement_3_Reached");
                    break;
            }
            // An empty id means no threshold was reached on this call, so nothing is sent.
            if(!string.IsNullOrEmpty(achievementId))
            {
                // Progress 100 reports the achievement as complete; reporting is by name, using
                // the constants above.
                TallenorGcGpgsService.Instance.SetAchievementProgressByName(achievementId, 100);
				UnityEngine.Debug.LogError("Achievement " + achievementId);
            }
        }

        //SetFashionDesignerAchievements--------------------------------------------------------
        //FashionDesignerAchievementsList
        public void SetFashionDesignerAchievements(string itemId)
        {
            // A repeated id returns before anything changes, so only distinct ids count toward the
            // thresholds.
            if (recordModel.FashionDesignerAchievementsList.Contains(itemId))
                return;

            recordModel.FashionDesignerAchievementsList.Add(itemId);
            // Assigning the list to itself runs the model's property setter, which the in-place
            // Add above does not; keep it after the Add.
            recordModel.FashionDesignerAchievementsList = recordModel.FashionDesignerAchievementsList;
            string achievementId = string.Empty;
            // Tiers fire only when the count equals a threshold exactly: the 10th distinct item
            // unlocks tier I, and the 11th through 49th report nothing.
            switch (recordModel.FashionDesignerAchievementsList.Count)
            {
                case 10:
                    achievementId = ACHIEVEMENT_FASHIONISTA_I;
                    TallenorFlurry.LogEvent("Achievement_10_Reached");	
                    break;
                case 50:
                    achievementId = ACHIEVEMENT_FASHIONISTA_II;
                    TallenorFlurry.LogEvent("Achievement_11_Reached");	
                    break;
                case 150:
                    achievementId = ACHIEVEMENT_FASHIONISTA_III;
                    TallenorFlurry.LogEvent("Achievement_12_Reached");	
                    break;
            }
            if (!string.IsNullOrEmpty(achievementId))
            {
                TallenorGcGpgsService.Instance.SetAchievementProgressByName(achievementId, 100);
				UnityEngine.Debug.LogError("Achievement " + achievementId);
            }
        }
        //MakeUpAchievementsList------------------------------------------------------------
        public void SetMakeUpAchievements(string itemId)
        {
            // Same flow as SetFashionDesignerAchievements, with tiers at 10, 30 and 80 distinct
            // items.
            if (recordModel.MakeUpAchievementsList.Contains(itemId))
                return;

            recordModel.MakeUpAchievementsList.Add(itemId);
            recordModel.MakeUpAchievementsList = recordModel.MakeUpAchievementsList;
            string achievementId = string.Empty;
            switch (recordModel.MakeUpAchievementsList.Count)
            {
                case 10:
                    achievementId = ACHIEVEMENT_MAKEOVERMAGICIAN_I;
                    TallenorFlurry.LogEvent("Achievement_13_Reached");	
                    break;
                case 30:
                    achievementId = ACHIEVEMENT_MAKEOVERMAGICIAN_II;
                    TallenorFlurry.LogEvent("Achievement_14_Reached");	
                    break;
                case 80:
                    achievementId = ACHIEVEMENT_MAKEOVERMAGICIAN_III;
                    TallenorFlurry.LogEvent("Achievement_15_Reached");	
                    break;
            }
            if (!string.IsNullOrEmpty(achievementId))
            {
                TallenorGcGpgsService.Instance.SetAchievementProgressByName(achievementId, 100);
				UnityEngine.Debug.LogError("Achievement " + achievementId);
            }
        }

        //SetDreamTeamAchievements--------------------------------------------------------
        //DanceWithCrewsAchievementsList
        public void SetDreamTeamAchievements(string itemID)
        {
            // Same flow, with tiers at 2, 4 and 8 distinct crew ids.
            if (recordModel.DanceWithCrewsAchievementsList.Contains(itemID))
                return;

            recordModel.DanceWithCrewsAchievementsList.Add(itemID);
            recordModel.DanceWithCrewsAchievementsList = recordModel.DanceWithCrewsAchievementsList;
            string achievementId = string.Empty;
            switch (recordModel.DanceWithCrewsAchievementsList.Count)
            {
                case 2:
                    achievementId = ACHIEVEMENT_DREAMTEAM_I;
                    TallenorFlurry.LogEvent("Achievement_4_Reached");	
                    break;
                case 4:
                    achievementId = ACHIEVEMENT_DREAMTEAM_II;
                    TallenorFlurry.LogEvent("Achievement_5_Reached");	
                    break;
                case 8:
                    achievementId = ACHIEVEMENT_DREAMTEAM_III;
                    TallenorFlurry.LogEvent("Achievement_6_Reached");	
                    break;
            }
            if (!string.IsNullOrEmpty(achievementId))
            {
                TallenorGcGpgsService.Instance.SetAchievementProgressByName(achievementId, 100);
				UnityEngine.Debug.LogError("Achievement " + achievementId);
            }
        }

        //SetDanceMovesAchievements-------------------------------------------------------------------
        //DanceMovesAchievementsList
        public void SetDanceMovesAchievements(string itemID)
        {
            // Same flow, with tiers at 3, 8 and 16 distinct dance moves.
            if (recordModel.DanceMovesAchievementsList.Contains(itemID))
                return;

            recordModel.DanceMovesAchievementsList.Add(itemID);
            recordModel.DanceMovesAchievementsList = recordModel.DanceMovesAchievementsList;
            string   achievementId = string.Empty;
            switch (recordModel.DanceMovesAchievementsList.Count)
            {
                case 3:
                    achievementId = ACHIEVEMENT_CHOREOGRAPHYSTAR_I;
                    TallenorFlurry.LogEvent("Achievement_7_Reached");	
                    break;
                case 8:
                    achievementId = ACHIEVEMENT_CHOREOGRAPHYSTAR_II;
                    TallenorFlurry.LogEvent("Achievement_8_Reached");	
                    break;
                case 16:
                    achievementId = ACHIEVEMENT_CHOREOGRAPHYSTAR_III;
                    TallenorFlurry.LogEvent("Achievement_9_Reached");	
                    break;
            }
            if (!string.IsNullOrEmpty(achievementId))
            {
                TallenorGcGpgsService.Instance.SetAchievementProgressByName(achievementId, 100);
                UnityEngine.Debug.LogError("Achievement " + achievementId);
            }
        }

        //SetLeagueAchievements-------------------------------------
        //LeagueAchievementList
        public void SetLeagueAchievements(int pLeague)
        {
            // Negative values are ignored. A value of 0 to 20 gives super star, 21 to 60 gives
            // shooting star, 61 to 80 gives rising star, and anything above 80 gives nothing.
            if (pLeague < 0)
                return;

            string achievementId = string.Empty;
            if (pLeague <= 20)
            {
                // Each tier is tracked by its own marker string, so it is reported at most once,
                // and reaching another range later still unlocks that tier separately; for
                // example, 45 and then 15 reports shooting star and then super star.
                if (!recordModel.LeagueAchievementList.Contains("LeagueAchievements_1"))
                {
                    recordModel.LeagueAchievementList.Add("LeagueAchievements_1");
                    achievementId = ACHIEVEMENT_SUPERSTAR;
                    TallenorFlurry.LogEvent("Achievement_18_Reached");	
                }
            }
            else if (pLeague <= 60)
            {
                if (!recordModel.LeagueAchievementList.Contains("LeagueAchievements_2"))
                {
                    recordModel.LeagueAchievementList.Add("LeagueAchievements_2");
                    achievementId = ACHIEVEMENT_SHOOTINGSTAR;
                    TallenorFlurry.LogEvent("Achievement_17_Reached");	
                }
            }
            else if (pLeague <= 80)
            {
                if (!recordModel.LeagueAchievementList.Contains("LeagueAchievements_3"))
                {
                    recordModel.LeagueAchievementList.Add("LeagueAchievements_3");
                    achievementId = ACHIEVEMENT_RISINGSTAR;
                    TallenorFlurry.LogEvent("Achievement_16_Reached");	
                }
            }
            if (!string.IsNullOrEmpty(achievementId))
            {
                // Here the self-assignment runs only when a marker was added, so calls that add
                // nothing leave the setter untouched.
                recordModel.LeagueAchievementList = recordModel.LeagueAchievementList;
                TallenorGcGpgsService.Instance.SetAchievementProgressByName(achievementId, 100);
				UnityEngine.Debug.LogError("Achievement " + achievementId);
            }
        }

        //SendLeaderBoard------------------------------------------------------------
        public void SendLeaderBoard(int value)
        {
            // The value is sent as is, with no comparison against earlier scores here.
            TallenorGcGpgsService.Instance.SetLeaderboardScoreByName(LEADERBOARD_BEST_DANCERS, value);
        }
    }
