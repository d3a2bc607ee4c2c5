/*
 * Holds the fixed look of the preset dance crews and builds them as live characters. The
 * constructor fills a list of twenty teams from parallel per-team tables: ten HipHop teams, then
 * ten Ballet teams, each with a left and a right dancer. Each dancer carries a skeleton type, a
 * list of dress item ids, a skin palette index and a hair color index. CreateCrew later finds a
 * team in that list by dance style and index, then uses the injected role control and global data
 * to create both dancers, dress them, tint their skin and set their hair. Only CreateCrew needs
 * the injected properties; the constructor does not touch them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class GameCrewRoleData 
    {
        /// <summary>
        /// The twenty team models, built once by the constructor: HipHop teams 0 to 9 fill
        /// positions 0 to 9 and Ballet teams 0 to 9 fill positions 10 to 19.
        /// </summary>
        private List<GameCrewRoleTeamDataModel> crewGroupsList;

        /// <summary>
        /// Skin palette read by CreateCrew through each dancer's skinColorIndex; the four skin
        /// tables only use 0, 2 and 5, all within these six entries.
        /// </summary>
        public Color32[] crewSkinColor = new Color32[] {
            new Color32(154, 154, 154, 255),
            new Color32(144, 144, 142, 255),
            new Color32(135, 132, 132, 255),
            new Color32(143, 125, 112, 255),
            new Color32(128, 107, 103, 255),
            new Color32(99, 84, 73, 255),
        };

        /// <summary>
        /// Ballet hair color indices, twenty entries: Ballet team i uses entry i for its left
        /// dancer and entry i + 10 for its right one, so every entry is used once. HipHop teams
        /// compute theirs instead.
        /// </summary>
        public int[] hairColorIndexArray = new int[]
        {
            1, 21,  4, 12, 17,
            2, 20, 21, 11, 13,
            2, 18, 19, 20,  4,
            1,  7,  3, 20, 14
        };

        /// <summary>
        /// Per-team lock flags indexed by team index 0 to 9; teams 1, 3, 5 and 7 start locked.
        /// </summary>
        private bool[] mHipHopTeamLock = new bool[] { false, true, false, true, false, true, false, true, false,false };
        /// <summary>
        /// Same layout and values as the HipHop flags, applied to the Ballet teams.
        /// </summary>
        private bool[] mBalletTeamLock = new bool[] { false, true, false, true, false, true, false, true, false,false };

        /// <summary>
        /// Palette indices into crewSkinColor for each HipHop team's left dancer, by team index.
        /// </summary>
        private int[] mHipHopTeamLeftSkinColor = new int[] {
            0,5,0,5,2,2,5,2,2,5
        };

        /// <summary>
        /// Skeleton of each HipHop team's left dancer; a Boy entry makes the dancer a boy and skips
        /// the hair material step in CreateCrew.
        /// </summary>
        private CrewBone[] mHipHopTeamLeftBone = new CrewBone[]
        {
            CrewBone.HipHop,CrewBone.HipHop,CrewBone.Boy,CrewBone.HipHop,CrewBone.Boy,
            CrewBone.Boy,CrewBone.HipHop,CrewBone.HipHop,CrewBone.Boy,CrewBone.Boy
        };

        /// <summary>
        /// Dress item ids for each HipHop team's left dancer; CreateCrew hands list i to
        /// AddDressItem whole, so the ids must match the entry's skeleton.
        /// </summary>
        private List<List<string>> mHipHopTeamLeftCloth = new List<List<string>>()
        {
            new List<string>(){ "eyeball_001","girl_hair_006_001","girl_top_010_001","girl_bottom_012_001","girl_shoes_008_001"},
            new List<string>(){ "eyeball_002","girl_hair_004_001","girl_hairdeco_008_001","girl_top_016_001","girl_bottom_007_001","girl_shoes_005_001","girl_glasses_003_003"},
            new List<string>(){ "boy_hair_002_001","boy_top_002_001","boy_jackets_002_001","boy_bottom_004_001","boy_shoes_003_001","boy_top_001_001"},
            new List<string>(){ "eyeball_004","girl_hair_006_001","girl_hairdeco_006_001","girl_top_007_001","girl_jackets_011_001","girl_bottom_013_001","girl_shoes_009_001","girl_necklace_002_001"},
            new List<string>(){ "boy_hair_004_001","boy_top_004_001","boy_jackets_004_001","boy_bottom_001_001","boy_shoes_004_001","boy_top_001_002"},
            new List<string>(){ "boy_hair_005_001","boy_top_005_001","boy_jackets_005_001","boy_bottom_005_001","boy_shoes_005_001","boy_top_001_003"},
            new List<string>(){ "eyeball_007","girl_hair_002_001","girl_top_012_001","girl_jackets_005_001","girl_bottom_001_001","girl_shoes_010_001","girl_bracelet_001_002","girl_gloves_004_002"},
            new List<string>(){ "eyeball_008","girl_hair_002_001","girl_hairdeco_004_001","girl_top_006_001","girl_jackets_007_001","girl_bottom_002_001","girl_shoes_013_001","girl_bracelet_001_002","girl_necklace_001_004","girl_gloves_003_004","girl_glasses_004_001"},
            new List<string>(){ "boy_thair_002_001","boy_headdress_001_002","boy_top_002_001","boy_jackets_003_001","boy_bottom_004_001","boy_shoes_003_001","boy_top_001_004"},
            new List<string>(){ "boy_thair_002_001","boy_headdress_001_001","boy_top_004_001","boy_jackets_006_001","boy_bottom_001_001","boy_shoes_006_001","boy_top_001_005"},
        };

        /// <summary>
        /// Right-dancer counterparts of the left HipHop tables, again indexed by team.
        /// </summary>
        private int[] mHipHopTeamRightSkinColor = new int[] {
            0,5,2,2,0,
            5,5,2,5,2
        };
        private CrewBone[] mHipHopTeamRightBone = new CrewBone[]
        {
            CrewBone.HipHop,CrewBone.Boy,CrewBone.Boy,CrewBone.HipHop,CrewBone.HipHop,
            CrewBone.Boy,CrewBone.HipHop,CrewBone.Boy,CrewBone.Boy,CrewBone.HipHop
        };

        private List<List<string>> mHipHopTeamRightCloth = new List<List<string>>()
        {
            new List<string>(){ "eyeball_003","girl_hair_005_001","girl_hairdeco_010_001","girl_top_011_001","girl_bottom_010_001","girl_shoes_001_001"},
            new List<string>(){ "boy_hair_001_001","boy_top_001_001","boy_jackets_001_001","boy_bottom_003_001","boy_shoes_002_001","boy_top_001_001"},
            new List<string>(){ "boy_hair_003_001","boy_top_003_001","boy_jackets_003_001","boy_bottom_002_001","boy_shoes_001_001","boy_top_001_002"},
            new List<string>(){ "eyeball_006","girl_hair_007_001","girl_hairdeco_001_001","girl_top_001_001","girl_jackets_006_001","girl_bottom_008_001","girl_shoes_011_001","girl_bracelet_001_001"},
            new List<string>(){ "eyeball_007","girl_hair_008_001","girl_hairdeco_005_001","girl_top_013_001","girl_jackets_004_001","girl_bottom_004_001","girl_shoes_015_001","girl_necklace_003_001","girl_gloves_002_004","girl_glasses_003_003"},
            new List<string>(){ "boy_thair_001_001","boy_headdress_001_003","boy_top_006_001","boy_jackets_006_001","boy_bottom_006_001","boy_shoes_006_001","boy_top_001_003"},
            new List<string>(){ "eyeball_009","girl_hair_009_001","girl_hairdeco_009_001","girl_top_017_001","girl_jackets_015_001","girl_bottom_011_001","girl_shoes_004_001","girl_glasses_003_002","girl_gloves_003_004"},
            new List<string>(){ "boy_thair_004_001","boy_headdress_001_001","boy_top_003_001","boy_jackets_004_001","boy_bottom_003_001","boy_shoes_002_001","boy_top_001_004"},
            new List<string>(){ "boy_hair_005_001","boy_top_001_001","boy_jackets_005_001","boy_bottom_006_001","boy_shoes_004_001","boy_top_001_005"},
            new List<string>(){ "eyeball_012","girl_hair_002_001","girl_hairdeco_002_001","girl_top_003_001","girl_jackets_008_001","girl_bottom_005_001","girl_shoes_012_001","girl_bracelet_001_001","girl_necklace_002_002","girl_glasses_002_003","girl_gloves_003_004"},
        };

        /// <summary>
        /// The Ballet tables have no skeleton table, because InitData gives every Ballet dancer
        /// CrewBone.Ballet.
        /// </summary>
        private int[] mBalletTeamLeftSkinColor = new int[] {
            0,5,0,5,2,
            2,5,2,2,5
        };

        private List<List<string>> mBalletTeamLeftCloth = new List<List<string>>()
        {
            new List<string>() { "eyeball_001","ballerina_leotards_002_003","ballerina_tights_001_001","ballerina_shoes_001_001","ballerina_hair_009_001"},
            new List<string>() { "eyeball_002","ballerina_leotards_001_004","ballerina_skirts_004_001","ballerina_tights_003_001","ballerina_shoes_007_001","ballerina_hair_002_001"},
            new List<string>() { "eyeball_003","ballerina_leotards_004_001","ballerina_tights_005_004","ballerina_shoes_003_004","ballerina_hair_007_001"},
            new List<string>() { "eyeball_004","ballerina_leotards_001_002","ballerina_skirts_002_004","ballerina_shoes_008_001","ballerina_hair_004_001"},
            new List<string>() { "eyeball_005","ballerina_tutus_012_002","ballerina_shoes_010_004","ballerina_gloves_004_001","ballerina_hair_001_001"},
            new List<string>() { "eyeball_006","ballerina_tutus_003_001","ballerina_shoes_011_001","ballerina_hair_004_001"},
            new List<string>() { "eyeball_007","ballerina_tutus_009_001","ballerina_shoes_012_004","ballerina_hair_010_001"},
            new List<string>() { "eyeball_008","ballerina_leotards_008_003","ballerina_skirts_005_001","ballerina_shoes_005_004","ballerina_hair_003_001"},
            new List<string>() { "eyeball_009","ballerina_leotards_006_001","ballerina_skirts_006_003","ballerina_shoes_007_002","ballerina_hair_006_001"},
            new List<string>() { "eyeball_010","ballerina_tutus_004_001","ballerina_shoes_009_004","ballerina_hair_009_001"},
        };

        private int[] mBalletTeamRightSkinColor = new int[] {
            0,5,2,2,0,
            5,5,2,5,2
        };

        private List<List<string>> mBalletTeamRightCloth = new List<List<string>>()
        {
            new List<string>() { "eyeball_012","ballerina_leotards_003_004","ballerina_skirts_002_002","ballerina_tights_006_002","ballerina_shoes_003_002","ballerina_hair_001_001"},
            new List<string>() { "eyeball_011","ballerina_tutus_002_004","ballerina_shoes_009_004","ballerina_hair_002_001"},
            new List<string>() { "eyeball_001","ballerina_leotards_004_001","ballerina_tights_005_004","ballerina_shoes_003_004","ballerina_hair_006_001"},
            new List<string>() { "eyeball_010","ballerina_leotards_001_001","ballerina_skirts_002_003","ballerina_shoes_008_002","ballerina_hair_002_001"},
            new List<string>() { "eyeball_009","ballerina_tutus_012_003","ballerina_shoes_010_003","ballerina_gloves_004_002","ballerina_hair_008_001"},
            new List<string>() { "eyeball_008","ballerina_leotards_006_002","ballerina_shoes_011_001","ballerina_hair_004_001"},
            new List<string>() { "eyeball_007","ballerina_tutus_009_001","ballerina_shoes_012_004","ballerina_hair_002_001"},
            new List<string>() { "eyeball_006","ballerina_leotards_001_004","ballerina_tights_003_004","ballerina_shoes_001_003","ballerina_earrings_004_003","ballerina_hair_003_001"},
            new List<string>() { "eyeball_005","ballerina_leotards_003_001","ballerina_skirts_008_001","ballerina_shoes_003_004","ballerina_hair_001_001"},
            new List<string>() { "eyeball_004","ballerina_tutus_010_004","ballerina_shoes_012_001","ballerina_hair_008_001"},
        };

        /// <summary>
        /// Field initializers run before this body, so the tables are filled by the time InitData
        /// reads them.
        /// </summary>
        public GameCrewRoleData()
        {
            InitData();
        }

        /// <summary>
        /// Used only by CreateCrew, to create each dancer's role object.
        /// </summary>
        [Inject]
        public ZenmeNia.TallenorRoleControl roleControl { get; set; }

        /// <summary>
        /// Used by CreateCrew for the hair and HipHop pants steps, both right away and again after
        /// dress items load.
        /// </summary>
        [Inject]
        public GameGlobalData globaldata { get; set; }

        /// <summary>
        /// Returns the list instance built in the constructor, not a copy, so changes made through
        /// it are what CreateCrew searches.
        /// </summary>
        public List<GameCrewRoleTeamDataModel> GetData
        {
            get
            {
                return crewGroupsList;
            }
        }

        /// <summary>
        /// Two passes of ten build the HipHop teams and then the Ballet teams; every table must
        /// hold ten entries, or the index i runs past its end.
        /// </summary>
        private void InitData()
        {
            crewGroupsList = new List<GameCrewRoleTeamDataModel>();
            GameCrewRoleTeamDataModel model;
            GameCrewRoleDataModel crewRole;

            for (int i = 0; i < 10; i++)
            {
                model = new GameCrewRoleTeamDataModel();
                model.isLock = mHipHopTeamLock[i];
                model.crewTeam = GameRoleID.HipHop;
                model.index = i;
                model.roles = new GameCrewRoleDataModel[2];

                crewRole = new GameCrewRoleDataModel();
                crewRole.crewBone = mHipHopTeamLeftBone[i];
                crewRole.allCloths = mHipHopTeamLeftCloth[i];
                crewRole.skinColorIndex = mHipHopTeamLeftSkinColor[i];
                // HipHop hair indices are computed: team 0 gives 1 on the left and 10 on the
                // right, and team 9 gives 10 and 19.
                crewRole.hairColorIndex = i + 1;
                model.roles[0] = crewRole;

                crewRole = new GameCrewRoleDataModel();
                crewRole.crewBone = mHipHopTeamRightBone[i];
                crewRole.allCloths = mHipHopTeamRightCloth[i];
                crewRole.skinColorIndex = mHipHopTeamRightSkinColor[i];
                crewRole.hairColorIndex = i + 10;
                model.roles[1] = crewRole;

                // Adding in loop order keeps HipHop team i at list position i.
                crewGroupsList.Add(model);
            }

            for (int i = 0; i < 10; i++)
            {
                model = new GameCrewRoleTeamDataModel();
                model.isLock = mBalletTeamLock[i];
                model.crewTeam = GameRoleID.Ballet;
                model.index = i;
                model.roles = new GameCrewRoleDataModel[2];

                crewRole = new GameCrewRoleDataModel();
                // Both Ballet dancers share the Ballet skeleton, so neither counts as a boy.
                crewRole.crewBone = CrewBone.Ballet;
                crewRole.allCloths = mBalletTeamLeftCloth[i];
                crewRole.skinColorIndex = mBalletTeamLeftSkinColor[i];
                // For example, Ballet team 3 gets entry 3 (12) on the left and entry 13 (20) on
                // the right.
                crewRole.hairColorIndex = this.hairColorIndexArray[i];
                model.roles[0] = crewRole;

                crewRole = new GameCrewRoleDataModel();
                crewRole.crewBone = CrewBone.Ballet;
                crewRole.allCloths = mBalletTeamRightCloth[i];
                crewRole.skinColorIndex = mBalletTeamRightSkinColor[i];
                crewRole.hairColorIndex = hairColorIndexArray[i + 10];
                model.roles[1] = crewRole;

                crewGroupsList.Add(model);
            }
        }

        /// <summary>
        /// Returns the two dressed dancers of the team, or an empty list when the index lies
        /// outside 0 to 9 or no team matches.
        /// </summary>
        public List<GameDanceRoleBaseData> CreateCrew(GameRoleID pRoleID, int pIndex)
        {
            GameDanceRoleBaseData tTeamRoleData;
            List<GameDanceRoleBaseData> Datalist = new List<GameDanceRoleBaseData>();
            // Clamping only detects the range: 12 clamps to 9, which differs from 12, so the call
            // logs an error and returns the empty list.
            int index = Mathf.Clamp(pIndex, 0, 9);

            if (index != pIndex)
            {
                Debug.LogError(pIndex + " 越界");
                return Datalist;
            }

            // Linear search over all twenty teams; both the style and the index must match.
            GameCrewRoleTeamDataModel tTagTeam = GetData.Find((GameCrewRoleTeamDataModel team) =>
            {
                return team.crewTeam == pRoleID && team.index == pIndex;
            });

            if(tTagTeam == null)
            {
                Debug.LogError("找不到: "+pRoleID.ToString()+ "  "+pIndex);
                return Datalist;
            }

            for (int i = 0; i < tTagTeam.roles.Length; i++)
            {
                tTeamRoleData = new GameDanceRoleBaseData();
                // The skeleton name goes lowercase, and the role name joins style, one-based
                // three-digit team number and dancer slot, for example "HipHop_001_1" for the
                // right dancer of HipHop team 0.
                tTeamRoleData.role = roleControl.CreateTempRole(tTagTeam.roles[i].crewBone.ToString().ToLower(),
                    string.Format("{0}_{1:D3}_{2}", tTagTeam.crewTeam, tTagTeam.index + 1, i),null,false);

                // HipHop dancers lose any hairdeco items on the base role before the team's own
                // items, which may include hairdeco, are added.
                if ( tTagTeam.crewTeam == GameRoleID.HipHop)
                {
                    tTeamRoleData.role.Dress.RemoveDressItem(tTeamRoleData.role.Dress.GetDressIdsByCategory("hairdeco"), null);
                }

                // A copy scoped to this iteration: tTeamRoleData is declared outside the loop and
                // is reassigned for the next dancer, so a callback that ran after that would
                // otherwise touch the wrong role.
                GameDanceRoleBaseData tDressedRoleData = tTeamRoleData;
                // The callback receives the loaded item sets and redoes the hair and HipHop pants
                // steps once the new items are on.
                tTeamRoleData.role.Dress.AddDressItem(tTagTeam.roles[i].allCloths, (List<ZenmeNia.TallenorDressItemModelSet> t) =>
                {
                    globaldata.ChangeHair(tDressedRoleData.role);
                    globaldata.AddHiphopPantsCloth(tDressedRoleData.role);
                });

                tTeamRoleData.isBoy = tTagTeam.roles[i].crewBone == CrewBone.Boy;
                tTeamRoleData.roleID = pRoleID;

                // The same palette color goes on both the body and head renderer materials, so
                // face and body match.
                Color32 color = crewSkinColor[tTagTeam.roles[i].skinColorIndex];
                tTeamRoleData.role.Body.GetRenderer(TallenorRoleRendererID.Body).material.color = color;
                tTeamRoleData.role.Body.GetRenderer(TallenorRoleRendererID.Head).material.color = color;

                // Boy skeletons keep their hair material; every other skeleton gets the dancer's
                // hair color index.
                if(tTagTeam.roles[i].crewBone != CrewBone.Boy)
                {
                    HairColorData.Instance.SetHairMaterial(tTeamRoleData.role, tTagTeam.roles[i].hairColorIndex);
                }

                // Applied right away as well as in the dress callback, so the hair is set even
                // before the items finish loading.
                globaldata.ChangeHair(tTeamRoleData.role);

                Datalist.Add(tTeamRoleData);
            }

            return Datalist;
        }
    }
}
