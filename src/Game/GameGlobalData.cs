/*
 * Holds the game-wide state and lookup tables for a dance game: the current role and its saved
 * profile, makeup and hair choices, per-scene animators and music, dance animation sets, stage
 * decoration items, dance skills, store locks and score rolls. The constructor calls Init, which
 * takes the record model from TallenorRoot and then builds every table in a fixed order, because
 * later builders read what earlier ones made. Saved state lives in recordStateModel and
 * recordVideoModel. The makeup list, hair data and the RV flags are plain fields of this object
 * and are not passed to PublicSave here. Most getters are dictionary lookups keyed by GameRoleID,
 * while the provocation, entrance and score members draw fresh random values on every call.
 */
namespace Game
{
    using ZenmeNia;
    using LitJson;
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using UnityEngine;
    using UnityEngine.SceneManagement;
    using UnityEngine.UI;

    /// <summary>
    /// Extends TallenorGlobalData and overrides two of its members: IsDebugMode, which is fixed at
    /// false, and ClearRvRelease, which drops temporary unlocks. Everything else is added here.
    /// </summary>
    public class GameGlobalData : TallenorGlobalData
    {
        /// <summary>
        /// 0x708 is 1800. Like FTUECount, MinBattlerScore (125) and MaxBattlerScore (280), it is
        /// public and is not read anywhere in this class.
        /// </summary>
        public const int BaseFansGain = 0x708;
        /// <summary>
        /// The RV and IAP bonus constants are added to the random base in PlayerDUScore,
        /// PlayerFitnessScore and PlayerDanceScore. FitnessRVBonus is 0 and is never added, because
        /// for fitness the RV flag only decides whether any score is returned.
        /// </summary>
        private const int DanceRVBonus = 20;
        private const int DanceIAPBonus = 30;
        private const int DURVBonus = 20;
        private const int DUIAPBonus = 30;
        private const int FitnessRVBonus = 0;
        private const int FitnessIAPBonus = 30;
        public const int FTUECount = 4;
        public const int MinBattlerScore = 0x7d;
        public const int MaxBattlerScore = 280;
        /// <summary>
        /// These bounds go to the int overload of UnityEngine.Random.Range, whose upper bound is
        /// exclusive, so the free base score is 50 to 74 and never 75.
        /// </summary>
        private const int MinFreeScore = 50;
        private const int MaxFreeScore = 0x4b;
        public static string PermissionRequestFlag = "permissionRequestFlag";
        /// <summary>
        /// Assigned first in Init. curRole, the flow checks, roleInfos, GetRoleRank and the
        /// scene-count methods all read it, so it must be set before any of them run.
        /// </summary>
        public GameRecordStateModel recordStateModel;
        public GameVideoRecordModel recordVideoModel;
        /// <summary>
        /// Used as the upper cap on all three player score properties, so no score they return
        /// exceeds 100.
        /// </summary>
        public const int ShowFactor = 100;
        private const int StartFans = 0;
        /// <summary>
        /// These coin values are static and writable, so any assignment is seen by every reader in
        /// the process, not only by this instance.
        /// </summary>
        public static int CoinPerMiss = 0;
        public static int CoinPerGood = 3;
        public static int CoinPerCool = 5;
        public static int CoinPerPerfect = 10;

        public int ShowCBTime;
        public Dictionary<GameRoleID, string> m_RoleBaseInfoDic;

        private GameAnimatorData animatorData;
        private TallenorAssetControl assetControl;

        /// <summary>
        /// All table setup happens inside the constructor. Creating the object therefore requires
        /// TallenorRoot to already supply GameRecordStateModel, GameAnimatorData,
        /// GameVideoRecordModel and TallenorAssetControl.
        /// </summary>
        public GameGlobalData()
        {
            this.Init();
        }
        /// <summary>
        /// Order matters. InitPlayer must precede InitVideoData, which looks role names up in
        /// m_RoleBaseInfoDic. InitDanceData must also precede it, because InitDanceData ends by
        /// calling InitSkillsData and the video seeding picks random skills from those lists.
        /// Running InitVideoData earlier would throw on a null dictionary.
        /// </summary>
        private void Init()
        {
            this.recordStateModel = ZenmeNia.TallenorRoot.GetInstance<GameRecordStateModel>(null);
            InitPlayer();
            InitSceneRoleAnimator();
            InitDanceData();
            InitVideoData();
            InitStoreData();
        }
        public bool canRotate = true;
        public string bgAudioID = string.Empty;
        public bool recordSoundState = true;
        public List<GameRoleID> LoadedRole = new List<GameRoleID>();

        #region player and role

        [Inject]
        public GameAnimatorData gameAnimatorData
        {
            get;
            set;
        }

        public bool havePickedSong
        {
            get;
            set;
        }

        public TabTale.MusicSongInfo pickedSongInfo
        {
            get;
            set;
        }

        public string currMusicModelName
        {
            get;
            set;
        }

        public bool DanceSceneFinished
        {
            get;
            set;
        }

        /// <summary>
        /// Always false, whatever the base class would report, so any debug branches keyed on this
        /// property stay off.
        /// </summary>
        public override bool IsDebugMode
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// FlowStep 0 or 1 (or lower) gives 1. Any step of 2 or more gives 3, so step 2 already
        /// allows three stars while FirstTimeFlowFinished is still false.
        /// </summary>
        public int getMaxStar
        {
            get
            {
                if (this.recordStateModel.FlowStep <= 1)
                {
                    return 1;
                }
                return 3;
            }
        }

        /// <summary>
        /// True from FlowStep 3 onward. It gates the analytics events in the curRole setter.
        /// </summary>
        public bool FirstTimeFlowFinished
        {
            get
            {
                if (this.recordStateModel.FlowStep >= 3)
                {
                    return true;
                }
                return false;
            }
        }

        public bool flowEnterMakeup
        {
            get;
            set;
        }
        
        /// <summary>
        /// Maps each role to the name of its dress holder, which InitVideoData passes to
        /// GetRoleDressHolder. Only Ballet, HipHop and Boy have entries, so indexing with any other
        /// GameRoleID throws KeyNotFoundException.
        /// </summary>
        private void InitPlayer()
        {
            this.m_RoleBaseInfoDic = new Dictionary<GameRoleID, string>();
            this.m_RoleBaseInfoDic.Add(GameRoleID.Ballet, "ballet");
            this.m_RoleBaseInfoDic.Add(GameRoleID.HipHop, "hiphop");
            this.m_RoleBaseInfoDic.Add(GameRoleID.Boy, "boy");
        }
        
        public GameRoleID curRole
        {
            get
            {
                return this.recordStateModel.CurrentRoleID;
            }
            // The role is written to the record model before the check, so the change always
            // happens. The analytics event is logged only once FlowStep reaches 3, and only for
            // Ballet or HipHop, so choosing Boy logs nothing. The setter itself does not call
            // PublicSave.
            set
            {
                this.recordStateModel.CurrentRoleID = value;
                if (this.FirstTimeFlowFinished)
                {
                    if (value == GameRoleID.Ballet)
                    {
                        TallenorFlurry.LogEvent("Selected_Style_After_FTF_Ballerina");
                    }
                    else if (value == GameRoleID.HipHop)
                    {
                        TallenorFlurry.LogEvent("Selected_Style_After_FTF_HipHop");
                    }
                }
            }
        }

        /// <summary>
        /// Each read runs a linear search of roleDB through roleInfos and may create and save a
        /// record. GetCurRoleHomeData reads it seven times, which means seven searches.
        /// </summary>
        public GameRoleDB curRoleInfos
        {
            get
            {
                return this.roleInfos(this.curRole);
            }
        }

        /// <summary>
        /// Find-or-create. A role with no saved record gets a fresh GameRoleDB appended to roleDB
        /// and saved at once, so later calls find that same entry. As a result, merely reading a
        /// role's info can write to storage. If roleDB ever held two records for one role, Find
        /// returns the first.
        /// </summary>
        public GameRoleDB roleInfos(GameRoleID pGameRoleID)
        {
            GameRoleDB tInfo = this.recordStateModel.roleDB.Find(delegate(GameRoleDB info) {
                return info.roleID == pGameRoleID;
            });
            if (tInfo == null)
            {
                tInfo = new GameRoleDB(pGameRoleID);
                this.recordStateModel.roleDB.Add(tInfo);
                this.SaveRoleInfos();
            }
            return tInfo;
        }

        /// <summary>
        /// Forwards to the record model's PublicSave. Within this class, only roleInfos calls it,
        /// when it creates a missing role record.
        /// </summary>
        public void SaveRoleInfos()
        {
            this.recordStateModel.PublicSave();
        }

        /// <summary>
        /// Ranks the player's fan count against the levels in GameRoleDB.GameFansLevelsNum. The
        /// count is appended to a list copy of the levels, the copy is sorted ascending, and the
        /// first index holding the count becomes the rank as 101 minus that index, clamped to
        /// 1..100. Example: a count below every level lands at index 0, giving 101, which is
        /// clamped to 100.
        /// </summary>
        public int GetRoleRank()
        {
            int[] gameFansLevelsNum = GameRoleDB.GameFansLevelsNum;
            // Once EnterDanceTime reaches 3, entries 78 and 79 (0x4e, 0x4f) are set to 1221 and
            // 1194 in the array obtained from GameRoleDB.GameFansLevelsNum, before the copy is
            // made. That array therefore needs at least 80 entries.
            if (this.recordStateModel.EnterDanceTime >= 3)
            {
                gameFansLevelsNum[0x4e] = 0x4c5;
                gameFansLevelsNum[0x4f] = 0x4aa;
            }
            List<int> list2 = new List<int>(gameFansLevelsNum);
            int roleFans = this.recordStateModel.roleFans;
            list2.Add(roleFans);
            list2.Sort();
            // FindIndex returns the first equal value after sorting. If the player's count ties an
            // existing level, the player takes that level's lower index, which is the worse rank,
            // rather than being placed above it.
            int rank = list2.FindIndex(delegate(int match) {
                return match == roleFans;
            });
            // 0x65 is 101. With N levels all below the player's count, the count sits at index N
            // and gets 101 - N before clamping, so reaching rank 1 needs at least 100 levels below
            // the count.
            rank = 0x65 - rank;
            return Mathf.Clamp(rank, 1, 100);
        }
        
        /// <summary>
        /// Builds a new list on every call, pairing each home-screen category with the matching
        /// value from the current role's record. Adding or removing entries in the returned list
        /// does not affect later calls.
        /// </summary>
        public List<GameCharacterRoleData> GetCurRoleHomeData()
        {
            return new List<GameCharacterRoleData>
            {
                new GameCharacterRoleData(GameHomeCategory.EyeBall, this.curRoleInfos.eyeball),
                new GameCharacterRoleData(GameHomeCategory.EyeBrow, this.curRoleInfos.eyebrow),
                new GameCharacterRoleData(GameHomeCategory.SkinColor, this.curRoleInfos.skincolor),
                new GameCharacterRoleData(GameHomeCategory.FaceSize, this.curRoleInfos.facesize),
                new GameCharacterRoleData(GameHomeCategory.EyeSize, this.curRoleInfos.eyesize),
                new GameCharacterRoleData(GameHomeCategory.NoseSize, this.curRoleInfos.nosesie),
                new GameCharacterRoleData(GameHomeCategory.MouthSize, this.curRoleInfos.mouthsize)
            };
        }
        
        /// <summary>
        /// Holds at most one entry per makeup category, and never a Lipgloss and a Lipstick entry
        /// together, as long as entries are added only through SetCurRoleMakeupData.
        /// GetCurRoleMakeupData hands out this same list, so a caller that adds to it directly
        /// bypasses those rules.
        /// </summary>
        private List<GameCharacterMakeupData> m_CurRoleMakeupDatas = new List<GameCharacterMakeupData>();

        public List<GameCharacterMakeupData> GetCurRoleMakeupData
        {
            get
            {
                return this.m_CurRoleMakeupDatas;
            }
        }

