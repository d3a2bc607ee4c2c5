/*
 * Holds one role's saved profile: face choices, skill levels, fans, per-scene star records, finish
 * counts and a generated leaderboard. The role constructor fills the leaderboard from two parallel
 * static tables and sets role-specific defaults, while the parameterless one leaves the lists
 * unset. Fan rank comes from placing the role's fans among the table values. Adding a star updates
 * both the star list and the new-star list, then bumps the scene's finish count.
 */
using System.Collections.Generic;
using System;
using ZenmeNia;
using UnityEngine;

namespace Game
{
    public class GameRoleDB
    {
        public string name = "Me";
        public int level = 99;
        public GameRoleID roleID;
        public int teamIndex = -1;
        public int fans;
        /// <summary>
        /// Face defaults are indices into the six size options, starting at face 2 and mouth 3.
        /// </summary>
        public int facesize = 2;
        public int mouthsize = 3;
        public int eyeball;
        public float stylelevel = 1.4f;
        public float fitnesslevel = 1.3f;
        public float dancelevel = 1.15f;
        public int eyebrow;
        public bool hadAvatar;
        public int skincolor;
        public int eyesize;
        public int nosesie;
        public int hairColorIndex = -1;
        public int Star3ReachedEnteredTimes;
        public int Star3ReachedCompletedTimes;
        public int cacheStarNum;
        public int curStarNum;
        public List<SceneStar> sceneStar;
        public List<SceneStar> hadNewStarList;
        public int HairSalonFinishCount;
        public int SpaFinishCount;
        public int DoctorFinishCount;
        public int DressUpFinishCount;
        public int MakeupFinishCount;
        public List<GameRankItemData> rankData;

        public GameRoleDB()
        {
        }

        /// <summary>
        /// Only this constructor creates the lists. After the parameterless one, the star methods
        /// need the lists assigned or ClearSceneStar run first.
        /// </summary>
        public GameRoleDB(GameRoleID pRoleID)
        {
            this.roleID = pRoleID;
            this.initRankData();
        }

        /// <summary>
        /// Entry i pairs with GameFansLevelsNum[i] when the leaderboard is built, and both arrays
        /// hold 100 entries.
        /// </summary>
        public static string[] GamePlayersName = {
            "Laura", "Amanda", "Georgia", "Tina", "Shakira ", "Mindy", "Madison", "Vanessa", "Jasmine", "Melissa", 
            "Lisa", "Karen", "Lucy", "Kate", "Beth", "Jane", "Paula", "Rachel", "Shelly", "Rebecca", "Lumina",
            "Jordan", "Emma", "Lily", "Gabriella", "Christina", "Abby", "Sharon", "Sarine", "Debra", "Candice",
			"Kelly", "Jessie", "Sam", "Phoebe", "Tara", "Leigh", "Angelina", "Joy", "Jennifer", 
            "Olivia", "Ava", "Leah", "Emily", "Lee", "Isabella", "Elle", "Mia", "Charlotte", "Amelia", "Riley", "Miley", "Jamie", "Sam", 
            "Missy", "Giselle", "Cindy", "Aria", "Zoe", "Madelyn", "Chloe", "Adelyn", "Scarlett", "Layla", "Ellie", "Bella", "Elle", 
            "Nora", "Hannah", "Michelle", "Abigail", "Esther", "Maria", "Eliana", "Grace", "Victoria", "Camilla", "Natalie", "Skyler", "Violet", 
            "Charlie", "Reagan", "Juliana", "Jordana", "Hazel", "Cora", "Vivian", "Melanie", "Maya", "Sophia", "Luna", "Tiana", "Tanya", "Nancy", 
            "Meryl", "Harriet", "Everly", "Beverly", "Gina", "Alexis"
        };

        /// <summary>
        /// Opponent fan counts in descending order, from first place to hundredth; fansLevel ranks
        /// the role against these.
        /// </summary>
        public static int[] GameFansLevelsNum = { 51810, 46122, 42671, 40041, 37673, 35487, 33502, 31750, 30025, 28494,
                                                 27188, 25711, 24536, 23369, 22191, 21217, 20342, 19673, 18868, 18137,
                                                 17560, 16751, 16024, 15313, 14667, 14069, 13544, 12943, 12406, 11841,
                                                 11338, 10919, 10485, 10002, 9700, 9357, 8940, 8624, 8237, 7961,
                                                 7633, 7286, 7080, 6721, 6372, 6097, 5843, 5589, 5301, 4997,
                                                 4723, 4496, 4314, 4105, 3945, 3811, 3636, 3596, 3414, 3224,
                                                 3172, 3021, 2915, 2703, 2673, 2556, 2387, 2227, 2015, 1950,
                                                 1896, 1804, 1779, 1662, 1563, 1422, 1265, 1030, 873, 716,
                                                 589, 505, 421, 386, 333, 312, 303, 276, 254, 221,
                                                 197, 182, 164, 153, 138, 127, 113, 104, 98, 82 };

        #region data