        /// <summary>
        /// Drops any existing entry for the category. It then drops the other member of the
        /// Lipgloss/Lipstick pair so the two never coexist, and appends the new entry last, so list
        /// order follows the most recent choices. Example: with a Lipstick entry and one other
        /// category stored, Set(Lipgloss, 4) removes the Lipstick and leaves the other category
        /// followed by Lipgloss 4.
        /// </summary>
        public void SetCurRoleMakeupData(TallenorMakeupCategory pCategory, int pIndex)
        {
            GameCharacterMakeupData tData = this.m_CurRoleMakeupDatas.Find(delegate(GameCharacterMakeupData match) {
                return match.m_CurMakeupCategory == pCategory;
            });
            // The new entry is built before the removals. The removals only compare categories, so
            // building it first changes nothing.
            GameCharacterMakeupData tInfo = new GameCharacterMakeupData(pCategory, pIndex);
            if (tData != null)
            {
                this.m_CurRoleMakeupDatas.Remove(tData);
            }
            if (pCategory == TallenorMakeupCategory.Lipgloss)
            {
                GameCharacterMakeupData tlipstickData = this.m_CurRoleMakeupDatas.Find(delegate(GameCharacterMakeupData match)
                {
                    return match.m_CurMakeupCategory == TallenorMakeupCategory.Lipstick;
                });
                if (tlipstickData != null)
                {
                    this.m_CurRoleMakeupDatas.Remove(tlipstickData);
                }
            }
            else if (pCategory == TallenorMakeupCategory.Lipstick)
            {
                GameCharacterMakeupData tlipglossData = this.m_CurRoleMakeupDatas.Find(delegate(GameCharacterMakeupData match)
                {
                    return match.m_CurMakeupCategory == TallenorMakeupCategory.Lipgloss;
                });
                if (tlipglossData != null)
                {
                    this.m_CurRoleMakeupDatas.Remove(tlipglossData);
                }
            }
            this.m_CurRoleMakeupDatas.Add(tInfo);
        }

        /// <summary>
        /// Removes only the entry for that exact category. Removing Lipgloss does not touch
        /// Lipstick, and a category with no entry is ignored.
        /// </summary>
        public void RemoveCurRoleMakeupData(TallenorMakeupCategory pCategory)
        {
            GameCharacterMakeupData tData = this.m_CurRoleMakeupDatas.Find(delegate(GameCharacterMakeupData match) {
                return match.m_CurMakeupCategory == pCategory;
            });
            if (tData != null)
            {
                this.m_CurRoleMakeupDatas.Remove(tData);
            }
        }

        public void ClearAllCurRoleMakeupData()
        {
            this.m_CurRoleMakeupDatas.Clear();
        }
        
        /// <summary>
        /// Starts as an empty GameCharacterHairData. The setter replaces the whole object and
        /// accepts null, after which readers of CharacterHairData get null.
        /// </summary>
        private GameCharacterHairData m_CharacterHairData = new GameCharacterHairData();

        public GameCharacterHairData CharacterHairData
        {
            get
            {
                return m_CharacterHairData;
            }
            set
            {
                this.m_CharacterHairData = value;
            }
        }

        /// <summary>
        /// Reads hadNewStarList through curRoleInfos, so it can also create and save a record for
        /// the current role if none exists yet.
        /// </summary>
        public bool haveNewStar
        {
            get
            {
                if (this.curRoleInfos.hadNewStarList.Count > 0)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Each of these scripted arrays has FTUECount (4) entries. They are public and writable,
        /// and nothing in this class reads them.
        /// </summary>
        public int[] PlayerFTUEDUScore = new int[] { 80, 90, 70, 80 };
        public int[] PlayerFTUEFitnessScore = new int[] { 20, 20, 55, 50 };
        public int[] PlayerFTUEShowScore = new int[] { 75, 90, 80, 40 };
        public int[] BattlerFTUEScore = new int[] { 180, 160, 220, 150 };
        public int[] PlayerFTUEFans = new int[] { 0x151, 0x2c8, 0x7d, 850 };

        public bool ActivityOpen
        {
            get;
            set;
        }
        #endregion

        #region scene and sceneroleanimator
        /// <summary>
        /// Lists an animator name and an animation-data object for each scene and role pair. Map
        /// and Photo have one entry per style, while each Dressup scene has only its own style.
        /// Clinic and Spa use GameRoleID.None, so they are tied to no role, and both get a
        /// GameClinicAnimationData instance.
        /// </summary>
        private void InitSceneRoleAnimator()
        {
            this._SceneRoleAnimator = new List<SceneRoleAnimator>();
            this._SceneRoleAnimator.Add(new SceneRoleAnimator(TallenorSceneID.Map, GameRoleID.Ballet, "map_ballet_animator", new GameMapBalletAnimationData()));
            this._SceneRoleAnimator.Add(new SceneRoleAnimator(TallenorSceneID.Map, GameRoleID.HipHop, "map_hiphop_animator", new GameMapHiphopAnimationData()));
            this._SceneRoleAnimator.Add(new SceneRoleAnimator(TallenorSceneID.DressupBallet, GameRoleID.Ballet, "dress_ballet_animator", new GameDressBalletAnimationData()));
            this._SceneRoleAnimator.Add(new SceneRoleAnimator(TallenorSceneID.DressupHiphop, GameRoleID.HipHop, "dress_hiphop_animator", new GameDressHiphopAnimationData()));
            this._SceneRoleAnimator.Add(new SceneRoleAnimator(TallenorSceneID.Photo, GameRoleID.Ballet, "photo_ballet_animator", new GamePhotoBalletAnimationData()));
            this._SceneRoleAnimator.Add(new SceneRoleAnimator(TallenorSceneID.Photo, GameRoleID.HipHop, "photo_hiphop_animator", new GamePhotoHiphopAnimationData()));
            this._SceneRoleAnimator.Add(new SceneRoleAnimator(TallenorSceneID.Clinic, GameRoleID.None, "hospital_animator", new GameClinicAnimationData()));
            this._SceneRoleAnimator.Add(new SceneRoleAnimator(TallenorSceneID.Spa, GameRoleID.None, "spa_animator", new GameClinicAnimationData()));
        }

        private List<SceneRoleAnimator> _SceneRoleAnimator;
        /// <summary>
        /// Returns the live list, so a caller that changes it changes it for every other reader.
        /// </summary>
        public List<SceneRoleAnimator> SceneRoleAnimator
        {
            get
            {
                return this._SceneRoleAnimator;
            }
        }

        /// <summary>
        /// Only Ballet selects the ballet tracks. HipHop, Boy, None and any other role fall into
        /// the else branch and get the hiphop tracks. Within each branch, the listed activity
        /// scenes return the same path as the default case, so only Map, Dance and Intro/CoverPage
        /// pick a different track. Example: (Spa, Boy) returns the hiphop activities track.
        /// </summary>
        public string GetSceneBG(TallenorSceneID sceneID, GameRoleID roleID)
        {
            if (roleID == GameRoleID.Ballet)
            {
                switch (sceneID)
                {
                    case TallenorSceneID.Map:
                        return "bgm/ballet_map_music";
                    case TallenorSceneID.Dance:
                        return "bgm/ballet_theatre_dance_music_01";
                    case TallenorSceneID.Intro:
                    case TallenorSceneID.CoverPage:
                        return "bgm/dance_clash_cover_music";
                    case TallenorSceneID.DressupHiphop:
                    case TallenorSceneID.DressupBallet:
                    case TallenorSceneID.GYM:
                    case TallenorSceneID.Clinic:
                    case TallenorSceneID.Photo:
                    case TallenorSceneID.Makeup:
                    case TallenorSceneID.Home:
                    case TallenorSceneID.Spa:
                    case TallenorSceneID.Hairsalon:
                        return "bgm/ballet_activities_music";
                    default:
                        return "bgm/ballet_activities_music";
                }
            }
            else
            {
                switch (sceneID)
                {
                    case TallenorSceneID.Map:
                        return "bgm/hiphop_map_music";
                    case TallenorSceneID.Dance:
                        return "bgm/hiphop_theatre_dance_music_01";
                    case TallenorSceneID.Intro:
                    case TallenorSceneID.CoverPage:
                        return "bgm/dance_clash_cover_music";
                    case TallenorSceneID.DressupHiphop:
                    case TallenorSceneID.DressupBallet:
                    case TallenorSceneID.GYM:
                    case TallenorSceneID.Clinic:
                    case TallenorSceneID.Photo:
                    case TallenorSceneID.Makeup:
                    case TallenorSceneID.Home:
                    case TallenorSceneID.Spa:
                    case TallenorSceneID.Hairsalon:
                        return "bgm/hiphop_activities_music";
                    default:
                        return "bgm/hiphop_activities_music";
                }
            }
        }
        #endregion

        #region dance
        /// <summary>
        /// Takes GameAnimatorData from TallenorRoot into animatorData first, since every table
        /// built here and in InitSkillsData reads from it. Each hiphop GameDanceAniData gets girls
        /// clips in its first three slots and boy clips in its last three. Each ballet one repeats
        /// its three clips in both halves, so either half yields the same ballet clips.
        /// </summary>
        private void InitDanceData()
        {
            animatorData = TallenorRoot.GetInstance<GameAnimatorData>();

            m_CombinationAnis = new Dictionary<GameRoleID, GameDanceAniData>();
            GameDanceAniData tData = new GameDanceAniData(
                animatorData.CA_Dance_ballet_Combination,
                animatorData.CA_Dance_ballet01_Combination,
                animatorData.CA_Dance_ballet02_Combination,
                animatorData.CA_Dance_ballet_Combination,
                animatorData.CA_Dance_ballet01_Combination,
                animatorData.CA_Dance_ballet02_Combination);
            m_CombinationAnis.Add(GameRoleID.Ballet, tData);
            // Here the boy half repeats HiphopBoy02 in two slots, so only two distinct boy
            // combination clips are used.
            tData = new GameDanceAniData(
                animatorData.CA_Dance_HiphopGirls01_Combination,
                animatorData.CA_Dance_HiphopGirls02_Combination,
                animatorData.CA_Dance_HiphopGirls03_Combination,
                animatorData.CA_Dance_HiphopBoy02_Combination,
                animatorData.CA_Dance_HiphopBoy02_Combination,
                animatorData.CA_Dance_HiphopBoy03_Combination);
            m_CombinationAnis.Add(GameRoleID.HipHop, tData);

            m_BalletProvocationDatas = new List<GameAnimationDataModel>();
            m_BalletProvocationDatas.Add(animatorData.CA_Dance_ballet_Provocation01);
            m_BalletProvocationDatas.Add(animatorData.CA_Dance_ballet_Provocation02);
            m_BalletProvocationDatas.Add(animatorData.CA_Dance_ballet_Provocation03);
            m_BalletProvocationDatas.Add(animatorData.CA_Dance_ballet_Provocation04);
            m_BalletProvocationDatas.Add(animatorData.CA_Dance_ballet_Provocation05);
            m_BalletProvocationDatas.Add(animatorData.CA_Dance_ballet_Provocation06);

            m_HiphopProvocationDatas = new List<GameAnimationDataModel>();
            m_HiphopProvocationDatas.Add(animatorData.CA_Dance_hiphop_Provocation01);
            m_HiphopProvocationDatas.Add(animatorData.CA_Dance_hiphop_Provocation02);
            m_HiphopProvocationDatas.Add(animatorData.CA_Dance_hiphop_Provocation03);
            m_HiphopProvocationDatas.Add(animatorData.CA_Dance_hiphop_Provocation04);
            m_HiphopProvocationDatas.Add(animatorData.CA_Dance_hiphop_Provocation05);
            m_HiphopProvocationDatas.Add(animatorData.CA_Dance_hiphop_Provocation06);
            m_HiphopProvocationDatas.Add(animatorData.CA_Dance_hiphop_Provocation07);

            // Must stay as long as m_HiphopProvocationDatas (both hold 7), because
            // GetProvocationAnis reads this list with indices drawn against the girls list count.
            m_HiphopBoyProvocationDatas = new List<GameAnimationDataModel>();
            m_HiphopBoyProvocationDatas.Add(animatorData.CA_Dance_hiphopboy_Provocation01);
            m_HiphopBoyProvocationDatas.Add(animatorData.CA_Dance_hiphopboy_Provocation02);
            m_HiphopBoyProvocationDatas.Add(animatorData.CA_Dance_hiphopboy_Provocation03);
            m_HiphopBoyProvocationDatas.Add(animatorData.CA_Dance_hiphopboy_Provocation04);
            m_HiphopBoyProvocationDatas.Add(animatorData.CA_Dance_hiphopboy_Provocation05);
            m_HiphopBoyProvocationDatas.Add(animatorData.CA_Dance_hiphopboy_Provocation06);
            m_HiphopBoyProvocationDatas.Add(animatorData.CA_Dance_hiphopboy_Provocation07);

            //ballet   04,05,06
            //HipHop  04,05,06,07
            //Boy  04,05,06,07

            //Dance provocation
            m_BalletDanceProvocationDatas = new List<GameAnimationDataModel>();
            // The dance-provocation lists mix CA_Dance_Standby with provocations 04 to 06 (ballet)
            // or 04 to 07 (hiphop and boy). Standby fills 3 of the 6 ballet slots, at the even
            // positions, so distinct indices from GetDanceProvocationAnis can still yield Standby
            // two or three times.
            m_BalletDanceProvocationDatas.Add(animatorData.CA_Dance_Standby);
            m_BalletDanceProvocationDatas.Add(animatorData.CA_Dance_ballet_Provocation04);
            m_BalletDanceProvocationDatas.Add(animatorData.CA_Dance_Standby);
            m_BalletDanceProvocationDatas.Add(animatorData.CA_Dance_ballet_Provocation05);
            m_BalletDanceProvocationDatas.Add(animatorData.CA_Dance_Standby);
            m_BalletDanceProvocationDatas.Add(animatorData.CA_Dance_ballet_Provocation06);

            m_HiphopDanceProvocationDatas = new List<GameAnimationDataModel>();
            // Standby sits at the odd positions here, unlike the ballet list. The boy list below
            // mirrors this layout slot for slot, which matters because GetDanceProvocationAnis
            // reads both hiphop lists with the same indices.
            m_HiphopDanceProvocationDatas.Add(animatorData.CA_Dance_hiphop_Provocation04);
            m_HiphopDanceProvocationDatas.Add(animatorData.CA_Dance_Standby);
            m_HiphopDanceProvocationDatas.Add(animatorData.CA_Dance_hiphop_Provocation05);
            m_HiphopDanceProvocationDatas.Add(animatorData.CA_Dance_Standby);
            m_HiphopDanceProvocationDatas.Add(animatorData.CA_Dance_hiphop_Provocation06);
            m_HiphopDanceProvocationDatas.Add(animatorData.CA_Dance_Standby);
            m_HiphopDanceProvocationDatas.Add(animatorData.CA_Dance_hiphop_Provocation07);

            m_HiphopBoyDanceProvocationDatas = new List<GameAnimationDataModel>();
            m_HiphopBoyDanceProvocationDatas.Add(animatorData.CA_Dance_hiphopboy_Provocation04);
            m_HiphopBoyDanceProvocationDatas.Add(animatorData.CA_Dance_Standby);
            m_HiphopBoyDanceProvocationDatas.Add(animatorData.CA_Dance_hiphopboy_Provocation05);
            m_HiphopBoyDanceProvocationDatas.Add(animatorData.CA_Dance_Standby);
            m_HiphopBoyDanceProvocationDatas.Add(animatorData.CA_Dance_hiphopboy_Provocation06);
            m_HiphopBoyDanceProvocationDatas.Add(animatorData.CA_Dance_Standby);
            m_HiphopBoyDanceProvocationDatas.Add(animatorData.CA_Dance_hiphopboy_Provocation07);

            //Entrance
            m_BalletEntranceDatas = new List<GameAnimationDataModel>();
            // The ballet entrance list has exactly three clips, so GetEntranceAnis always returns
            // all three of them in a random order.
            m_BalletEntranceDatas.Add(animatorData.CA_Dance_ballet_Provocation04);
            m_BalletEntranceDatas.Add(animatorData.CA_Dance_ballet_Provocation05);
            m_BalletEntranceDatas.Add(animatorData.CA_Dance_ballet_Provocation06);

            m_HiphopEntranceDatas = new List<GameAnimationDataModel>();
            m_HiphopEntranceDatas.Add(animatorData.CA_Dance_hiphop_Provocation04);
            m_HiphopEntranceDatas.Add(animatorData.CA_Dance_hiphop_Provocation05);
            m_HiphopEntranceDatas.Add(animatorData.CA_Dance_hiphop_Provocation06);
            m_HiphopEntranceDatas.Add(animatorData.CA_Dance_hiphop_Provocation07);

            m_HiphopBoyEntranceDatas = new List<GameAnimationDataModel>();
            m_HiphopBoyEntranceDatas.Add(animatorData.CA_Dance_hiphopboy_Provocation04);
            m_HiphopBoyEntranceDatas.Add(animatorData.CA_Dance_hiphopboy_Provocation05);
            m_HiphopBoyEntranceDatas.Add(animatorData.CA_Dance_hiphopboy_Provocation06);
            m_HiphopBoyEntranceDatas.Add(animatorData.CA_Dance_hiphopboy_Provocation07);

            //WIN
            m_WinAnis = new Dictionary<GameRoleID, GameDanceAniData>();
            tData = new GameDanceAniData(
                animatorData.CA_Dance_ballet01_Win,
                animatorData.CA_Dance_ballet02_Win,
                animatorData.CA_Dance_ballet03_Win,
                animatorData.CA_Dance_ballet01_Win,
                animatorData.CA_Dance_ballet02_Win,
                animatorData.CA_Dance_ballet03_Win);
            m_WinAnis.Add(GameRoleID.Ballet, tData);
            // Win and lose sets for hiphop repeat clips. The girls half uses hiphop03 twice and
            // the boy half uses hiphop02 in all three slots.
            tData = new GameDanceAniData(
                animatorData.CA_Dance_hiphop01_Win,
                animatorData.CA_Dance_hiphop03_Win,
                animatorData.CA_Dance_hiphop03_Win,
                animatorData.CA_Dance_hiphop02_Win,
                animatorData.CA_Dance_hiphop02_Win,
                animatorData.CA_Dance_hiphop02_Win);
            m_WinAnis.Add(GameRoleID.HipHop, tData);
            //Lose
            m_LoseAnis = new Dictionary<GameRoleID, GameDanceAniData>();
            GameDanceAniData tLoseData = new GameDanceAniData(
                animatorData.CA_Dance_ballet01_Lose,
                animatorData.CA_Dance_ballet02_Lose,
                animatorData.CA_Dance_ballet03_Lose,
                animatorData.CA_Dance_ballet01_Lose,
                animatorData.CA_Dance_ballet02_Lose,
                animatorData.CA_Dance_ballet03_Lose);
            m_LoseAnis.Add(GameRoleID.Ballet, tLoseData);
            tLoseData = new GameDanceAniData(
                animatorData.CA_Dance_hiphop01_Lose,
                animatorData.CA_Dance_hiphop03_Lose,
                animatorData.CA_Dance_hiphop03_Lose,
                animatorData.CA_Dance_hiphop02_Lose,
                animatorData.CA_Dance_hiphop02_Lose,
                animatorData.CA_Dance_hiphop02_Lose);
            m_LoseAnis.Add(GameRoleID.HipHop, tLoseData);

            // Only Ballet and HipHop have camera paths here, just as only they have entries in
            // m_CombinationAnis, m_WinAnis and m_LoseAnis. Looking up Boy or None in any of these
            // throws KeyNotFoundException.
            m_CombinationAniPaths = new Dictionary<GameRoleID, string>();
            m_CombinationAniPaths.Add(GameRoleID.Ballet, "Camera/camera@ballet_combination_01");
            m_CombinationAniPaths.Add(GameRoleID.HipHop, "Camera/camera@hiphop_combination_01");

            m_EntranceAniPaths = new Dictionary<GameRoleID, string>();
            m_EntranceAniPaths.Add(GameRoleID.Ballet, "Camera/camera@ballet_entrance");
            m_EntranceAniPaths.Add(GameRoleID.HipHop, "Camera/camera@hiphop_entrance");

            // InitSkillsData reads animatorData, so it must stay after the fetch at the top of
            // this method. InitStageItemData needs nothing from here and is simply run at this
            // point.
            this.InitStageItemData();
            this.InitSkillsData();
        }

        private Dictionary<GameRoleID, GameDanceAniData> m_CombinationAnis;
        private Dictionary<GameRoleID, List<GameDanceAniData>> m_EntranceAnis;
        private Dictionary<GameRoleID, GameDanceAniData> m_WinAnis;
        private Dictionary<GameRoleID, GameDanceAniData> m_LoseAnis;

        private Dictionary<GameRoleID, string> m_CombinationAniPaths;

        /// <summary>
        /// Returns the object stored at init rather than a new one, and only for Ballet or HipHop.
        /// </summary>
        public GameDanceAniData GetCombinationAniData(GameRoleID pRoleID)
        {
            return m_CombinationAnis[pRoleID];
        }

        public string GetCombinationCameraAniPath(GameRoleID pRoleID)
        {
            return m_CombinationAniPaths[pRoleID];
        }

        private Dictionary<GameRoleID, string> m_EntranceAniPaths;

        private List<GameAnimationDataModel> m_BalletProvocationDatas;
        private List<GameAnimationDataModel> m_HiphopProvocationDatas;
        private List<GameAnimationDataModel> m_HiphopBoyProvocationDatas;

        private List<GameAnimationDataModel> m_BalletDanceProvocationDatas;
        private List<GameAnimationDataModel> m_HiphopDanceProvocationDatas;
        private List<GameAnimationDataModel> m_HiphopBoyDanceProvocationDatas;

        private List<GameAnimationDataModel> m_BalletEntranceDatas;
        private List<GameAnimationDataModel> m_HiphopEntranceDatas;
        private List<GameAnimationDataModel> m_HiphopBoyEntranceDatas;

        /// <summary>
        /// Picks three different indices. A is uniform. B is drawn again and, if it equals A, moved
        /// to the next index with wrap-around. C is redrawn until it differs from both. Example
        /// with 6 ballet clips: A=5, B=5 becomes B=0, then C is redrawn while it is 5 or 0. The
        /// lists need at least three entries, or the while loop never ends. A new object is built
        /// on every call.
        /// </summary>
        public GameDanceAniData GetProvocationAnis(GameRoleID pRoleID)
        {
            int tRandomIndexA = 0;
            int tRandomIndexB = 0;
            int tRandomIndexC = 0;
            GameDanceAniData tOut;
            if (pRoleID == GameRoleID.Ballet)
            {
                tRandomIndexA = UnityEngine.Random.Range(0, this.m_BalletProvocationDatas.Count);
                tRandomIndexB = UnityEngine.Random.Range(0, this.m_BalletProvocationDatas.Count);
                if (tRandomIndexB == tRandomIndexA)
                {
                    // The bump makes B slightly more likely to be A+1 than any other index. A+1
                    // gets its own share of draws plus every collision with A.
                    tRandomIndexB = tRandomIndexB + 1 == m_BalletProvocationDatas.Count ? 0 : tRandomIndexB + 1;
                }
                tRandomIndexC = UnityEngine.Random.Range(0, this.m_BalletProvocationDatas.Count);
                while (tRandomIndexC == tRandomIndexA || tRandomIndexC == tRandomIndexB)
                {
                    tRandomIndexC = UnityEngine.Random.Range(0, this.m_BalletProvocationDatas.Count);
                }
                tOut = new GameDanceAniData(
                    m_BalletProvocationDatas[tRandomIndexA],
                    m_BalletProvocationDatas[tRandomIndexB],
                    m_BalletProvocationDatas[tRandomIndexC],
                    m_BalletProvocationDatas[tRandomIndexA],
                    m_BalletProvocationDatas[tRandomIndexB],
                    m_BalletProvocationDatas[tRandomIndexC]);
            }
            else
            {
                // Every non-Ballet role, Boy included, uses the hiphop lists. The indices come
                // from the girls list count and are reused on the boy list, so the boy list must
                // be at least as long.
                tRandomIndexA = UnityEngine.Random.Range(0, this.m_HiphopProvocationDatas.Count);
                tRandomIndexB = UnityEngine.Random.Range(0, this.m_HiphopProvocationDatas.Count);
                if (tRandomIndexB == tRandomIndexA)
                {
                    tRandomIndexB = tRandomIndexB + 1 == m_HiphopProvocationDatas.Count ? 0 : tRandomIndexB + 1;
                }
                tRandomIndexC = UnityEngine.Random.Range(0, this.m_HiphopProvocationDatas.Count);
                while (tRandomIndexC == tRandomIndexA || tRandomIndexC == tRandomIndexB)
                {
                    tRandomIndexC = UnityEngine.Random.Range(0, this.m_HiphopProvocationDatas.Count);
                }
                tOut = new GameDanceAniData(m_HiphopProvocationDatas[tRandomIndexA],
                    m_HiphopProvocationDatas[tRandomIndexB],
                    m_HiphopProvocationDatas[tRandomIndexC],
                    m_HiphopBoyProvocationDatas[tRandomIndexA],
                    m_HiphopBoyProvocationDatas[tRandomIndexB],
                    m_HiphopBoyProvocationDatas[tRandomIndexC]);
            }
            return tOut;
        }

        /// <summary>
        /// Uses the same three-distinct-index selection as GetProvocationAnis, applied to the
        /// dance-provocation lists. Those lists contain Standby at several positions, so distinct
        /// indices do not guarantee distinct clips.
        /// </summary>
        public GameDanceAniData GetDanceProvocationAnis(GameRoleID pRoleID)
        {
            int tRandomIndexA = 0;
            int tRandomIndexB = 0;
            int tRandomIndexC = 0;
            GameDanceAniData tOut;
            if (pRoleID == GameRoleID.Ballet)
            {
                tRandomIndexA = UnityEngine.Random.Range(0, this.m_BalletDanceProvocationDatas.Count);
                tRandomIndexB = UnityEngine.Random.Range(0, this.m_BalletDanceProvocationDatas.Count);
                if (tRandomIndexB == tRandomIndexA)
                {
                    tRandomIndexB = tRandomIndexB + 1 == m_BalletDanceProvocationDatas.Count ? 0 : tRandomIndexB + 1;
                }
                tRandomIndexC = UnityEngine.Random.Range(0, this.m_BalletDanceProvocationDatas.Count);
                while (tRandomIndexC == tRandomIndexA || tRandomIndexC == tRandomIndexB)
                {
                    tRandomIndexC = UnityEngine.Random.Range(0, this.m_BalletDanceProvocationDatas.Count);
                }
                tOut = new GameDanceAniData(
                    m_BalletDanceProvocationDatas[tRandomIndexA],
                    m_BalletDanceProvocationDatas[tRandomIndexB],
                    m_BalletDanceProvocationDatas[tRandomIndexC],
                    m_BalletDanceProvocationDatas[tRandomIndexA],
                    m_BalletDanceProvocationDatas[tRandomIndexB],
                    m_BalletDanceProvocationDatas[tRandomIndexC]);
            }
            else
            {
                tRandomIndexA = UnityEngine.Random.Range(0, this.m_HiphopDanceProvocationDatas.Count);
                tRandomIndexB = UnityEngine.Random.Range(0, this.m_HiphopDanceProvocationDatas.Count);
                if (tRandomIndexB == tRandomIndexA)
                {
                    tRandomIndexB = tRandomIndexB + 1 == m_HiphopDanceProvocationDatas.Count ? 0 : tRandomIndexB + 1;
                }
                tRandomIndexC = UnityEngine.Random.Range(0, this.m_HiphopDanceProvocationDatas.Count);
                while (tRandomIndexC == tRandomIndexA || tRandomIndexC == tRandomIndexB)
                {
                    tRandomIndexC = UnityEngine.Random.Range(0, this.m_HiphopDanceProvocationDatas.Count);
                }
                tOut = new GameDanceAniData(m_HiphopDanceProvocationDatas[tRandomIndexA],
                    m_HiphopDanceProvocationDatas[tRandomIndexB],
                    m_HiphopDanceProvocationDatas[tRandomIndexC],
                    m_HiphopBoyDanceProvocationDatas[tRandomIndexA],
                    m_HiphopBoyDanceProvocationDatas[tRandomIndexB],
                    m_HiphopBoyDanceProvocationDatas[tRandomIndexC]);
            }
            return tOut;
        }

        /// <summary>
        /// The same selection again, over the entrance lists. With 3 ballet clips, B and C are
        /// forced to the two indices A did not take. With 4 hiphop clips, exactly one clip is left
        /// out each call.
        /// </summary>
        public GameDanceAniData GetEntranceAnis(GameRoleID pRoleID)
        {
            int tRandomIndexA = 0;
            int tRandomIndexB = 0;
            int tRandomIndexC = 0;
            GameDanceAniData tOut;
            if (pRoleID == GameRoleID.Ballet)
            {
                tRandomIndexA = UnityEngine.Random.Range(0, this.m_BalletEntranceDatas.Count);
                tRandomIndexB = UnityEngine.Random.Range(0, this.m_BalletEntranceDatas.Count);
                if (tRandomIndexB == tRandomIndexA)
                {
                    tRandomIndexB = tRandomIndexB + 1 == m_BalletEntranceDatas.Count ? 0 : tRandomIndexB + 1;
                }
                tRandomIndexC = UnityEngine.Random.Range(0, this.m_BalletEntranceDatas.Count);
                while (tRandomIndexC == tRandomIndexA || tRandomIndexC == tRandomIndexB)
                {
                    tRandomIndexC = UnityEngine.Random.Range(0, this.m_BalletEntranceDatas.Count);
                }
                tOut = new GameDanceAniData(
                    m_BalletEntranceDatas[tRandomIndexA],
                    m_BalletEntranceDatas[tRandomIndexB],
                    m_BalletEntranceDatas[tRandomIndexC],
                    m_BalletEntranceDatas[tRandomIndexA],
                    m_BalletEntranceDatas[tRandomIndexB],
                    m_BalletEntranceDatas[tRandomIndexC]);
            }
            else
            {
                tRandomIndexA = UnityEngine.Random.Range(0, this.m_HiphopEntranceDatas.Count);
                tRandomIndexB = UnityEngine.Random.Range(0, this.m_HiphopEntranceDatas.Count);
                if (tRandomIndexB == tRandomIndexA)
                {
                    tRandomIndexB = tRandomIndexB + 1 == m_HiphopEntranceDatas.Count ? 0 : tRandomIndexB + 1;
                }
                tRandomIndexC = UnityEngine.Random.Range(0, this.m_HiphopEntranceDatas.Count);
                while (tRandomIndexC == tRandomIndexA || tRandomIndexC == tRandomIndexB)
                {
                    tRandomIndexC = UnityEngine.Random.Range(0, this.m_HiphopEntranceDatas.Count);
                }
                tOut = new GameDanceAniData(m_HiphopEntranceDatas[tRandomIndexA],
                    m_HiphopEntranceDatas[tRandomIndexB],
                    m_HiphopEntranceDatas[tRandomIndexC],
                    m_HiphopBoyEntranceDatas[tRandomIndexA],
                    m_HiphopBoyEntranceDatas[tRandomIndexB],
                    m_HiphopBoyEntranceDatas[tRandomIndexC]);
            }
            return tOut;
        }

        public string GetEntranceCameraAniPath(GameRoleID pRoleID)
        {
            return m_EntranceAniPaths[pRoleID];
        }

        public GameDanceAniData GetWinAnis(GameRoleID pRoleID)
        {
            return m_WinAnis[pRoleID];
        }

        public GameDanceAniData GetLoseAnis(GameRoleID pRoleID)
        {
            return m_LoseAnis[pRoleID];
        }
        #endregion
        
        #region FTUE data

        public int GymHardLevel = 0;

        /// <summary>
        /// These RV flags feed the score properties below, and CleanGLD resets all three together.
        /// </summary>
        public bool DURVUsed = false;
        public bool FitnessRVUsed = false;
        public bool DanceRVUsed = false;


        /// <summary>
        /// Each read draws a new base of 50 to 74, adds 20 if DURVUsed and 30 if SPA or AllItems is
        /// purchased, then caps the total at 100. Two reads can differ, so callers should keep the
        /// value they show. Example: base 62 with both bonuses is 112, returned as 100. With both
        /// bonuses the result is always 100, since the lowest total is exactly 100.
        /// </summary>
        public int PlayerDUScore
        {
            get
            {
                int tBonus = 0;
                if (DURVUsed)
                {
                    tBonus += DURVBonus;
                }
                if (StoreControl.IsPurchased(TallenorStoreID.SPA) || StoreControl.IsPurchased(TallenorStoreID.AllItems))
                {
                    tBonus += DUIAPBonus;
                }
                return Mathf.Min(ShowFactor, UnityEngine.Random.Range(MinFreeScore, MaxFreeScore) + tBonus);
            }
        }

        /// <summary>
        /// Returns 0 unless FitnessRVUsed is set, so a Doctor purchase alone still scores 0.
        /// Otherwise the score is a base of 50 to 74, plus 30 if Doctor is purchased, capped at
        /// 100. Example: RV used, Doctor bought, base 73 gives 103, returned as 100.
        /// </summary>
        public int PlayerFitnessScore
        {
            get
            {
                int tBonus = 0;
                if (StoreControl.IsPurchased(TallenorStoreID.Doctor))
                {
                    tBonus += FitnessIAPBonus;
                }
                if (FitnessRVUsed)
                {
                    return Mathf.Min(ShowFactor, UnityEngine.Random.Range(MinFreeScore, MaxFreeScore) + tBonus);
                }
                else
                {
                    return 0;
                }
                
            }
        }

        /// <summary>
        /// Any one of Dancepack, Allmoves or Dancetime grants the single 30 bonus, and owning
        /// several does not stack. Example: RV used, no purchase, base 55 gives 55 + 20 = 75.
        /// </summary>
        public int PlayerDanceScore
        {
            get
            {
                int tBonus = 0;
                if (DanceRVUsed)
                {
                    tBonus += DanceRVBonus;
                }
                if (StoreControl.IsPurchased(TallenorStoreID.Dancepack) || StoreControl.IsPurchased(TallenorStoreID.Allmoves) || StoreControl.IsPurchased(TallenorStoreID.Dancetime))
                {
                    tBonus += DanceIAPBonus;
                }
                return Mathf.Min(ShowFactor, UnityEngine.Random.Range(MinFreeScore, MaxFreeScore) + tBonus);
            }
        }
        #endregion

        #region dance stage data
        /// <summary>
        /// Clears the dictionary before re-running InitStageItemData, because that method uses
        /// Dictionary.Add, which throws on an existing key. The rebuild creates fresh item objects,
        /// dropping any m_Select or other changes made to the old ones. It needs the dictionary to
        /// exist already, or Clear throws.
        /// </summary>
        public void ResetStageItemData()
        {
            m_StageCategoryItemList.Clear();
            this.InitStageItemData();
        }

        private Dictionary<DanceStageCategory, List<GameDanceStageItemData>> m_StageCategoryItemList;

        /// <summary>
        /// Builds the decoration catalogue. Audio, BG, Floor and Lights each get five items at
        /// indices 0 to 4, with lock types Non, RV, Non, RV, IAP and item 0 preselected. In every
        /// list, m_Index equals the item's position.
        /// </summary>
        private void InitStageItemData()
        {
            // The dictionary is created only once; later runs refill the same instance after
            // ResetStageItemData has cleared it.
            if (m_StageCategoryItemList == null)
            {
                m_StageCategoryItemList = new Dictionary<DanceStageCategory, List<GameDanceStageItemData>>();
            }

            List<GameDanceStageItemData> tAudioData = new List<GameDanceStageItemData>();
            GameDanceStageItemData tData = new GameDanceStageItemData();
            tData.m_Index = 0;
            tData.CategoryID = DanceStageCategory.DanceStage_Audio;
            tData.m_IconPath = "item/dance_01_ornament";
            tData.m_TargetObjPath = "dance_decoration_01";
            tData.m_LockType = TallenorLockType.Non;
            tData.m_Select = true;
            tAudioData.Add(tData);

            tData = new GameDanceStageItemData();
            tData.m_Index = 1;
            tData.CategoryID = DanceStageCategory.DanceStage_Audio;
            tData.m_IconPath = "item/dance_02_ornament";
            tData.m_TargetObjPath = "dance_decoration_02";
            tData.m_LockType = TallenorLockType.RV;
            tAudioData.Add(tData);

            tData = new GameDanceStageItemData();
            tData.m_Index = 2;
            tData.CategoryID = DanceStageCategory.DanceStage_Audio;
            tData.m_IconPath = "item/dance_03_ornament";
            tData.m_TargetObjPath = "dance_decoration_03";
            tData.m_LockType = TallenorLockType.Non;
            tAudioData.Add(tData);

            tData = new GameDanceStageItemData();
            tData.m_Index = 3;
            tData.CategoryID = DanceStageCategory.DanceStage_Audio;
            tData.m_IconPath = "item/dance_04_ornament";
            tData.m_TargetObjPath = "dance_decoration_04";
            tData.m_LockType = TallenorLockType.RV;
            tAudioData.Add(tData);

            tData = new GameDanceStageItemData();
            tData.m_Index = 4;
            tData.CategoryID = DanceStageCategory.DanceStage_Audio;
            tData.m_IconPath = "item/dance_05_ornament";
            tData.m_TargetObjPath = "dance_decoration_05";
            tData.m_LockType = TallenorLockType.IAP;
            tAudioData.Add(tData);

            m_StageCategoryItemList.Add(DanceStageCategory.DanceStage_Audio, tAudioData);

            List<GameDanceStageItemData> tBGData = new List<GameDanceStageItemData>();
            tData = new GameDanceStageItemData();
            tData.m_Index = 0;
            tData.CategoryID = DanceStageCategory.DanceStage_BG;
            tData.m_IconPath = "item/wall_001";
            tData.m_TargetObjPath = "dance_background_01";
            tData.m_LockType = TallenorLockType.Non;
            tData.m_Select = true;
            tBGData.Add(tData);

            tData = new GameDanceStageItemData();
            tData.m_Index = 1;
            tData.CategoryID = DanceStageCategory.DanceStage_BG;
            tData.m_IconPath = "item/wall_002";
            tData.m_TargetObjPath = "dance_background_02";
            tData.m_LockType = TallenorLockType.RV;
            tBGData.Add(tData);

            tData = new GameDanceStageItemData();
            tData.m_Index = 2;
            tData.CategoryID = DanceStageCategory.DanceStage_BG;
            tData.m_IconPath = "item/wall_003";
            tData.m_TargetObjPath = "dance_background_03";
            tData.m_LockType = TallenorLockType.Non;
            tBGData.Add(tData);

            tData = new GameDanceStageItemData();
            tData.m_Index = 3;
            tData.CategoryID = DanceStageCategory.DanceStage_BG;
            tData.m_IconPath = "item/wall_004";
            tData.m_TargetObjPath = "dance_background_04";
            tData.m_LockType = TallenorLockType.RV;
            tBGData.Add(tData);

            tData = new GameDanceStageItemData();
            tData.m_Index = 4;
            tData.CategoryID = DanceStageCategory.DanceStage_BG;
            tData.m_IconPath = "item/wall_005";
            tData.m_TargetObjPath = "dance_background_05";
            tData.m_LockType = TallenorLockType.IAP;
            tBGData.Add(tData);

            m_StageCategoryItemList.Add(DanceStageCategory.DanceStage_BG, tBGData);

            List<GameDanceStageItemData> tFloorData = new List<GameDanceStageItemData>();
            tData = new GameDanceStageItemData();
            tData.m_Index = 0;
            tData.CategoryID = DanceStageCategory.DanceStage_Floor;
            tData.m_IconPath = "item/stage_001";
            tData.m_TargetObjPath = "dance_floor_01";
            tData.m_LockType = TallenorLockType.Non;
            tData.m_Select = true;
            tFloorData.Add(tData);

            tData = new GameDanceStageItemData();
            tData.m_Index = 1;
            tData.CategoryID = DanceStageCategory.DanceStage_Floor;
            tData.m_IconPath = "item/stage_002";
            tData.m_TargetObjPath = "dance_floor_02";
            tData.m_LockType = TallenorLockType.RV;
            tFloorData.Add(tData);

            tData = new GameDanceStageItemData();
            tData.m_Index = 2;
            tData.CategoryID = DanceStageCategory.DanceStage_Floor;
            tData.m_IconPath = "item/stage_003";
            tData.m_TargetObjPath = "dance_floor_03";
            tData.m_LockType = TallenorLockType.Non;
            tFloorData.Add(tData);

            tData = new GameDanceStageItemData();
            tData.m_Index = 3;
            tData.CategoryID = DanceStageCategory.DanceStage_Floor;
            tData.m_IconPath = "item/stage_004";
            tData.m_TargetObjPath = "dance_floor_04";
            tData.m_LockType = TallenorLockType.RV;
            tFloorData.Add(tData);

            tData = new GameDanceStageItemData();
            tData.m_Index = 4;
            tData.CategoryID = DanceStageCategory.DanceStage_Floor;
            tData.m_IconPath = "item/stage_005";
            tData.m_TargetObjPath = "dance_floor_05";
            tData.m_LockType = TallenorLockType.IAP;
            tFloorData.Add(tData);

            m_StageCategoryItemList.Add(DanceStageCategory.DanceStage_Floor, tFloorData);

            List<GameDanceStageItemData> tLightData = new List<GameDanceStageItemData>();
            tData = new GameDanceStageItemData();
            tData.m_Index = 0;
            tData.CategoryID = DanceStageCategory.DanceStage_Lights;
            tData.m_IconPath = "item/light_001";
            tData.m_TargetObjPath = "light_01";
            tData.m_LockType = TallenorLockType.Non;
            tData.m_Select = true;
            tLightData.Add(tData);

            tData = new GameDanceStageItemData();
            tData.m_Index = 1;
            tData.CategoryID = DanceStageCategory.DanceStage_Lights;
            tData.m_IconPath = "item/light_002";
            tData.m_TargetObjPath = "light_02";
            tData.m_LockType = TallenorLockType.RV;
            tLightData.Add(tData);

            tData = new GameDanceStageItemData();
            tData.m_Index = 2;
            tData.CategoryID = DanceStageCategory.DanceStage_Lights;
            tData.m_IconPath = "item/light_003";
            tData.m_TargetObjPath = "light_03";
            tData.m_LockType = TallenorLockType.Non;
            tLightData.Add(tData);

            tData = new GameDanceStageItemData();
            tData.m_Index = 3;
            tData.CategoryID = DanceStageCategory.DanceStage_Lights;
            tData.m_IconPath = "item/light_004";
            tData.m_TargetObjPath = "light_04";
            tData.m_LockType = TallenorLockType.RV;
            tLightData.Add(tData);

            tData = new GameDanceStageItemData();
            tData.m_Index = 4;
            tData.CategoryID = DanceStageCategory.DanceStage_Lights;
            tData.m_IconPath = "item/light_005";
            tData.m_TargetObjPath = "light_05";
            tData.m_LockType = TallenorLockType.IAP;
            tLightData.Add(tData);

            m_StageCategoryItemList.Add(DanceStageCategory.DanceStage_Lights, tLightData);

            // Music has six items. Index 0 has an empty target path and is not preselected. Index
            // 1 is the preselected default. Indices 1 to 5 point to hiphop dance tracks 01 to 05
            // whatever the current role.
            List<GameDanceStageItemData> tMusicData = new List<GameDanceStageItemData>();

            tData = new GameDanceStageItemData();
            tData.m_Index = 0;
            tData.CategoryID = DanceStageCategory.DanceStage_Musics;
            tData.m_IconPath = "item/stage_applemusic";
            tData.m_TargetObjPath = string.Empty;
            tData.m_LockType = TallenorLockType.Non;
            tMusicData.Add(tData);

            tData = new GameDanceStageItemData();
            tData.m_Index = 1;
            tData.CategoryID = DanceStageCategory.DanceStage_Musics;
            tData.m_IconPath = "item/music_001";
            tData.m_TargetObjPath = "bgm/hiphop_theatre_dance_music_01";
            tData.m_LockType = TallenorLockType.Non;
            tData.m_Select = true;
            tMusicData.Add(tData);

            tData = new GameDanceStageItemData();
            tData.m_Index = 2;
            tData.CategoryID = DanceStageCategory.DanceStage_Musics;
            tData.m_IconPath = "item/music_002";
            tData.m_TargetObjPath = "bgm/hiphop_theatre_dance_music_02";
            tData.m_LockType = TallenorLockType.RV;
            tMusicData.Add(tData);

            tData = new GameDanceStageItemData();
            tData.m_Index = 3;
            tData.CategoryID = DanceStageCategory.DanceStage_Musics;
            tData.m_IconPath = "item/music_003";
            tData.m_TargetObjPath = "bgm/hiphop_theatre_dance_music_03";
            tData.m_LockType = TallenorLockType.Non;
            tMusicData.Add(tData);

            tData = new GameDanceStageItemData();
            tData.m_Index = 4;
            tData.CategoryID = DanceStageCategory.DanceStage_Musics;
            tData.m_IconPath = "item/music_004";
            tData.m_TargetObjPath = "bgm/hiphop_theatre_dance_music_04";
            tData.m_LockType = TallenorLockType.RV;
            tMusicData.Add(tData);

            tData = new GameDanceStageItemData();
            tData.m_Index = 5;
            tData.CategoryID = DanceStageCategory.DanceStage_Musics;
            tData.m_IconPath = "item/music_005";
            tData.m_TargetObjPath = "bgm/hiphop_theatre_dance_music_05";
            tData.m_LockType = TallenorLockType.IAP;
            tMusicData.Add(tData);

            m_StageCategoryItemList.Add(DanceStageCategory.DanceStage_Musics, tMusicData);
        }

        /// <summary>
        /// The index is placed after a literal 0, so index 3 gives ..._music_03 but index 10 gives
        /// ..._music_010; only 1 to 9 produce the two-digit form. Ballet, Boy and None all get the
        /// ballet path and only HipHop gets the hiphop one. The initial value is always
        /// overwritten.
        /// </summary>
        public string GetDanceAudioID(GameRoleID roleID, int index)
        {
            string tAudioID = "bgm/hiphop_theatre_dance_music_01";
            if (roleID == GameRoleID.HipHop)
            {
                tAudioID = string.Format("bgm/hiphop_theatre_dance_music_0{0}", index);
            }
            else
            {
                tAudioID = string.Format("bgm/ballet_theatre_dance_music_0{0}", index);
            }
            return tAudioID;
        }

        /// <summary>
        /// Returns the stored list itself, or null for a category InitStageItemData did not build,
        /// so callers must check for null.
        /// </summary>
        public List<GameDanceStageItemData> GetItemList(DanceStageCategory category)
        {
            if (this.m_StageCategoryItemList.ContainsKey(category))
            {
                return m_StageCategoryItemList[category];
            }
            return null;
        }
        #endregion

        #region skills
        /// <summary>
        /// Public and writable. Only Ballet and HipHop keys are added.
        /// </summary>
        public Dictionary<GameRoleID, List<GameSkillsData>> m_DanceSkills;

        /// <summary>
        /// Ballet gets 20 skills, at indices 0 to 19, each wrapping one clip and lasting 8.83
        /// seconds. HipHop gets 16, at indices 0 to 15, each lasting 9 seconds. In both lists
        /// m_Index equals the list position, and the icon and camera path numbers are that index
        /// plus one.
        /// </summary>
        private void InitSkillsData()
        {
            this.m_DanceSkills = new Dictionary<GameRoleID, List<GameSkillsData>>();
            List<GameSkillsData> tBalletDanceSkills = new List<GameSkillsData>();

            #region Ballet
            GameSkillsData tData = new GameSkillsData();
            tData.m_Index = 0;
            tData.m_IconPath = "dance_ballet_01";
            tData.m_TargetAnis = new GameDanceAniData(animatorData.CA_Dance_Ballet_01);
            tData.m_AniTime = 8.83f;
            tData.m_LockType = TallenorLockType.Non;
            tData.m_AniCameraPath = "Camera/camera@ballet_dance_001";
            tBalletDanceSkills.Add(tData);

            tData = new GameSkillsData();
            tData.m_Index = 1;
            tData.m_IconPath = "dance_ballet_02";
            tData.m_TargetAnis = new GameDanceAniData(animatorData.CA_Dance_Ballet_02);
            tData.m_AniTime = 8.83f;
            tData.m_LockType = TallenorLockType.RV;
            tData.m_AniCameraPath = "Camera/camera@ballet_dance_002";
            tBalletDanceSkills.Add(tData);

            tData = new GameSkillsData();
            tData.m_Index = 2;
            tData.m_IconPath = "dance_ballet_03";
            tData.m_TargetAnis = new GameDanceAniData(animatorData.CA_Dance_Ballet_03);
            tData.m_AniTime = 8.83f;
            tData.m_LockType = TallenorLockType.IAP;
            tData.m_AniCameraPath = "Camera/camera@ballet_dance_003";
            tBalletDanceSkills.Add(tData);

            tData = new GameSkillsData();
            tData.m_Index = 3;
            tData.m_IconPath = "dance_ballet_04";
            tData.m_TargetAnis = new GameDanceAniData(animatorData.CA_Dance_Ballet_04);
            tData.m_AniTime = 8.83f;
            tData.m_LockType = TallenorLockType.Non;
            tData.m_AniCameraPath = "Camera/camera@ballet_dance_004";
            tBalletDanceSkills.Add(tData);

            tData = new GameSkillsData();
            tData.m_Index = 4;
            tData.m_IconPath = "dance_ballet_05";
            tData.m_TargetAnis = new GameDanceAniData(animatorData.CA_Dance_Ballet_05);
            tData.m_AniTime = 8.83f;
            tData.m_LockType = TallenorLockType.Non;
            tData.m_AniCameraPath = "Camera/camera@ballet_dance_005";
            tBalletDanceSkills.Add(tData);

            tData = new GameSkillsData();
            tData.m_Index = 5;
            tData.m_IconPath = "dance_ballet_06";
            tData.m_TargetAnis = new GameDanceAniData(animatorData.CA_Dance_Ballet_06);
            tData.m_AniTime = 8.83f;
            tData.m_LockType = TallenorLockType.RV;
            tData.m_AniCameraPath = "Camera/camera@ballet_dance_006";
            tBalletDanceSkills.Add(tData);

            tData = new GameSkillsData();
            tData.m_Index = 6;
            tData.m_IconPath = "dance_ballet_07";
            tData.m_TargetAnis = new GameDanceAniData(animatorData.CA_Dance_Ballet_07);
            tData.m_AniTime = 8.83f;
            tData.m_LockType = TallenorLockType.IAP;
            tData.m_AniCameraPath = "Camera/camera@ballet_dance_007";
            tBalletDanceSkills.Add(tData);

            tData = new GameSkillsData();
            tData.m_Index = 7;
            tData.m_IconPath = "dance_ballet_08";
            tData.m_TargetAnis = new GameDanceAniData(animatorData.CA_Dance_Ballet_08);
            tData.m_AniTime = 8.83f;
            tData.m_LockType = TallenorLockType.Non;
            tData.m_AniCameraPath = "Camera/camera@ballet_dance_008";
            tBalletDanceSkills.Add(tData);

            tData = new GameSkillsData();
            tData.m_Index = 8;
            tData.m_IconPath = "dance_ballet_09";
            tData.m_TargetAnis = new GameDanceAniData(animatorData.CA_Dance_Ballet_09);
            tData.m_AniTime = 8.83f;
            tData.m_LockType = TallenorLockType.RV;
            tData.m_AniCameraPath = "Camera/camera@ballet_dance_009";
            tBalletDanceSkills.Add(tData);

            tData = new GameSkillsData();
            tData.m_Index = 9;
            tData.m_IconPath = "dance_ballet_10";
            tData.m_TargetAnis = new GameDanceAniData(animatorData.CA_Dance_Ballet_10);
            tData.m_AniTime = 8.83f;
            tData.m_LockType = TallenorLockType.IAP;
            tData.m_AniCameraPath = "Camera/camera@ballet_dance_010";
            tBalletDanceSkills.Add(tData);

            tData = new GameSkillsData();
            tData.m_Index = 10;
            tData.m_IconPath = "dance_ballet_11";
            tData.m_TargetAnis = new GameDanceAniData(animatorData.CA_Dance_Ballet_11);
            tData.m_AniTime = 8.83f;
            tData.m_LockType = TallenorLockType.IAP;
            tData.m_AniCameraPath = "Camera/camera@ballet_dance_011";
            tBalletDanceSkills.Add(tData);

            tData = new GameSkillsData();
            tData.m_Index = 11;
            tData.m_IconPath = "dance_ballet_12";
            tData.m_TargetAnis = new GameDanceAniData(animatorData.CA_Dance_Ballet_12);
            tData.m_AniTime = 8.83f;
            tData.m_LockType = TallenorLockType.RV;
            tData.m_AniCameraPath = "Camera/camera@ballet_dance_012";
            tBalletDanceSkills.Add(tData);

            tData = new GameSkillsData();
            tData.m_Index = 12;
            tData.m_IconPath = "dance_ballet_13";
            tData.m_TargetAnis = new GameDanceAniData(animatorData.CA_Dance_Ballet_13);
            tData.m_AniTime = 8.83f;
            tData.m_LockType = TallenorLockType.IAP;
            tData.m_AniCameraPath = "Camera/camera@ballet_dance_013";
            tBalletDanceSkills.Add(tData);

            tData = new GameSkillsData();
            tData.m_Index = 13;
            tData.m_IconPath = "dance_ballet_14";
            tData.m_TargetAnis = new GameDanceAniData(animatorData.CA_Dance_Ballet_14);
            tData.m_AniTime = 8.83f;
            tData.m_LockType = TallenorLockType.IAP;
            tData.m_AniCameraPath = "Camera/camera@ballet_dance_014";
            tBalletDanceSkills.Add(tData);

            tData = new GameSkillsData();
            tData.m_Index = 14;
            tData.m_IconPath = "dance_ballet_15";
            tData.m_TargetAnis = new GameDanceAniData(animatorData.CA_Dance_Ballet_15);
            tData.m_AniTime = 8.83f;
            tData.m_LockType = TallenorLockType.Non;
            tData.m_AniCameraPath = "Camera/camera@ballet_dance_015";
            tBalletDanceSkills.Add(tData);

            tData = new GameSkillsData();
            tData.m_Index = 15;
            tData.m_IconPath = "dance_ballet_16";
            tData.m_TargetAnis = new GameDanceAniData(animatorData.CA_Dance_Ballet_16);
            tData.m_AniTime = 8.83f;
            tData.m_LockType = TallenorLockType.RV;
            tData.m_AniCameraPath = "Camera/camera@ballet_dance_016";
            tBalletDanceSkills.Add(tData);

            tData = new GameSkillsData();
            tData.m_Index = 16;
            tData.m_IconPath = "dance_ballet_17";
            tData.m_TargetAnis = new GameDanceAniData(animatorData.CA_Dance_Ballet_17);
            tData.m_AniTime = 8.83f;
            tData.m_LockType = TallenorLockType.IAP;
            tData.m_AniCameraPath = "Camera/camera@ballet_dance_017";
            tBalletDanceSkills.Add(tData);

            tData = new GameSkillsData();
            tData.m_Index = 17;
            tData.m_IconPath = "dance_ballet_18";
            tData.m_TargetAnis = new GameDanceAniData(animatorData.CA_Dance_Ballet_18);
            tData.m_AniTime = 8.83f;
            tData.m_LockType = TallenorLockType.IAP;
            tData.m_AniCameraPath = "Camera/camera@ballet_dance_018";
            tBalletDanceSkills.Add(tData);

            tData = new GameSkillsData();
            tData.m_Index = 18;
            tData.m_IconPath = "dance_ballet_19";
            tData.m_TargetAnis = new GameDanceAniData(animatorData.CA_Dance_Ballet_19);
            tData.m_AniTime = 8.83f;
            tData.m_LockType = TallenorLockType.IAP;
            tData.m_AniCameraPath = "Camera/camera@ballet_dance_019";
            tBalletDanceSkills.Add(tData);

            tData = new GameSkillsData();
            tData.m_Index = 19;
            tData.m_IconPath = "dance_ballet_20";
            tData.m_TargetAnis = new GameDanceAniData(animatorData.CA_Dance_Ballet_20);
            tData.m_AniTime = 8.83f;
            tData.m_LockType = TallenorLockType.IAP;
            tData.m_AniCameraPath = "Camera/camera@ballet_dance_020";
            tBalletDanceSkills.Add(tData);

            this.m_DanceSkills.Add(GameRoleID.Ballet, tBalletDanceSkills);
            #endregion
            #region hiphop
            List<GameSkillsData> tHiphopDanceSkills = new List<GameSkillsData>();
            tData = new GameSkillsData();
            tData.m_Index = 0;
            tData.m_IconPath = "dance_hiphop_01";
            // Hiphop skills use one of two forms. The six-argument form puts girls clips first and
            // boy clips last, with the second and third slot sharing one clip. The two-argument
            // form takes one girls clip and one boy clip.
            tData.m_TargetAnis = new GameDanceAniData(
                animatorData.CA_Dance_HiphopGirls_01,
                animatorData.CA_Dance_HiphopGirls_08,
                animatorData.CA_Dance_HiphopGirls_08,
                animatorData.CA_Dance_HiphopBoy_01,
                animatorData.CA_Dance_HiphopBoy_08,
                animatorData.CA_Dance_HiphopBoy_08);
            tData.m_AniTime = 9f;
            tData.m_LockType = TallenorLockType.Non;
            tData.m_AniCameraPath = "Camera/camera@hiphop_dance_001";
            tHiphopDanceSkills.Add(tData);

            tData = new GameSkillsData();
            tData.m_Index = 1;
            tData.m_IconPath = "dance_hiphop_02";
            tData.m_TargetAnis = new GameDanceAniData(
                animatorData.CA_Dance_HiphopGirls_02_a,
                animatorData.CA_Dance_HiphopGirls_02_b,
                animatorData.CA_Dance_HiphopGirls_02_b,
                animatorData.CA_Dance_HiphopBoy_02_a,
                animatorData.CA_Dance_HiphopBoy_02_b,
                animatorData.CA_Dance_HiphopBoy_02_b);
            tData.m_AniTime = 9f;
            tData.m_LockType = TallenorLockType.RV;
            tData.m_AniCameraPath = "Camera/camera@hiphop_dance_002";
            tHiphopDanceSkills.Add(tData);

            tData = new GameSkillsData();
            tData.m_Index = 2;
            tData.m_IconPath = "dance_hiphop_03";
            tData.m_LockType = TallenorLockType.IAP;
            tData.m_TargetAnis = new GameDanceAniData(
                animatorData.CA_Dance_HiphopGirls_03,
                animatorData.CA_Dance_HiphopBoy_03);
            tData.m_AniTime = 9f;
            tData.m_AniCameraPath = "Camera/camera@hiphop_dance_003";
            tHiphopDanceSkills.Add(tData);

            tData = new GameSkillsData();
            tData.m_Index = 3;
            tData.m_IconPath = "dance_hiphop_04";
            tData.m_TargetAnis = new GameDanceAniData(
                animatorData.CA_Dance_HiphopGirls_04,
                animatorData.CA_Dance_HiphopGirls_12,
                animatorData.CA_Dance_HiphopGirls_12,
                animatorData.CA_Dance_HiphopBoy_04,
                animatorData.CA_Dance_HiphopBoy_12,
                animatorData.CA_Dance_HiphopBoy_12);
            tData.m_AniTime = 9f;
            tData.m_LockType = TallenorLockType.Non;
            tData.m_AniCameraPath = "Camera/camera@hiphop_dance_004";
            tHiphopDanceSkills.Add(tData);

            tData = new GameSkillsData();
            tData.m_Index = 4;
            tData.m_IconPath = "dance_hiphop_05";
            tData.m_TargetAnis = new GameDanceAniData(
                animatorData.CA_Dance_HiphopGirls_05,
                animatorData.CA_Dance_HiphopBoy_05);
            tData.m_AniTime = 9f;
            tData.m_LockType = TallenorLockType.Non;
            tData.m_AniCameraPath = "Camera/camera@hiphop_dance_005";
            tHiphopDanceSkills.Add(tData);

            tData = new GameSkillsData();
            tData.m_Index = 5;
            tData.m_IconPath = "dance_hiphop_06";
            tData.m_TargetAnis = new GameDanceAniData(
                animatorData.CA_Dance_HiphopGirls_06,
                animatorData.CA_Dance_HiphopGirls_05,
                animatorData.CA_Dance_HiphopGirls_05,
                animatorData.CA_Dance_HiphopBoy_06,
                animatorData.CA_Dance_HiphopBoy_05,
                animatorData.CA_Dance_HiphopBoy_05);
            tData.m_AniTime = 9f;
            tData.m_LockType = TallenorLockType.RV;
            tData.m_AniCameraPath = "Camera/camera@hiphop_dance_006";
            tHiphopDanceSkills.Add(tData);

            tData = new GameSkillsData();
            tData.m_Index = 6;
            tData.m_IconPath = "dance_hiphop_07";
            tData.m_TargetAnis = new GameDanceAniData(
                animatorData.CA_Dance_HiphopGirls_07,
                animatorData.CA_Dance_HiphopGirls_11,
                animatorData.CA_Dance_HiphopGirls_11,
                animatorData.CA_Dance_HiphopBoy_07,
                animatorData.CA_Dance_HiphopBoy_11,
                animatorData.CA_Dance_HiphopBoy_11);
            tData.m_AniTime = 9f;
            tData.m_LockType = TallenorLockType.IAP;
            tData.m_AniCameraPath = "Camera/camera@hiphop_dance_007";
            tHiphopDanceSkills.Add(tData);

            tData = new GameSkillsData();
            tData.m_Index = 7;
            tData.m_IconPath = "dance_hiphop_08";
            tData.m_TargetAnis = new GameDanceAniData(
                animatorData.CA_Dance_HiphopGirls_08,
                animatorData.CA_Dance_HiphopGirls_07,
                animatorData.CA_Dance_HiphopGirls_07,
                animatorData.CA_Dance_HiphopBoy_08,
                animatorData.CA_Dance_HiphopBoy_07,
                animatorData.CA_Dance_HiphopBoy_07);
            tData.m_AniTime = 9f;
            tData.m_LockType = TallenorLockType.Non;
            tData.m_AniCameraPath = "Camera/camera@hiphop_dance_008";
            tHiphopDanceSkills.Add(tData);

            tData = new GameSkillsData();
            tData.m_Index = 8;
            tData.m_IconPath = "dance_hiphop_09";
            tData.m_TargetAnis = new GameDanceAniData(
                animatorData.CA_Dance_HiphopGirls_09,
                animatorData.CA_Dance_HiphopBoy_09);
            tData.m_AniTime = 9f;
            tData.m_LockType = TallenorLockType.RV;
            tData.m_AniCameraPath = "Camera/camera@hiphop_dance_009";
            tHiphopDanceSkills.Add(tData);

            tData = new GameSkillsData();
            tData.m_Index = 9;
            tData.m_IconPath = "dance_hiphop_10";
            tData.m_TargetAnis = new GameDanceAniData(
                animatorData.CA_Dance_HiphopGirls_10,
                animatorData.CA_Dance_HiphopBoy_10);
            tData.m_AniTime = 9f;
            tData.m_LockType = TallenorLockType.IAP;
            tData.m_AniCameraPath = "Camera/camera@hiphop_dance_010";
            tHiphopDanceSkills.Add(tData);

            tData = new GameSkillsData();
            tData.m_Index = 10;
            tData.m_IconPath = "dance_hiphop_11";
            tData.m_TargetAnis = new GameDanceAniData(
                animatorData.CA_Dance_HiphopGirls_11,
                animatorData.CA_Dance_HiphopGirls_13,
                animatorData.CA_Dance_HiphopGirls_13,
                animatorData.CA_Dance_HiphopBoy_11,
                animatorData.CA_Dance_HiphopBoy_13,
                animatorData.CA_Dance_HiphopBoy_13);
            tData.m_AniTime = 9f;
            tData.m_LockType = TallenorLockType.IAP;
            tData.m_AniCameraPath = "Camera/camera@hiphop_dance_011";
            tHiphopDanceSkills.Add(tData);

            tData = new GameSkillsData();
            tData.m_Index = 11;
            tData.m_IconPath = "dance_hiphop_12";
            tData.m_TargetAnis = new GameDanceAniData(
                animatorData.CA_Dance_HiphopGirls_12,
                animatorData.CA_Dance_HiphopBoy_12);
            tData.m_AniTime = 9f;
            tData.m_LockType = TallenorLockType.RV;
            tData.m_AniCameraPath = "Camera/camera@hiphop_dance_012";
            tHiphopDanceSkills.Add(tData);

            tData = new GameSkillsData();
            tData.m_Index = 12;
            tData.m_IconPath = "dance_hiphop_13";
            tData.m_TargetAnis = new GameDanceAniData(
                animatorData.CA_Dance_HiphopGirls_13,
                animatorData.CA_Dance_HiphopGirls_14,
                animatorData.CA_Dance_HiphopGirls_14,
                animatorData.CA_Dance_HiphopBoy_13,
                animatorData.CA_Dance_HiphopBoy_14,
                animatorData.CA_Dance_HiphopBoy_14);
            tData.m_AniTime = 9f;
            tData.m_LockType = TallenorLockType.IAP;
            tData.m_AniCameraPath = "Camera/camera@hiphop_dance_013";
            tHiphopDanceSkills.Add(tData);

            tData = new GameSkillsData();
            tData.m_Index = 13;
            tData.m_IconPath = "dance_hiphop_14";
            tData.m_TargetAnis = new GameDanceAniData(
                animatorData.CA_Dance_HiphopGirls_14,
                animatorData.CA_Dance_HiphopBoy_14);
            tData.m_AniTime = 9f;
            tData.m_LockType = TallenorLockType.IAP;
            tData.m_AniCameraPath = "Camera/camera@hiphop_dance_014";
            tHiphopDanceSkills.Add(tData);

            tData = new GameSkillsData();
            tData.m_Index = 14;
            tData.m_IconPath = "dance_hiphop_15";
            tData.m_TargetAnis = new GameDanceAniData(
                animatorData.CA_Dance_HiphopGirls_15,
                animatorData.CA_Dance_HiphopGirls_10,
                animatorData.CA_Dance_HiphopGirls_10,
                animatorData.CA_Dance_HiphopBoy_15,
                animatorData.CA_Dance_HiphopBoy_10,
                animatorData.CA_Dance_HiphopBoy_10);
            tData.m_AniTime = 9f;
            tData.m_LockType = TallenorLockType.IAP;
            tData.m_AniCameraPath = "Camera/camera@hiphop_dance_015";
            tHiphopDanceSkills.Add(tData);

            tData = new GameSkillsData();
            tData.m_Index = 15;
            tData.m_IconPath = "dance_hiphop_16";
            tData.m_TargetAnis = new GameDanceAniData(
                animatorData.CA_Dance_HiphopGirls_16,
                animatorData.CA_Dance_HiphopBoy_16);
            tData.m_AniTime = 9f;
            tData.m_LockType = TallenorLockType.IAP;
            tData.m_AniCameraPath = "Camera/camera@hiphop_dance_016";
            tHiphopDanceSkills.Add(tData);

            this.m_DanceSkills.Add(GameRoleID.HipHop, tHiphopDanceSkills);
            #endregion
        }
                
        /// <summary>
        /// Returns the live list, or null for a role with no skills such as Boy. GetDanceSkillData
        /// does not check for null, so it may only be called with Ballet or HipHop.
        /// </summary>
        public List<GameSkillsData> GetDanceSkills(GameRoleID gameRoleID)
        {
            if (this.m_DanceSkills.ContainsKey(gameRoleID))
            {
                return m_DanceSkills[gameRoleID];
            }
            return null;
        }
        #endregion

        #region GLD video data
        /// <summary>
        /// Seeds ten random demo rank videos per style, but only when that stored list is empty, so
        /// existing entries survive later launches. Each video records the two roles, random suit
        /// item ids from each role's dress holder, team values, random stage picks, random skills
        /// and random effects, and is stored as a LitJson string.
        /// </summary>
        private void InitVideoData()
        {
            this.recordVideoModel = TallenorRoot.GetInstance<GameVideoRecordModel>();
            this.assetControl = TallenorRoot.GetInstance<TallenorAssetControl>();
            if (recordVideoModel.BalletRankVideoList.Count == 0)
            {
                for (int i = 0; i < 10; i++)
                {
                    GameVideoData tVideoData = new GameVideoData();
                    GameCharacterVideoData tCharData = new GameCharacterVideoData();
                    tCharData.m_CurRoleID = GameRoleID.Ballet;
                    tCharData.m_CurBattleID = GameRoleID.HipHop;
                    string roleName = this.m_RoleBaseInfoDic[tCharData.m_CurRoleID];
                    tCharData.m_CurPlayerDressData = this.assetControl.ConfigHolder.GetRoleDressHolder(roleName).GetRandomSuitItemIds("ballet");
                    roleName = this.m_RoleBaseInfoDic[tCharData.m_CurBattleID];
                    tCharData.m_CurBattleDressData = this.assetControl.ConfigHolder.GetRoleDressHolder(roleName).GetRandomSuitItemIds("hiphop");
                    // Random.Range(-1, 10) yields -1 to 9. A -1, with a chance of 1 in 11, forces
                    // the battle team to -1 as well and halves the player's skill count from 8 to
                    // 4 below.
                    tCharData.m_CurPlayerTeamData = UnityEngine.Random.Range(-1, 10);
                    if (tCharData.m_CurPlayerTeamData == -1)
                    {
                        tCharData.m_CurBattleTeamData = -1;
                    }
                    else
                    {
                        tCharData.m_CurBattleTeamData = UnityEngine.Random.Range(0, 10);
                    }
                    tVideoData.m_CurCharacterData = tCharData;

                    GameSceneVideoData sceneData = new GameSceneVideoData();
                    sceneData.m_CurDanceStageData = this.GetDanceStageData();
                    sceneData.m_CurPlayerSkillData = this.GetDanceSkillData(tCharData.m_CurRoleID, (tCharData.m_CurPlayerTeamData == -1 ? 4 : 8));
                    sceneData.m_CurPlayerOneEffectData = this.GetDanceEffectData(tCharData.m_CurRoleID);
                    tVideoData.m_CurSceneData = sceneData;
                    
                    // The video is serialized with LitJson's JsonMapper, and the resulting string,
                    // not the object, is added to the list.
                    string rateJson = JsonMapper.ToJson(tVideoData);
                    recordVideoModel.BalletRankVideoList.Add(rateJson);
                }
                // Assigns the list to itself after the in-place Adds. The Adds do not go through
                // the property setter, but this assignment does.
                recordVideoModel.BalletRankVideoList = recordVideoModel.BalletRankVideoList;
            }

            // Mirrors the ballet block with the roles swapped: HipHop plays against Ballet, and
            // each side's suit style follows its role.
            if (recordVideoModel.HiphopRankVideoList.Count == 0)
            {
                for (int i = 0; i < 10; i++)
                {
                    GameVideoData tVideoData = new GameVideoData();
                    GameCharacterVideoData tCharData = new GameCharacterVideoData();
                    tCharData.m_CurRoleID = GameRoleID.HipHop;
                    tCharData.m_CurBattleID = GameRoleID.Ballet;
                    string roleName = this.m_RoleBaseInfoDic[tCharData.m_CurRoleID];
                    tCharData.m_CurPlayerDressData = this.assetControl.ConfigHolder.GetRoleDressHolder(roleName).GetRandomSuitItemIds("hiphop");
                    roleName = this.m_RoleBaseInfoDic[tCharData.m_CurBattleID];
                    tCharData.m_CurBattleDressData = this.assetControl.ConfigHolder.GetRoleDressHolder(roleName).GetRandomSuitItemIds("ballet");
                    tCharData.m_CurPlayerTeamData = UnityEngine.Random.Range(-1, 10);
                    if (tCharData.m_CurPlayerTeamData == -1)
                    {
                        tCharData.m_CurBattleTeamData = -1;
                    }
                    else
                    {
                        tCharData.m_CurBattleTeamData = UnityEngine.Random.Range(0, 10);
                    }
                    tVideoData.m_CurCharacterData = tCharData;

                    GameSceneVideoData sceneData = new GameSceneVideoData();
                    sceneData.m_CurDanceStageData = this.GetDanceStageData();
                    sceneData.m_CurPlayerSkillData = this.GetDanceSkillData(tCharData.m_CurRoleID, (tCharData.m_CurPlayerTeamData == -1 ? 4 : 8));
                    sceneData.m_CurPlayerOneEffectData = this.GetDanceEffectData(tCharData.m_CurRoleID);
                    tVideoData.m_CurSceneData = sceneData;

                    string rateJson = JsonMapper.ToJson(tVideoData);
                    recordVideoModel.HiphopRankVideoList.Add(rateJson);
                }
                recordVideoModel.HiphopRankVideoList = recordVideoModel.HiphopRankVideoList;
            }
        }

        /// <summary>
        /// Returns five random picks. The first four fall in 0 to 4 and the last in 1 to 5, since
        /// the int Range upper bound is exclusive.
        /// </summary>
        private int[] GetDanceStageData()
        {
            return new int[] { UnityEngine.Random.Range(0, 5), UnityEngine.Random.Range(0, 5), UnityEngine.Random.Range(0, 5), UnityEngine.Random.Range(0, 5), UnityEngine.Random.Range(1, 6) };
        }

        /// <summary>
        /// Draws with replacement, so the same skill can appear more than once in the result.
        /// </summary>
        private List<GameSkillsData> GetDanceSkillData(GameRoleID roleID, int skillCount)
        {
            List<GameSkillsData> tSkillsList = new List<GameSkillsData>();
            List<GameSkillsData> allSkillList = this.GetDanceSkills(roleID);
            for (int i = 0; i < skillCount; ++i)
            {
                tSkillsList.Add(allSkillList[UnityEngine.Random.Range(0, allSkillList.Count)]);
            }
            return tSkillsList;
        }

        public List<GameSceneEffectData> GetDanceEffectData(GameRoleID roleID)
        {
            List<GameSceneEffectData> tEffectDatas = new List<GameSceneEffectData>();
            // The loop bound calls Random.Range(0, 10) again on every check, so the count is not
            // uniform from 0 to 9. The loop stops the first time a fresh draw is not above i. It
            // makes zero effects with chance 1 in 10, and at least two with chance 9/10 × 8/10 =
            // 0.72. Short lists are much more common than long ones, and at most nine effects are
            // made.
            for (int i = 0; i < UnityEngine.Random.Range(0, 10); ++i)
            {
                GameSceneEffectData tData = new GameSceneEffectData();
                // The float overload of Random.Range includes both ends, so effect times fall
                // anywhere from 1 to 15.
                tData.m_Time = UnityEngine.Random.Range(1f, 15f);
                tData.m_EffectCategory = this.GetRandomEffectCategory();
                tData.m_Index = this.GetRandomEffectIndex(tData.m_EffectCategory, roleID);
                tEffectDatas.Add(tData);
            }
            return tEffectDatas;
        }

        /// <summary>
        /// Range(0, 4) yields 0 to 3, and each value has a case, so the DanceEffect_None starting
        /// value is never returned.
        /// </summary>
        private DanceEffectCategory GetRandomEffectCategory()
        {
            DanceEffectCategory tCategory = DanceEffectCategory.DanceEffect_None;
            switch (UnityEngine.Random.Range(0,4))
            {
                case 0:
                    {
                        tCategory = DanceEffectCategory.DanceEffect_Dance;
                        break;
                    }
                case 1:
                    {
                        tCategory = DanceEffectCategory.DanceEffect_Interactive;
                        break;
                    }
                case 2:
                    {
                        tCategory = DanceEffectCategory.DanceEffect_Light;
                        break;
                    }
                case 3:
                    {
                        tCategory = DanceEffectCategory.DanceEffect_Stage;
                        break;
                    }
            }
            return tCategory;
        }

        /// <summary>
        /// Index ranges per category: Dance 0 to 2, Interactive 0 to 1, Light 0 to 2. Stage gives 4
        /// to 7 for Ballet and 0 to 3 for every other role. Any other category returns 0.
        /// </summary>
        private int GetRandomEffectIndex(DanceEffectCategory effectCategory, GameRoleID roleID)
        {
            int tIndex = 0;
            switch (effectCategory)
            {
                case DanceEffectCategory.DanceEffect_Dance:
                    {
                        tIndex = UnityEngine.Random.Range(0, 3);
                        break;
                    }
                case DanceEffectCategory.DanceEffect_Interactive:
                    {
                        tIndex = UnityEngine.Random.Range(0, 2);
                        break;
                    }
                case DanceEffectCategory.DanceEffect_Light:
                    {
                        tIndex = UnityEngine.Random.Range(0, 3);
                        break;
                    }
                case DanceEffectCategory.DanceEffect_Stage:
                    {
                        if (roleID == GameRoleID.Ballet)
                        {
                            tIndex = UnityEngine.Random.Range(4, 8);
                        }
                        else
                        {
                            tIndex = UnityEngine.Random.Range(0, 4);
                        }
                        break;
                    }
            }
            return tIndex;
        }
        #endregion

        /// <summary>
        /// Acts only on roles wearing the "hiphop" dress holder. It swaps the first hair item's
        /// mesh between two forms. With no active hair decoration, a mesh whose name ends in _t is
        /// replaced by the one from role/hair/hiphop/models. With an active decoration, the plain
        /// mesh is replaced by the _t mesh from hair_t. Each branch returns early if the mesh is
        /// already in the wanted form, so a repeated call changes nothing.
        /// </summary>
        public void ChangeHair(TallenorRoleEntity pRole)
        {
            if (pRole.Dress.DressHolder.id != "hiphop")
            {
                return;
            }
            List<ZenmeNia.TallenorDressItemModelSet> hairDeco = pRole.Dress.GetDressItemsByCategory("hairdeco");
            // Only the first hairdeco item's IsActive is checked, and any further hairdeco items
            // are ignored.
            if (hairDeco.Count == 0 || hairDeco[0].IsActive == false)
            {
                ZenmeNia.TallenorDressItemModelSet hair = pRole.Dress.GetDressItemsByCategory("hair")[0];
                if (!hair.ItemRenderers[0].sharedMesh.name.EndsWith("_t"))
                {
                    return;
                }
                // Remove(13) keeps the first 13 characters of the item id as the asset name, so
                // ids must have at least 13 characters. Both branches also expect a hair item, a
                // first renderer, and a loadable asset with a SkinnedMeshRenderer.
                string hairName = string.Format("role/hair/hiphop/models/{0}", hair.ItemHolder.id.Remove(13));
                GameObject hairObj = Resources.Load<GameObject>(hairName);
                SkinnedMeshRenderer hairSMR = hairObj.GetComponentInChildren<SkinnedMeshRenderer>();
                // Only sharedMesh is replaced. Materials, bones and the other renderer settings
                // stay as they were.
                hair.ItemRenderers[0].sharedMesh = hairSMR.sharedMesh;
            }
            else
            {
                TallenorDressItemModelSet hair = pRole.Dress.GetDressItemsByCategory("hair")[0];
                if (hair.ItemRenderers[0].sharedMesh.name.EndsWith("_t"))
                {
                    return;
                }
                string hairName = string.Format("hair_t/{0}_t", hair.ItemHolder.id.Remove(13));
                GameObject hairObj = Resources.Load<GameObject>(hairName);
                SkinnedMeshRenderer hairSMR = hairObj.GetComponentInChildren<SkinnedMeshRenderer>();
                hair.ItemRenderers[0].sharedMesh = hairSMR.sharedMesh;
            }
        }

        /// <summary>
        /// For hiphop dresses, gives the first pants item's Cloth component every CapsuleCollider
        /// under the role's root bone, so the cloth can collide with the body. It then switches the
        /// cloth on or off from TallenorSignals.DressClothState. Each missing piece (no pants,
        /// renderer, transform or Cloth) ends the method quietly.
        /// </summary>
        public void AddHiphopPantsCloth(TallenorRoleEntity pRole)
        {
            if (pRole.Dress.DressHolder.id != "hiphop")
            {
                return;
            }
            List<ZenmeNia.TallenorDressItemModelSet> pants = pRole.Dress.GetDressItemsByCategory("pants");
            if (pants.Count > 0)
            {
                ZenmeNia.TallenorDressItemModelSet pantsModel = pants[0];
                var pantsSMR = pantsModel.ItemRenderers[0];
                if (pantsSMR != null)
                {
                    var pantsTF = pantsSMR.transform;
                    if (pantsTF != null)
                    {
                        var cloth = pantsTF.GetComponent<Cloth>();
                        if (cloth != null)
                        {
                            var colliders = pRole.Body.GetBone(TallenorRoleBoneID.Root).GetComponentsInChildren<CapsuleCollider>();
                            // The assignment replaces any collider array set earlier instead of
                            // adding to it.
                            cloth.capsuleColliders = colliders;
                            cloth.enabled = TallenorSignals.DressClothState;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears the temporary unlock flags in both the dress and item state models. It does not
        /// touch the three RV score flags, which CleanGLD resets.
        /// </summary>
        public override void ClearRvRelease()
        {
            TallenorRoot.GetInstance<TallenorDressStateModel>().ClearTempUnlockFlags();
            TallenorRoot.GetInstance<GameItemStateModel>().ClearTempUnlockFlags();           
        }

        #region shop data
        //store or IAP id
        private Dictionary<TallenorSceneID, TallenorStoreID> m_SceneStoreData;
        /// <summary>
        /// Nothing in this class sets this property. Until it is set, the three score properties,
        /// IsSceneLock and IsPurchased throw NullReferenceException when they reach it.
        /// </summary>
        [Inject]
        public TallenorStoreControl StoreControl
        {
            get;
            set;
        }

        /// <summary>
        /// Maps three lockable scenes to their store ids. GetSceneStoreID falls back to AllItems
        /// for any other scene.
        /// </summary>
        private void InitStoreData()
        {
            this.m_SceneStoreData = new Dictionary<TallenorSceneID, TallenorStoreID>();
            this.m_SceneStoreData.Add(TallenorSceneID.Spa, TallenorStoreID.SPA);
            this.m_SceneStoreData.Add(TallenorSceneID.Clinic, TallenorStoreID.Doctor);
            this.m_SceneStoreData.Add(TallenorSceneID.Photo, TallenorStoreID.Photobooth);
        }

        public TallenorStoreID GetSceneStoreID(TallenorSceneID sceneID)
        {
            if (this.m_SceneStoreData.ContainsKey(sceneID))
            {
                return this.m_SceneStoreData[sceneID];
            }
            return TallenorStoreID.AllItems;
        }

        /// <summary>
        /// Checks the same three scenes as m_SceneStoreData but through its own switch, so a scene
        /// added to one place is not picked up by the other. Every other scene is reported as
        /// unlocked.
        /// </summary>
        public bool IsSceneLock(TallenorSceneID pSceneID)
        {
            bool tIsLock = false;
            switch (pSceneID)
            {
                case TallenorSceneID.Spa:
                    {
                        tIsLock = !this.IsPurchased(TallenorStoreID.SPA);
                        break;
                    }
                case TallenorSceneID.Clinic:
                    {
                        tIsLock = !this.IsPurchased(TallenorStoreID.Doctor);
                        break;
                    }
                case TallenorSceneID.Photo:
                    {
                        tIsLock = !this.IsPurchased(TallenorStoreID.Photobooth);
                        break;
                    }
            }
            return tIsLock;
        }

        public bool IsPurchased(TallenorStoreID storeID)
        {
            return this.StoreControl.IsPurchased(storeID);
        }
        #endregion

        /// <summary>
        /// Ballet battles HipHop. Any other role, including Boy and None, battles Ballet.
        /// </summary>
        public GameRoleID GetBattleRoleID()
        {
            GameRoleID tBattleID = GameRoleID.Ballet;
            if (curRole == GameRoleID.Ballet)
            {
                tBattleID = GameRoleID.HipHop;
            }
            return tBattleID;
        }

        /// <summary>
        /// Resets the three RV flags, so the next scores start without RV bonuses and
        /// PlayerFitnessScore returns 0 again until FitnessRVUsed is set.
        /// </summary>
        public void CleanGLD()
        {
            DURVUsed = false;
            FitnessRVUsed = false;
            DanceRVUsed = false;
        }

        /// <summary>
        /// Sums the finish counts of every saved role record. A role never stored in roleDB adds
        /// nothing.
        /// </summary>
        public int GetSceneFinishedCount(TallenorSceneID pSceneID)
        {
            int tCount = 0;
            this.recordStateModel.roleDB.ForEach(delegate(GameRoleDB action)
            {
                tCount += action.GetSceneFinishCount(pSceneID);
            });
            return tCount;
        }

        /// <summary>
        /// Unlike roleInfos, this lookup does not create a missing record. It returns 0 for a role
        /// without one, so it never saves.
        /// </summary>
        public int GetSceneFinishedCountWithRole(TallenorSceneID pSceneID, GameRoleID pRoleID)
        {
            int tCount = 0;
            GameRoleDB tData = this.recordStateModel.roleDB.Find(delegate (GameRoleDB match)
            {
                return match.roleID == pRoleID;
            });
            if (tData != null)
            {
                tCount = tData.GetSceneFinishCount(pSceneID);
            }
            return tCount;
        }
        
    }
}