        public int fansLevel
        {
            // Rank is one plus the number of table entries at or above the role's fans, clamped to
            // 1 to 100. With 50000 fans only 51810 is higher, so the role lands at index 99 of 101
            // and gets rank 2.
            get
            {
                List<int> _list = new List<int>(GameFansLevelsNum);
                _list.Add(this.fans);
                _list.Sort();

                // FindIndex returns the first match, so on a tie the role takes the position below
                // the equal entry: with 82 fans the index is 0, giving 101 and then 100.
                int index = _list.FindIndex(match => match == fans);

                // Example: with 0 fans the player sorts to index 0, giving 101, which the clamp
                // lowers to 100. With 60000 fans the index is 100, giving 1.
                index = _list.Count - index;

                return Mathf.Clamp(index,1, 100);
            }
        }

        #endregion

        #region starnum

        public int GetSceneStar(TallenorSceneID pSceneId)
        {
            int _starNum = 0;

            SceneStar _star = sceneStar.Find(match => match.sceneid == pSceneId);

            // A scene with no record counts as zero stars.
            if (_star != null)
            {
                _starNum = _star.starcount;
            }

            return _starNum;
        }

        public void AddSceneStar(TallenorSceneID pSceneId)
        {
            SceneStar _star = sceneStar.Find(match => match.sceneid == pSceneId);

            // An existing record gains a star. A missing one is added without the increment, so
            // its count is whatever SceneStar starts with.
            if (_star != null)
            {
                _star.starcount += 1;
            }
            else
            {
                SceneStar _s = new SceneStar();
                _s.sceneid = pSceneId;
                sceneStar.Add(_s);
            }

            // The new-star list gets the same update, kept separately from the totals.
            SceneStar _new = hadNewStarList.Find(match => match.sceneid == pSceneId);

            if (_new != null)
            {
                _new.starcount += 1;
            }
            else
            {
                SceneStar _news = new SceneStar();
                _news.sceneid = pSceneId;
                hadNewStarList.Add(_news);
            }

            // Each star also counts as one finish of that scene.
            this.AddSceneFinishTime(pSceneId);
        }

        public void ClearSceneStar()
        {
            // Resets stars and the 3-star counters but keeps finish counts, fans and the
            // leaderboard.
            sceneStar = new List<SceneStar>();
            hadNewStarList = new List<SceneStar>();
            curStarNum = 0;
            cacheStarNum = 0;
            Star3ReachedEnteredTimes = 0;
            Star3ReachedCompletedTimes = 0;
        }

        public int GetSceneFinishCount(TallenorSceneID pSceneID)
        {
            switch (pSceneID)
            {
                case TallenorSceneID.Hairsalon:
                    return this.HairSalonFinishCount;
                case TallenorSceneID.Spa:
                    return this.SpaFinishCount;
                case TallenorSceneID.Clinic:
                    return this.DoctorFinishCount;
                // The three dress-up scenes share one counter, here and in AddSceneFinishTime.
                case TallenorSceneID.DressupBallet:
                case TallenorSceneID.Dressup:
                case TallenorSceneID.DressupHiphop:
                    return this.DressUpFinishCount;
                case TallenorSceneID.Makeup:
                    return this.MakeupFinishCount;
            }

            return 0;
        }

        public void AddSceneFinishTime(TallenorSceneID pSceneID)
        {
            switch (pSceneID)
            {
                case TallenorSceneID.Hairsalon:
                    this.HairSalonFinishCount++;
                    break;
                case TallenorSceneID.Spa:
                    this.SpaFinishCount++;
                    break;
                case TallenorSceneID.Clinic:
                    this.DoctorFinishCount++;
                    break;
                case TallenorSceneID.DressupBallet:
                case TallenorSceneID.Dressup:
                case TallenorSceneID.DressupHiphop:
                    this.DressUpFinishCount++;
                    break;
                case TallenorSceneID.Makeup:
                    this.MakeupFinishCount++;
                    break;
            }
        }


        #endregion

        #region

        void initRankData()
        {
            rankData = new List<GameRankItemData>();
            sceneStar = new List<SceneStar>();
            hadNewStarList = new List<SceneStar>();

            // Entry i gets the i-th fan count and name. Heads cycle through 50 images, so entries
            // 0 and 50 both use "50head/head_1".
            for (int i = 0; i < GamePlayersName.Length; i++)
            {
                var _data = new GameRankItemData();
                _data.fans = GameFansLevelsNum[i];
                _data.name = GamePlayersName[i];
                _data.headPath = string.Format("50head/head_{0}",(i % 50) + 1) ;
                rankData.Add(_data);
            }

            // Ballet and hip-hop roles start with their own eye colour and hair colour; other
            // roles keep the field defaults.
            if (this.roleID == GameRoleID.Ballet)
            {
                eyeball = 3;
                hairColorIndex = 4;
            }else if(this.roleID == GameRoleID.HipHop)
            {
                eyeball = 7;
                hairColorIndex = -1;
            }
        }

        #endregion
    }
}
