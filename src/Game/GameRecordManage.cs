/*
 * Replays a recorded dance battle between the player's team and an opponent team from a JSON
 * record. It runs either as a full-screen staged sequence or as a popup rendered to a texture.
 * ShowVideo parses the record through Init, which builds both dancer teams, installs the stage
 * items, resets the overlay UI and then branches in PlayDance. The full-screen mode runs
 * ShowAllDance, a long coroutine of camera animations, banners, music and skill dances per round,
 * and ends in CleanVideo. The popup mode runs a fixed 15-second timer beside a four-skill dance
 * and reports back through RecordVideoPlay and RecordVideoFinish. Update keeps the recording
 * camera on whichever camera animation is stored in m_CurCameraAniControl, and CleanVideo tears
 * down everything Init built.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;
using TabTale;
using Random = UnityEngine.Random;
using System.Collections;
using System.Collections.Generic;

namespace Game
{
    public class GameRecordManage : GameView, IBackButtonListener
    {
        /// <summary>
        /// Size of every standing-position array below. Both teams index these arrays by member
        /// position, so each team must hold no more than PlayerCount dancers (the main role plus
        /// two crew).
        /// </summary>
        const int PlayerCount = 3;
        
        [Inject]
        public GameGlobalData gameGlobalData { get; set; }

        [Inject]
        public TallenorRoleControl roleControl { get; set; }

        /// <summary>
        /// Builds the crew members that join a main role when the record carries a team value other
        /// than -1.
        /// </summary>
        [Inject]
        public GameCrewRoleData crowRoleData { get; set; }

        [Inject]
        public GameAnimatorData animatorData { get; set; }
        
        [Inject]
        public GameHomeData homeData { get; set; }

        /// <summary>
        /// Invoked at the end of StartTime, once the popup replay's 15 seconds are over and every
        /// dancer, tween and camera animation has been stopped. StartTime itself does not call
        /// CleanVideo.
        /// </summary>
        public Action RecordVideoFinish;
        /// <summary>
        /// Invoked at the start of StartTime, as soon as a popup replay begins. The full-screen
        /// replay never invokes it.
        /// </summary>
        public Action RecordVideoPlay;

        
        
        
        // 录制视频
        private GameVideoData recordVideoData;

        // 角色数据
        private GameCharacterVideoData playerVideoData;

        // 场景数据
        private GameSceneVideoData sceneVideoData;

        // 是否是弹出框
        private bool m_IsPopup;
    
        // 是否正在录视频
        public bool m_IsVideoing;

        // 暂停
        [SerializeField] private GamePauseButtonView pauseBtn;

        // 舞台控件
        [SerializeField] private GameDanceVSControl m_DanceVSControl;

        // 轮次文本
        [SerializeField] private Text m_TurnText;
        // 轮次物体
        [SerializeField] private GameObject m_TurnObj;
        // 搜索物体
        [SerializeField] private GameObject m_Searching;
        // 搜索物体
        [SerializeField] private GameObject m_Magnifier;
        // 搜索文本
        [SerializeField] private Text m_SearchTxt;
        // 轮次物体
        [SerializeField] private GameObject m_RoundObj;


        // 当前玩家舞队数据
        private List<GameDanceRoleBaseData> m_CurRoleTeamDatas;
        // 战斗玩家舞队数据
        private List<GameDanceRoleBaseData> m_BattleRoleTeamDatas;

        // 当前玩家技能
        private List<GameSkillsData> m_CurPlayerSkills;
        // 战斗玩家技能
        private List<GameSkillsData> m_CurBattleSkills;

        // 当前特效
        private List<GameSceneEffectData> m_CurSceneEffects;
        // 舞台背景
        [SerializeField] private Transform m_BGParent;
        
        // 舞台背景
        [SerializeField] private Transform m_FloorParent;
        // 舞台灯光
        [SerializeField] private Transform m_LightParent;
        // 音响设备
        [SerializeField] private Transform m_AudioParent;

        // 玩家选择的背景图
        int m_PlayerBGIndex;
        
        // 舞台UI物体
        [SerializeField] private GameObject m_UIObj;

        // 是否暂停了游戏
        bool m_IsPause;
        // 当前是否正在播歌
        private bool m_CurPlayMusicSong;

        // 录制新的相机
        [SerializeField] private GameObject m_RecordCamera;
        
        // 当前玩家起始站位
        [SerializeField] private Transform[] m_CurRoleStartTrans;
        // 战斗玩家起始站位
        [SerializeField] private Transform[] m_BattleStartTrans;
        
        // 当前玩家舞蹈站位
        [SerializeField] private Transform[] m_CurRoleShowTrans;
        // 战斗玩家舞蹈站位
        [SerializeField] private Transform[] m_BattleShowTrans;

        // 当前玩家最终站位
        [SerializeField] private Transform[] m_CurRoleEndTrans;
        // 战斗玩家最终站位
        [SerializeField] private Transform[] m_BattleEndTrans;

        // 当前玩家结果站位
        [SerializeField] private Transform[] m_CurRoleResultTrans;
        // 战斗玩家结果站位
        [SerializeField] private Transform[] m_BattleResultTrans;

        // 当前玩家起始站位
        private Vector3[] m_CurRoleStartPos;
        // 战斗玩家起始站位
        private Vector3[] m_BattleStartPos;

        // 当前玩家最终站位
        private Vector3[] m_CurRoleEndPos;
        // 战斗玩家最终站位
        private Vector3[] m_BattleEndPos;

        // 当前玩家舞蹈站位
        private Vector3[] m_CurRoleShowPos;
        // 战斗玩家舞蹈站位
        private Vector3[] m_BattleShowPos;
        
        // 当前玩家结果站位
        private Vector3[] m_CurRoleResultPos;
        // 战斗玩家结果站位
        private Vector3[] m_BattleResultPos;

        // 动舞蹈协程
        Coroutine m_PopupTimeCoroutine;

        // 当前玩家起始站位
        private Vector3[] m_CurPopupRoleStartPos;
        // 战斗玩家起始站位
        private Vector3[] m_PopupBattleStartPos;
        
        /// <summary>
        /// Target of the recording camera in popup mode only. InitDance and CleanVideo set
        /// targetTexture back to null so the camera draws to the screen.
        /// </summary>
        [SerializeField] private RenderTexture m_RenderTexture; 
        
        // UI特效系统
        [SerializeField] private GameObject m_UIParticleSystem01;
        // UI特效系统
        [SerializeField] private GameObject m_UIParticleSystem02;

        // 玩家特效
        private Dictionary<int, List<GameSceneEffectData>> m_PlayerEffectData;
        // 战斗玩家特效
        private Dictionary<int, List<GameSceneEffectData>> m_BattlerEffectData;
        // 当前的动画控制器
        private GameCameraAniControl m_CurDanceAniControl;
        // 当前的走路动画控制器
        private GameCameraAniControl m_CurWalkAniControl;
        // 当前的协成
        private Coroutine m_CurShowEffectCoroutine;
        // 当前的相机动画控制器
        private GameCameraAniControl m_CurCameraAniControl;

        // 展示动作
        private Coroutine m_ShowDanceCoroutine;

        // 玩家名称物体
        [SerializeField] private GameFollowBone m_PlayerName;
        // 战斗名称物体
        [SerializeField] private GameFollowBone m_BattlerName;

        // 特效控件-灯光
        [SerializeField] private GameDanceEffectLightTag[] m_EffectLights;
        // 特效控件-动作
        [SerializeField] private GameDanceEffectDanceTag[] m_EffectDance;
        // 特效控件-场景
        [SerializeField] private GameDanceEffectStageTag[] m_EffectStage;

        #region 初始化界面数据

        /// <summary>
        /// 弹出录像面板并植入数据
        /// </summary>
        /// <param name="videoData">录像数据</param>
        /// <param name="isPop">是否弹出</param>
        public void ShowVideo(string videoData, bool isPop = false)
        {
            // m_IsVideoing is cleared only in CleanVideo. A second ShowVideo before the current
            // replay is cleaned up is therefore ignored rather than building a second set of
            // dancers.
            if (m_IsVideoing) return;
            m_IsVideoing = true;
            m_RecordCamera.gameObject.SetActive(true);
            m_IsPopup = isPop;
            // CleanVideo hides the view by scaling it to zero; restoring scale one makes it
            // visible again.
            transform.localScale = Vector3.one;
            // m_IsPopup must be set before Init, because Init ends in PlayDance, which branches on
            // it.
            Init(videoData);
        }

        /// <summary>
        /// 初始化录制数据
        /// </summary>
        /// <param name="playerVideo">录制数据</param>
        public void Init(string playerVideo)
        {
            // Order matters here. recordVideoData is parsed first, and InitPlayer then sets
            // playerVideoData, which GetPlayer and later steps read. InitScene stores
            // m_PlayerBGIndex and the skill lists the dances use, and PlayDance runs last, once
            // both teams and the stage exist.
            recordVideoData = LitJson.JsonMapper.ToObject<GameVideoData>(playerVideo);
            InitPlayer();
            InitScene();
            InitUI();
            PlayDance();
        }

        void InitUI()
        {
            // 游戏是否暂停
            m_IsPause = false;
            // pauseBtn is shown in the not-paused state, matching m_IsPause, which was just reset.
            pauseBtn.changeStatus(m_IsPause);
            m_DanceVSControl.Init();
            // The search overlay starts with the magnifier on and its panel hidden. ShowAllDance
            // turns the panel on, then the magnifier off once the opponent's name is shown.
            m_Magnifier.SetActive(true);
            m_TurnObj.SetActive(false);
            m_Searching.SetActive(false);
            m_RoundObj.SetActive(false);
            
            // Name labels stay hidden until InitDance or ShowAllDance binds and shows them.
            m_PlayerName.gameObject.SetActive(false);
            m_BattlerName.gameObject.SetActive(false);
        }

        void CleanUI()
        {
            // Cancels any running slide tween on the turn banner text.
            LeanTween.cancel(m_TurnText.gameObject);
        }

        /// <summary>
        /// 播放舞蹈
        /// </summary>
        public void PlayDance()
        {
            // Only the full-screen mode listens for the back button. CleanVideo unsubscribes under
            // the same !m_IsPopup test, so the two calls stay paired.
            if (m_IsPopup)
            {
                InitDancePopup();
            }
            else
            {
                SubscribeToBackButtonEvent();
                InitDance();
            }
        }

        /// <summary>
        /// 录制角色初始化
        /// </summary>
        void InitPlayer()
        {
            // playerVideoData must be set before GetPlayer and GetBattle, which read the dress,
            // face, makeup and hair data from it.
            playerVideoData = recordVideoData.m_CurCharacterData;

            // 当前角色跳舞的角色数据
            m_CurRoleTeamDatas = new List<GameDanceRoleBaseData>();
            // 初始化自己的数据
            GameDanceRoleBaseData data = new GameDanceRoleBaseData();
            // The main dancer always sits at index 0 with isMainRole set and isBoy false. Name
            // labels bind to index 0, and ShowDanceAni reads the last entry, which exists because
            // this one is always added.
            data.roleID = playerVideoData.m_CurRoleID;
            data.m_Index = 0;
            data.isMainRole = true;
            data.isBoy = false;
            data.role = GetPlayer(data.roleID);
            SetAnimatorControl(data);
            m_CurRoleTeamDatas.Add(data);
            // 是否存在舞队
            if (playerVideoData.m_CurPlayerTeamData != -1)
            {
                // A team value of -1 means no crew. Otherwise each crew member gets m_Index 1, 2
                // and so on after the main role, which picks its Ballet animator in
                // SetAnimatorControl and its slot in the position arrays. Each member is
                // reparented under this view so its localPosition is measured in the same space as
                // the main role, which CreateTempRole already parents here.
                var crewList = crowRoleData.CreateCrew(data.roleID, playerVideoData.m_CurPlayerTeamData);
                for (int i = 0; i < crewList.Count; i++)
                {
                    crewList[i].m_Index = i + 1;
                    SetAnimatorControl(crewList[i]);
                    m_CurRoleTeamDatas.Add(crewList[i]);
                    crewList[i].role.transform.SetParent(transform);
                }
            }

            // Every dancer starts hidden; InitDance, InitDancePopup and the ShowAllDance steps
            // decide when each team appears.
            for (int i = 0; i < m_CurRoleTeamDatas.Count; i++)
            {
                m_CurRoleTeamDatas[i].role.gameObject.SetActive(false);
            }
            // 战斗角色跳舞的角色数据
            m_BattleRoleTeamDatas = new List<GameDanceRoleBaseData>();
            // 初始化自己的数据
            GameDanceRoleBaseData battleData = new GameDanceRoleBaseData();
            // The opponent team is built the same way, but GetBattle applies only its dress,
            // without face, makeup or hair colour.
            battleData.roleID = playerVideoData.m_CurBattleID;
            battleData.m_Index = 0;
            battleData.isMainRole = true;
            battleData.isBoy = false;
            battleData.role = GetBattle(battleData.roleID);
            SetAnimatorControl(battleData);
            m_BattleRoleTeamDatas.Add(battleData);
            
            // 是否存在舞队
            if (playerVideoData.m_CurBattleTeamData != -1)
            {
                var crewList = crowRoleData.CreateCrew(battleData.roleID, playerVideoData.m_CurBattleTeamData);
                for (int i = 0; i < crewList.Count; i++)
                {
                    crewList[i].m_Index = i + 1;
                    SetAnimatorControl(crewList[i]);
                    m_BattleRoleTeamDatas.Add(crewList[i]);
                    crewList[i].role.transform.SetParent(transform);
                }
            }

            for (int i = 0; i < m_BattleRoleTeamDatas.Count; i++)
            {
                m_BattleRoleTeamDatas[i].role.gameObject.SetActive(false);
            }

            // Paired with the false dispatch in CleanVideo. ShowAllDance also toggles it false and
            // then true around each round's walk-in camera.
            TallenorSignals.DressClothStateSignal.Dispatch(true);
        }

        /// <summary>
        /// 更换跳舞动画控制器
        /// </summary>
        void SetAnimatorControl(GameDanceRoleBaseData roleData)
        {
            // Only Ballet and HipHop roles get a replacement animator; any other role ID keeps the
            // Animation the data already carries. For Ballet, m_Index picks the animator: index 1
            // uses Ballet_Dance01Animator and index 2 uses Ballet_Dance02Animator. Index 0 and any
            // index above 2 use Ballet_DanceAnimator, so a dancer with index 3 would share the
            // main role's animator.
            if (roleData.roleID == GameRoleID.Ballet)
            {
                switch (roleData.m_Index)
                {
                    // 替换成对应序列的芭蕾舞动画
                    case 0:
                        roleData.Animation = roleData.role.Animation.gameObject.GetOrAddComponent<GameReplaceAnimatorControl>();
                        roleData.Animation.SetInitInfo("Ballet_DanceAnimator",new GameReplaceAnimationDataBase());
                        break;
                    case 1:
                        roleData.Animation = roleData.role.Animation.gameObject.GetOrAddComponent<GameReplaceAnimatorControl>();
                        roleData.Animation.SetInitInfo("Ballet_Dance01Animator",new GameReplaceAnimationDataBase());
                        break;
                    case 2:
                        roleData.Animation = roleData.role.Animation.gameObject.GetOrAddComponent<GameReplaceAnimatorControl>();
                        roleData.Animation.SetInitInfo("Ballet_Dance02Animator",new GameReplaceAnimationDataBase());
                        break;
                    default:
                        roleData.Animation = roleData.role.Animation.gameObject.GetOrAddComponent<GameReplaceAnimatorControl>();
                        roleData.Animation.SetInitInfo("Ballet_DanceAnimator",new GameReplaceAnimationDataBase());
                        break;
                }
                
            }
            else if (roleData.roleID == GameRoleID.HipHop)
            {
                // 替换成对应序列的HipHOP动画
                if (roleData.isMainRole)
                {
                    // For HipHop, the main role uses Hiphop_Dance01Animator. Crew members pick
                    // Hiphop_DanceBoyAnimator or Hiphop_Dance02Animator by isBoy, which comes with
                    // the crew data; main roles built here always have it false.
                    roleData.Animation = roleData.role.Animation.gameObject.GetOrAddComponent<GameReplaceAnimatorControl>();
                    roleData.Animation.SetInitInfo("Hiphop_Dance01Animator",new GameReplaceAnimationDataBase());
                }
                else
                {
                    if (roleData.isBoy)
                    {
                        roleData.Animation = roleData.role.Animation.gameObject.GetOrAddComponent<GameReplaceAnimatorControl>();
                        roleData.Animation.SetInitInfo("Hiphop_DanceBoyAnimator",new GameReplaceAnimationDataBase());
                    }
                    else
                    {
                        roleData.Animation = roleData.role.Animation.gameObject.GetOrAddComponent<GameReplaceAnimatorControl>();
                        roleData.Animation.SetInitInfo("Hiphop_Dance02Animator",new GameReplaceAnimationDataBase());
                    }
                }
                
            }
            //关闭动画声音
            roleData.Animation.SetAutoSwithEnable(false);
        }

        /// <summary>
        /// 获得角色舞蹈视频需要的角色
        /// </summary>
        /// <param name="roleID"></param>
        /// <returns></returns>
        TallenorRoleEntity GetPlayer(GameRoleID roleID)
        {
            // Looks up the role's base asset info and builds a temporary role under this view. The
            // callback passed to AddDressItem reapplies hair and the HipHop pants.
            var tempPlayerPathArr = gameGlobalData.m_RoleBaseInfoDic[roleID];
            TallenorRoleEntity player = roleControl.CreateTempRole(tempPlayerPathArr, tempPlayerPathArr, transform);
            player.Dress.AddDressItem(playerVideoData.m_CurPlayerDressData,
                t =>
                {
                    // 刷新发色
                    gameGlobalData.ChangeHair(player);
                    gameGlobalData.AddHiphopPantsCloth(player);
                });
            // Face settings are applied only when the record carries them. Each Find picks the
            // first entry of its category, and that category must be present because its m_Index
            // is read directly.
            if (playerVideoData.m_CurPlayerHomeData != null)
            {
                homeData.SetEyeBall(player,
                    playerVideoData.m_CurPlayerHomeData.Find(match => match.m_CurHomeCategory == GameHomeCategory.EyeBall)
                        .m_Index);
                homeData.SetEyeBrow(player,
                    playerVideoData.m_CurPlayerHomeData.Find(match => match.m_CurHomeCategory == GameHomeCategory.EyeBrow)
                        .m_Index);
                homeData.SetEyeSize(player,
                    playerVideoData.m_CurPlayerHomeData.Find(match => match.m_CurHomeCategory == GameHomeCategory.EyeSize)
                        .m_Index);
                homeData.SetFaceSize(player,
                    playerVideoData.m_CurPlayerHomeData.Find(match => match.m_CurHomeCategory == GameHomeCategory.FaceSize)
                        .m_Index);
                homeData.SetMouthSize(player,
                    playerVideoData.m_CurPlayerHomeData.Find(match => match.m_CurHomeCategory == GameHomeCategory.MouthSize)
                        .m_Index);
                homeData.SetNoseSize(player,
                    playerVideoData.m_CurPlayerHomeData.Find(match => match.m_CurHomeCategory == GameHomeCategory.NoseSize)
                        .m_Index);
                homeData.SetSkinColor(player,
                    playerVideoData.m_CurPlayerHomeData.Find(match => match.m_CurHomeCategory == GameHomeCategory.SkinColor)
                        .m_Index);
            }
            
            // Makeup entries are passed whole to the matching setter, one call per category.
            // ClearPaintKit runs only in this branch, after all seven are applied.
            if (playerVideoData.m_CurPlayerMakeupData != null)
            {
                homeData.SetMakeupCheek(player,
                    playerVideoData.m_CurPlayerMakeupData.Find(match => match.m_CurMakeupCategory == TallenorMakeupCategory.Cheek));
                homeData.SetMakeupEyelish(player,
                    playerVideoData.m_CurPlayerMakeupData.Find(match => match.m_CurMakeupCategory == TallenorMakeupCategory.Eyelash));
                homeData.SetMakeupEyeline(player,
                    playerVideoData.m_CurPlayerMakeupData.Find(match => match.m_CurMakeupCategory == TallenorMakeupCategory.Eyeline));
                homeData.SetMakeupEyeshadow(player,
                    playerVideoData.m_CurPlayerMakeupData.Find(match => match.m_CurMakeupCategory == TallenorMakeupCategory.Eyeshadow));
                homeData.SetMakeupLipgloss(player,
                    playerVideoData.m_CurPlayerMakeupData.Find(match => match.m_CurMakeupCategory == TallenorMakeupCategory.Lipgloss));
                homeData.SetMakeupLipstick(player,
                    playerVideoData.m_CurPlayerMakeupData.Find(match => match.m_CurMakeupCategory == TallenorMakeupCategory.Lipstick));
                homeData.SetMakeupPainting(player,
                    playerVideoData.m_CurPlayerMakeupData.Find(match => match.m_CurMakeupCategory == TallenorMakeupCategory.Painting));
                homeData.ClearPaintKit();
            }
            
            // Hair colour is applied on every path, after dress and face, from the index stored in
            // the record.
            HairColorData.Instance.SetHairMaterial(player, playerVideoData.m_CurPlayerHairColorIndex);
            
            return player;
        }

        /// <summary>
        /// 获得角色舞蹈战斗视频需要的角色
        /// </summary>
        /// <param name="roleID"></param>
        /// <returns></returns>
        TallenorRoleEntity GetBattle(GameRoleID roleID)
        {
            // The opponent is built from its own role ID and m_CurBattleDressData only; unlike
            // GetPlayer, it gets no face, makeup or hair-colour data.
            var tempPlayerPathArr = gameGlobalData.m_RoleBaseInfoDic[roleID];
            TallenorRoleEntity player = roleControl.CreateTempRole(tempPlayerPathArr, tempPlayerPathArr, transform);
            player.Dress.AddDressItem(playerVideoData.m_CurBattleDressData,
                t =>
                {
                    // 刷新发色
                    gameGlobalData.ChangeHair(player);
                    gameGlobalData.AddHiphopPantsCloth(player);
                });
            return player;
        }
        #endregion

        #region 录制视频初始化界面UI

        /// <summary>
        /// 初始化录制界面数据
        /// </summary>
        void InitScene()
        {
            // m_CurDanceStageData is read by position: entry i is handed to InitSceneStage as
            // category i. Entries 0 to 3 place stage items and entry 4 is the music choice. For
            // example, {2, 0, 1, 3, 1} installs background item 2, floor item 0 and so on, and
            // sets m_PlayerBGIndex to 1. Entries past index 4 match no case and are ignored.
            sceneVideoData = recordVideoData.m_CurSceneData;
            for (int i = 0; i < sceneVideoData.m_CurDanceStageData.Length; i++)
            {
                InitSceneStage(i,sceneVideoData.m_CurDanceStageData[i]);
            }

            // The skill lists are taken from the record as they are. ShowAllDance derives its
            // round count from m_CurPlayerSkillData's length, and the popup sequence reads the
            // first four entries.
            m_CurPlayerSkills = sceneVideoData.m_CurPlayerSkillData;
            m_CurBattleSkills = sceneVideoData.m_CurBattleSkillData;
        }
        
        /// <summary>
        /// 清除场景物体
        /// </summary>
        void ClearScene()
        {
            // Destroys only the objects carrying GameDanceStageItemTag under the four stage
            // parents, leaving the parents in place for the next InitSceneStage.
            var stage = m_BGParent.GetComponentsInChildren<GameDanceStageItemTag>();
            for (int i = 0; i < stage.Length; i++)
            {
                Destroy(stage[i].gameObject);
            }
            
            stage = m_FloorParent.GetComponentsInChildren<GameDanceStageItemTag>();
            for (int i = 0; i < stage.Length; i++)
            {
                Destroy(stage[i].gameObject);
            }
            
            stage = m_LightParent.GetComponentsInChildren<GameDanceStageItemTag>();
            for (int i = 0; i < stage.Length; i++)
            {
                Destroy(stage[i].gameObject);
            }
            
            stage = m_AudioParent.GetComponentsInChildren<GameDanceStageItemTag>();
            for (int i = 0; i < stage.Length; i++)
            {
                Destroy(stage[i].gameObject);
            }
        }

        /// <summary>
        /// 安装舞台物体
        /// </summary>
        /// <param name="categoryIndex"></param>
        /// <param name="itemIndex"></param>
        void InitSceneStage(int categoryIndex, int itemIndex)
        {
            // Each slot holds one item. The slot parent's existing tagged children are destroyed
            // before the new item is instantiated from the category list at itemIndex, so
            // itemIndex must be a valid index into that list.
            switch (categoryIndex)
            {
                case 0:
                    var stage = m_BGParent.GetComponentsInChildren<GameDanceStageItemTag>();
                    for (int i = 0; i < stage.Length; i++)
                    {
                        Destroy(stage[i].gameObject);
                    }
                    TallenorLoad.Instantiate(gameGlobalData.GetItemList(DanceStageCategory.DanceStage_BG)[itemIndex]
                        .m_TargetObjPath, m_BGParent);
                    break;
                case 1:
                    stage = m_FloorParent.GetComponentsInChildren<GameDanceStageItemTag>();
                    for (int i = 0; i < stage.Length; i++)
                    {
                        Destroy(stage[i].gameObject);
                    }
                    var floor = TallenorLoad.Instantiate(gameGlobalData.GetItemList(DanceStageCategory.DanceStage_Floor)[itemIndex]
                        .m_TargetObjPath, m_FloorParent);
                    // Floor items are turned -90 degrees about X after being placed under
                    // m_FloorParent.
                    floor.transform.localEulerAngles = new Vector3(-90, 0, 0);
                    break;
                case 2:
                    stage = m_LightParent.GetComponentsInChildren<GameDanceStageItemTag>();
                    for (int i = 0; i < stage.Length; i++)
                    {
                        Destroy(stage[i].gameObject);
                    }
                    TallenorLoad.Instantiate(gameGlobalData.GetItemList(DanceStageCategory.DanceStage_Audio)[itemIndex].m_TargetObjPath,
                        m_LightParent);
                    break;
                case 3:
                    stage = m_AudioParent.GetComponentsInChildren<GameDanceStageItemTag>();
                    for (int i = 0; i < stage.Length; i++)
                    {
                        Destroy(stage[i].gameObject);
                    }
                    TallenorLoad.Instantiate(gameGlobalData.GetItemList(DanceStageCategory.DanceStage_Lights)[itemIndex].m_TargetObjPath,
                        m_AudioParent);
                    break;
                case 4:
                    // Category 4 installs nothing. The stored index later selects the dance music
                    // through GetDanceAudioID, in InitDancePopup and in ShowAllDance when no song
                    // was picked.
                    m_PlayerBGIndex = itemIndex;
                    break;
            }
        }
        #endregion

        #region 清楚视频界面数据

        /// <summary>
        /// 清楚录视频界面种植数据
        /// </summary>
        public void CleanVideo()
        {
            // The back-button subscription exists only in full-screen mode (see PlayDance), so it
            // is removed only then.
            if (!m_IsPopup)
            {
                UnSubscribeFromBackButtonEvent();
            }
            ClearScene();
            // A streamed song is stopped through musicManager, and the built-in background music
            // is stopped unconditionally after it.
            if (musicManager.MusicIsPlaying())
            {
                musicManager.MusicStop();
            }
            TallenorAudio.StopBgMusic();
            
            // Dancers are destroyed one by one, because the view itself is only scaled to zero
            // below and stays alive for the next ShowVideo.
            for (int i = 0; i < m_CurRoleTeamDatas.Count; i++)
            {
                Destroy(m_CurRoleTeamDatas[i].role.gameObject);
            }
            for (int i = 0; i < m_BattleRoleTeamDatas.Count; i++)
            {
                Destroy(m_BattleRoleTeamDatas[i].role.gameObject);
            }
            // StopAllCoroutines also ends ShowAllDance when that coroutine is the caller, since
            // CleanVideo is its last step.
            StopAllCoroutines();
            // Destroying the current camera animation and clearing the field stops Update from
            // following it.
            if (m_CurCameraAniControl != null)
            {
                Destroy(m_CurCameraAniControl.gameObject);
                m_CurCameraAniControl = null;
            }

            // The camera returns to depth -1 with screen output, and scale zero hides the view.
            // m_IsVideoing is cleared here and nowhere else, which lets ShowVideo run again.
            m_RecordCamera.GetComponent<Camera>().depth = -1;
            m_RecordCamera.GetComponent<Camera>().targetTexture = null;
            transform.localScale = Vector3.zero;
            m_RecordCamera.gameObject.SetActive(false);
            m_IsVideoing = false;
            // Every effect tag is stopped so no light, dance or stage effect outlives the replay.
            for (int i = 0; i < m_EffectStage.Length; i++)
            {
                m_EffectStage[i].StopEffect();
            }
            for (int i = 0; i < m_EffectLights.Length; i++)
            {
                m_EffectLights[i].StopEffect();
            }
            for (int i = 0; i < m_EffectDance.Length; i++)
            {
                m_EffectDance[i].StopEffect();
            }

            // Only when the current scene is the map are the UI particle systems (which InitDance
            // turns off) restarted and the map background music resumed and recorded in bgAudioID.
            // Other scenes get no music restored here.
            if (gameGlobalData.CurSceneID == TallenorSceneID.Map)
            {
                if (m_UIParticleSystem01 != null)
                {
                    m_UIParticleSystem01.SetActive(true);
                    m_UIParticleSystem01.GetComponent<ParticleSystem>().Play();
                }
                if (m_UIParticleSystem02 != null)
                {
                    m_UIParticleSystem02.SetActive(true);
                    m_UIParticleSystem02.GetComponent<ParticleSystem>().Play();
                }
                // Unpauses anything RecordPause left paused and stops the cheer loop playing on
                // this object before switching to the map music.
                TallenorAudio.PauseBgMusic(false);
                TallenorAudio.PauseOnTarget(gameObject,false);
                TallenorAudio.StopOnTarget(gameObject);
                TallenorAudio.PlayBgMusic(gameGlobalData.GetSceneBG(TallenorSceneID.Map, gameGlobalData.curRole));
                gameGlobalData.bgAudioID = gameGlobalData.GetSceneBG(TallenorSceneID.Map, gameGlobalData.curRole);
            }

            TallenorSignals.DressClothStateSignal.Dispatch(false);
            
            // Releases assets that are no longer referenced once the dancers and stage items are
            // destroyed.
            Resources.UnloadUnusedAssets();
        }
        #endregion

        #region UI组件调用 
        /// <summary>
        /// Delivers UI button clicks; OnUIButtonClick filters them by ButtonKey.
        /// </summary>
        [Inject]
        public TallenorUIButtonClickSignal uiButtonClickSignal { get; set; }

        /// <summary>
        /// base.AddListeners runs first and base.RemoveListeners runs last, so this view's
        /// listeners are added after the base ones and removed before them.
        /// </summary>
        protected override void AddListeners() {
        	base.AddListeners();
	        uiButtonClickSignal.AddListener(OnUIButtonClick);
        	songIsPreparedToPlaySignal.AddListener(OnSongIsPreparedToPlay);
        }

        protected override void RemoveListeners() {
	        uiButtonClickSignal.RemoveListener(OnUIButtonClick);
        	songIsPreparedToPlaySignal.RemoveListener(OnSongIsPreparedToPlay);
        	base.RemoveListeners();
        }
        
        /// <summary>
        /// Button keys are matched as strings; any other key is ignored.
        /// </summary>
        void OnUIButtonClick(TallenorUINormalButton button)
        {
            switch (button.ButtonKey)
            {
                case "VideoReturn":
                    // Time scale is reset first because a paused replay leaves it at 0.
                    Time.timeScale = 1;
                    CleanVideo();
                    break;
                // 按下暂停按键
                case "RecordPause":
                    // Pausing sets time scale to 0, which freezes the scaled WaitForSeconds steps
                    // of the coroutines. m_CurPlayMusicSong remembers whether a streamed song or
                    // the built-in audio was playing, so resuming restarts the same source;
                    // OnBackButtonPress also reads it.
                    m_IsPause = !m_IsPause;
                    pauseBtn.changeStatus(m_IsPause);
                    if (m_IsPause)
                    {
                        Time.timeScale = 0;
                        m_CurPlayMusicSong = musicManager.MusicIsPlaying();
                        if (m_CurPlayMusicSong)
                        {
                            musicManager.MusicPause();
                        }
                        else
                        {
                            TallenorAudio.PauseOnTarget(gameObject,true);
                            TallenorAudio.PauseBgMusic(true);
                        }
                    }
                    else
                    {
                        Time.timeScale = 1;
                        if (m_CurPlayMusicSong)
                        {
                            musicManager.MusicPlay();
                        }
                        else
                        {
                            TallenorAudio.PauseOnTarget(gameObject,false);
                            TallenorAudio.PauseBgMusic(false);
                        }
                    }
                    break;
            }
        }
        #endregion
        #region 播放视频

        /// <summary>
        /// Every frame, the recording camera is placed at the animation's move transform and aimed
        /// at its look transform. Each step that spawns a camera animation stores it in
        /// m_CurCameraAniControl, and the teardown steps set the field back to null.
        /// </summary>
        void Update()
        {
            if (m_CurCameraAniControl != null)
            {
                m_RecordCamera.transform.position = m_CurCameraAniControl.m_MoveTrans.position;
                m_RecordCamera.transform.LookAt(m_CurCameraAniControl.m_LookTrans.position);
            }
        }
        
        /// <summary>
        /// 初始化舞蹈记录
        /// </summary>
        void InitDancePopup()
        {
            // 关闭UI
            m_UIObj.SetActive(false);
            // Popup mode renders offscreen into m_RenderTexture with the UI overlay off. The
            // player team stands at the show positions and the opponent team at the end positions,
            // both in standby.
            m_RecordCamera.GetComponent<Camera>().depth = -1;
            m_RecordCamera.GetComponent<Camera>().targetTexture = m_RenderTexture;
            // Positions are copied from the scene transforms on each call, and both team lists are
            // indexed into these three-slot arrays, so neither team may exceed PlayerCount.
            m_CurPopupRoleStartPos = new Vector3[PlayerCount];
            m_PopupBattleStartPos = new Vector3[PlayerCount];
            
            for (int i = 0; i < PlayerCount; i++)
            {
                m_CurPopupRoleStartPos[i] = m_CurRoleShowTrans[i].localPosition;
                m_PopupBattleStartPos[i] = m_BattleEndTrans[i].localPosition;
            }
            
            for (int i = 0; i < m_CurRoleTeamDatas.Count; i++)
            {
                m_CurRoleTeamDatas[i].role.transform.localPosition = m_CurPopupRoleStartPos[i];
                m_CurRoleTeamDatas[i].role.gameObject.SetActive(true);
                m_CurRoleTeamDatas[i].Animation.PlayAnimation(animatorData.CA_Dance_Standby, false);
            }

            for (int i = 0; i < m_BattleRoleTeamDatas.Count; i++)
            {
                m_BattleRoleTeamDatas[i].role.transform.localPosition = m_PopupBattleStartPos[i];
                m_BattleRoleTeamDatas[i].role.gameObject.SetActive(true);
                m_BattleRoleTeamDatas[i].Animation.PlayAnimation(animatorData.CA_Dance_Standby, false);
            }
            // In popup mode the music always comes from the player's role and m_PlayerBGIndex; no
            // picked song is used here.
            gameGlobalData.bgAudioID = gameGlobalData.GetDanceAudioID(playerVideoData.m_CurRoleID,m_PlayerBGIndex);
            TallenorAudio.PlayBgMusic(gameGlobalData.GetDanceAudioID(playerVideoData.m_CurRoleID,m_PlayerBGIndex));
            // StartTime runs alongside ShowPopupDance and ends the replay after 15 seconds whether
            // or not the dance has finished. ShowPopupDance is kept in m_PopupTimeCoroutine so
            // StartTime can stop it.
            StartCoroutine(StartTime());
            m_PopupTimeCoroutine = StartCoroutine(ShowPopupDance());
        }

        /// <summary>
        /// 视频时间倒计时
        /// </summary>
        /// <returns></returns>
        IEnumerator StartTime()
        {
            // Polls every 0.01 seconds until 15 seconds of Time.time have passed since the start.
            // For example, a replay started at 100.0 leaves the loop at the first check at or
            // after 115.0.
            var startTime = Time.time;
            if (RecordVideoPlay != null)
            {
                RecordVideoPlay();
            }
            while (startTime + 15f > Time.time)
            {
                yield return new WaitForSeconds(0.01f);
            }
            
            // Teardown order is music first, then the three tracked coroutines, every dancer's
            // animation and tweens, the camera animation, and finally the name-started provocation
            // loop, before RecordVideoFinish is raised. The dancers themselves remain until
            // CleanVideo.
            TallenorAudio.StopBgMusic();
            
            // 视频时间到清除
            if (m_PopupTimeCoroutine != null)
            {
                StopCoroutine(m_PopupTimeCoroutine);
            }
            
            if (m_CurShowEffectCoroutine != null)
            {
                StopCoroutine(m_CurShowEffectCoroutine);
            }

            if (m_ShowDanceCoroutine != null)
            {
                StopCoroutine(m_ShowDanceCoroutine);
            }
            // 停止所有人的动画
            for (int i = 0; i < m_CurRoleTeamDatas.Count; i++)
            {
                m_CurRoleTeamDatas[i].Animation.StopAnimatior();
                LeanTween.cancel(m_CurRoleTeamDatas[i].role.gameObject);
            }

            for (int i = 0; i < m_BattleRoleTeamDatas.Count; i++)
            {
                m_BattleRoleTeamDatas[i].Animation.StopAnimatior();
                LeanTween.cancel(m_BattleRoleTeamDatas[i].role.gameObject);
            }

            if (m_CurCameraAniControl != null)
            {
                Destroy(m_CurCameraAniControl.gameObject);
                m_CurCameraAniControl = null;
            }

            // A coroutine started by name can only be stopped by name, which is why the
            // provocation loops are always started and stopped with their string names.
            StopCoroutine("ShowBattlerDanceProvocationAni");
            // 是否有结果展示动画
            if (RecordVideoFinish != null)
            {
                RecordVideoFinish();
            }
        }
        
        /// <summary>
        /// 开始展示自动视频
        /// </summary>
        /// <returns></returns>
        IEnumerator ShowPopupDance()
        {
            // Opponents are muted so their looping idle dance adds no animation sound while the
            // player team dances; popup mode does not unmute them.
            for (int i = 0; i < m_BattleRoleTeamDatas.Count; i++)
            {
                // Mutes the sound of every battler dancer.
                m_BattleRoleTeamDatas[i].Animation.SetSoundEnable(false);
            }
            // Started by name so that StartTime or the end of this method can stop it with
            // StopCoroutine(string).
            StartCoroutine("ShowBattlerDanceProvocationAni");
            // Popup mode always uses the first player effect list and the first four player
            // skills, so m_CurPlayerSkills needs at least four entries.
            m_CurShowEffectCoroutine = StartCoroutine(PlayEffect(sceneVideoData.m_CurPlayerOneEffectData,m_CurRoleTeamDatas));
            // Each step stops the previous dance coroutine if one is still referenced, then starts
            // the skill's dance and spawns the skill's camera animation for Update to follow. It
            // waits for the dance to finish and then destroys that camera.
            for (int i = 0; i < 4; i++)
            {
                if (m_ShowDanceCoroutine != null)
                {
                    StopCoroutine(m_ShowDanceCoroutine);
                }
                m_ShowDanceCoroutine = StartCoroutine(ShowDanceAni(m_CurRoleTeamDatas, m_CurPlayerSkills[i].m_TargetAnis));
                m_CurDanceAniControl =
                    TallenorLoad.Instantiate<GameCameraAniControl>(m_CurPlayerSkills[i].m_AniCameraPath, transform);
                m_CurCameraAniControl = m_CurDanceAniControl;
                m_CurDanceAniControl.Play();
                yield return m_ShowDanceCoroutine;
                Destroy(m_CurDanceAniControl.gameObject);
                m_CurDanceAniControl = null;
            }
            
            // Stops the opponents' loop and the effects once all four skills have played; this
            // point is reached only if StartTime has not already stopped the coroutine.
            StopCoroutine("ShowBattlerDanceProvocationAni");
            if (m_CurShowEffectCoroutine != null)
            {
                StopCoroutine(m_CurShowEffectCoroutine);
            }
            
        }
        #endregion
        #region 界面展示数据

        /// <summary>
        /// 初始化舞蹈界面
        /// </summary>
        void InitDance()
        {
             // 关闭UI
            if (m_UIParticleSystem01 != null)
            {
                // Full-screen mode hides the UI particle systems, which CleanVideo restarts only
                // in the map scene, and draws the recording camera straight to the screen at depth
                // 99.
                m_UIParticleSystem01.SetActive(false);
            }
            if (m_UIParticleSystem02 != null)
            {
                m_UIParticleSystem02.SetActive(false);
            }
            
            m_UIObj.SetActive(true);
            m_RecordCamera.GetComponent<Camera>().depth = 99;
            m_RecordCamera.GetComponent<Camera>().targetTexture = null;
            // All eight position sets are copied from their scene transforms now, so later moves
            // of those transforms do not affect this replay. Slot i of each set belongs to team
            // member i.
            m_CurRoleStartPos = new Vector3[PlayerCount];
            m_BattleStartPos = new Vector3[PlayerCount];
            m_CurRoleEndPos = new Vector3[PlayerCount];
            m_BattleEndPos = new Vector3[PlayerCount];
            m_CurRoleShowPos = new Vector3[PlayerCount];
            m_BattleShowPos = new Vector3[PlayerCount];
            m_CurRoleResultPos = new Vector3[PlayerCount];
            m_BattleResultPos = new Vector3[PlayerCount];
            
            for (int i = 0; i < PlayerCount; i++)
            {
                m_CurRoleStartPos[i] = m_CurRoleStartTrans[i].localPosition;
                m_BattleStartPos[i] = m_BattleStartTrans[i].localPosition;
                m_CurRoleEndPos[i] = m_CurRoleEndTrans[i].localPosition;
                m_BattleEndPos[i] = m_BattleEndTrans[i].localPosition;
                m_CurRoleShowPos[i] = m_CurRoleShowTrans[i].localPosition;
                m_BattleShowPos[i] = m_BattleShowTrans[i].localPosition;
                m_CurRoleResultPos[i] = m_CurRoleResultTrans[i].localPosition;
                m_BattleResultPos[i] = m_BattleResultTrans[i].localPosition;

            }
            
            // Only the main role (index 0) gets the name label. The player team is shown at once,
            // facing -65 degrees. The opponent team is placed facing 65 degrees but kept hidden
            // until ShowAllDance reveals it one member at a time.
            for (int i = 0; i < m_CurRoleTeamDatas.Count; i++)
            {
                if (i == 0)
                {
                    InitPlayerName(m_CurRoleTeamDatas[i]);
                    ShowPlayerName();
                }
                m_CurRoleTeamDatas[i].role.transform.localPosition = m_CurRoleStartPos[i];
                m_CurRoleTeamDatas[i].role.transform.localEulerAngles = new Vector3(0,-65,0);
                m_CurRoleTeamDatas[i].role.gameObject.SetActive(true);
                m_CurRoleTeamDatas[i].Animation.PlayAnimation(animatorData.CA_Dance_Standby, false);
            }

            for (int i = 0; i < m_BattleRoleTeamDatas.Count; i++)
            {
                if (i == 0)
                {
                    InitBattlerName(m_BattleRoleTeamDatas[i]);
                }
                m_BattleRoleTeamDatas[i].role.transform.localPosition = m_BattleStartPos[i];
                m_BattleRoleTeamDatas[i].role.transform.localEulerAngles = new Vector3(0,65,0);
                m_BattleRoleTeamDatas[i].role.gameObject.SetActive(false);
            }
            
	        // Background music is replaced by the crowd cheer loop played on this object, and
	        // bgAudioID is cleared to match.
	        TallenorAudio.StopBgMusic();
	        gameGlobalData.bgAudioID = string.Empty;
	        TallenorAudio.PlayOnTarget(gameObject,TallenorAudioID.Dance_CheerLoop,true);
	        // 赋值特效数据
	        m_PlayerEffectData = new Dictionary<int, List<GameSceneEffectData>>();
	        // Effect lists are keyed by round index, 0 for the first round and 1 for the second,
	        // and ShowAllDance looks them up with its round counter.
	        m_PlayerEffectData.Add(0,sceneVideoData.m_CurPlayerOneEffectData);
	        m_PlayerEffectData.Add(1,sceneVideoData.m_CurPlayerTwoEffectData);
	        
	        m_BattlerEffectData = new Dictionary<int, List<GameSceneEffectData>>();
	        m_BattlerEffectData.Add(0,sceneVideoData.m_CurBattleOneEffectData);
	        m_BattlerEffectData.Add(1,sceneVideoData.m_CurBattleTwoEffectData);

            // Not tracked in a field. It is stopped by StopAllCoroutines in CleanVideo, whether
            // CleanVideo is reached at the sequence's own end or from the return or back button.
            StartCoroutine(ShowAllDance());
        }
        #endregion

        #region 展示所有舞蹈

        [Inject]
        public MusicManager musicManager { get; set; }

        [Inject]
        public MusicSongIsPreparedToPlaySignal songIsPreparedToPlaySignal { get; set; }

    	void OnSongIsPreparedToPlay( bool ready ) {
        }

        /// <summary>
        /// Checked once per round in ShowAllDance to decide between streaming the picked song and
        /// playing a built-in track.
        /// </summary>
        [Inject]
        public NetworkCheck m_Network { get; set; }


        
        /// <summary>
        /// 展示视频
        /// </summary>
        /// <returns></returns>
        IEnumerator ShowAllDance()
	    {
		    // 进场视角
		    var enterCamera = TallenorLoad.Instantiate<GameCameraAniControl>("Camera/camera@contest_enter", transform);
		    // The entrance camera plays for its full length. Then a staged opponent search lasts a
		    // random 3 to 5 seconds before the opponent's name from the record is shown.
		    m_CurCameraAniControl = enterCamera;
		    enterCamera.Play();
		    yield return new WaitForSeconds(enterCamera.Length);
		    Destroy(enterCamera.gameObject);
		    m_CurCameraAniControl = null;
		    
		    // 显示搜索对手
		    m_Searching.SetActive(true);
		    m_SearchTxt.text = GameLocalization.Get("txt_Searching_Opponent");
		    // 搜索时长
		    yield return new WaitForSeconds(Random.Range(3f, 5f));
		    // 勾选对手
		    m_Magnifier.SetActive(false);
		    m_SearchTxt.text = GameLocalization.Get("txt_Opponent_Found") + sceneVideoData.m_CurBattleName;
		    
		    // 展示对手
		    for (int i = 0; i < m_BattleRoleTeamDatas.Count; i++)
		    {
			    // Opponent members appear one by one, 0.2 seconds apart with a click sound, and
			    // the name label appears with the first. Then 1.5 seconds pass before the VS
			    // cards.
			    if (i == 0)
			    {
				    ShowBattlerName(sceneVideoData.m_CurBattleName);
			    }
			    TallenorAudio.PlaySound(TallenorAudioID.Button_Click_01);
			    m_BattleRoleTeamDatas[i].role.gameObject.SetActive(true);
			    m_BattleRoleTeamDatas[i].Animation.PlayAnimation(animatorData.CA_Dance_Standby, false);
			    yield return new WaitForSeconds(0.2f);
		    }
		    
        
		    yield return new WaitForSeconds(1.5f);
		    // 关闭搜寻
		    m_Searching.SetActive(false);
		    // 显示VS
		    m_DanceVSControl.gameObject.SetActive(true);
		    TallenorAudio.PlaySound(TallenorAudioID.Dance_CardsIn);
		    // Waits for the VS animation coroutine to finish, then half a second more.
		    yield return StartCoroutine(m_DanceVSControl.ShowVS("You", sceneVideoData.m_CurBattleName));
		    yield return new WaitForSeconds(0.5f);
		    m_DanceVSControl.gameObject.SetActive(false);
		    
		    // 播放敌对动作
		    StartCoroutine("ShowPlayerProvocationAni");
        
		    // 镜头过渡到战斗对手
		    var enter01Camera =
			    TallenorLoad.Instantiate<GameCameraAniControl>("Camera/camera@contest_enter01", transform);
		    // During this camera move the opponents and their label are hidden while the player
		    // team loops provocation moves. The loop is stopped by name once the camera ends.
		    m_CurCameraAniControl = enter01Camera;
		    enter01Camera.Play();
		    m_BattlerName.gameObject.SetActive(false);
		    for (int i = 0; i < m_BattleRoleTeamDatas.Count; i++)
		    {
			    m_BattleRoleTeamDatas[i].role.gameObject.SetActive(false);
		    }
		    yield return new WaitForSeconds(enter01Camera.Length);
		    Destroy(enter01Camera.gameObject);
		    m_CurCameraAniControl = null;
		    
		    StopCoroutine("ShowPlayerProvocationAni");
		    // 镜头过渡到玩家
		    var enter02Camera =
			    TallenorLoad.Instantiate<GameCameraAniControl>("Camera/camera@contest_enter02", transform);
		    // During the next camera move the roles swap. The opponents reappear with their label
		    // and loop provocation moves while the player team and its label are hidden. The
		    // end-of-frame wait comes before the opponents are shown.
		    m_CurCameraAniControl = enter02Camera;
		    enter02Camera.Play();
		    TallenorAudio.PlaySound(TallenorAudioID.Dance_Cheering);
		    yield return new WaitForEndOfFrame();
		    ShowBattlerName(sceneVideoData.m_CurBattleName);
		    for (int i = 0; i < m_BattleRoleTeamDatas.Count; i++)
		    {
			    m_BattleRoleTeamDatas[i].role.gameObject.SetActive(true);
		    }
		    // 播放对手的动画
		    StartCoroutine("ShowBattlerProvocationAni");
		    m_PlayerName.gameObject.SetActive(false);
		    for (int i = 0; i < m_CurRoleTeamDatas.Count; i++)
		    {
			    m_CurRoleTeamDatas[i].role.gameObject.SetActive(false);
		    }
		    yield return new WaitForSeconds(enter02Camera.Length);
		    Destroy(enter02Camera.gameObject);
		    m_CurCameraAniControl = null;
		    StopCoroutine("ShowBattlerProvocationAni");
		    
		    m_BattlerName.gameObject.SetActive(false);
		    
		    // 播放舞蹈回合
		    // 计算回合数目
		    int frequencySkillCount = 4;
		    // The round count is the number of player skills divided by four, with the remainder
		    // dropped. Eight skills give 2 rounds and 7 give 1; fewer than 4 give none, and the
		    // replay goes straight to CleanVideo. Each round also reads battle skills i*4 to i*4+3
		    // and the effect dictionaries, which hold rounds 0 and 1.
		    int frequency = sceneVideoData.m_CurPlayerSkillData.Count / frequencySkillCount;
		    for (int i = 0; i < frequency; i++)
		    {
			    // The dress state is switched off while the walk-in camera starts and back on
			    // after two end-of-frame waits. In the first round, the hidden player team is
			    // shown between those waits.
			    TallenorSignals.DressClothStateSignal.Dispatch(false);
			    m_CurWalkAniControl = TallenorLoad.Instantiate<GameCameraAniControl>("Camera/camera@dance_scene01", transform);
			    m_CurCameraAniControl = m_CurWalkAniControl;
			    m_CurWalkAniControl.Play();
			    TallenorAudio.PlaySound(TallenorAudioID.Dance_Woooo);
			    TallenorAudio.PlaySound(TallenorAudioID.Intro_Alright);
			    yield return new WaitForEndOfFrame();
			    if (i == 0)
			    {
				    for (int z = 0; z < m_CurRoleTeamDatas.Count; z++)
				    {
					    m_CurRoleTeamDatas[z].role.gameObject.SetActive(true);
				    }
			    }
			    yield return new WaitForEndOfFrame();
			    TallenorSignals.DressClothStateSignal.Dispatch(true);
			    yield return new WaitForSeconds(m_CurWalkAniControl.Length);
			    Destroy(m_CurWalkAniControl.gameObject);
			    m_CurCameraAniControl = null;
			    // The player team moves to the show slots facing 0 degrees, and the opponents move
			    // to the end slots facing 65 degrees.
			    SetTeamPos(m_CurRoleTeamDatas, m_CurRoleShowPos, 0f);
			    SetTeamPos(m_BattleRoleTeamDatas, m_BattleEndPos, 65f);
			    
			    m_CurWalkAniControl = TallenorLoad.Instantiate<GameCameraAniControl>("Camera/camera@dance_entrance_ready", transform);
			    m_CurCameraAniControl = m_CurWalkAniControl;
			    m_CurWalkAniControl.Play();
			    // Only before the second round does a round banner pop in over 0.3 s, hold for 2 s
			    // and shrink away over 0.2 s.
			    if (i == 1)
			    {
				    m_RoundObj.transform.localScale = Vector3.zero;
				    m_RoundObj.SetActive(true);
				    LeanTween.scale(m_RoundObj, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutBack);
				    yield return new WaitForSeconds(2);
				    LeanTween.scale(m_RoundObj, Vector3.zero, 0.2f).setEase(LeanTweenType.easeInBack);
				    yield return new WaitForSeconds(0.2f);
				    m_RoundObj.SetActive(false);
			    }
			    // The turn banner starts 1000 units to the left, slides to the centre in 0.5 s and
			    // is hidden after 1 s.
			    m_TurnText.text = "Your Turn!";
			    m_TurnText.transform.localPosition = new Vector3(-1000,0,0);
			    m_TurnObj.SetActive(true);
			    TallenorAudio.PlaySound(TallenorAudioID.Dance_CardsIn);
			    LeanTween.moveLocalX(m_TurnText.gameObject, 0, 0.5f).setEase(LeanTweenType.easeOutBack);
			    yield return new WaitForSeconds(1);
			    m_TurnObj.SetActive(false);
			    // cameraTime is the camera length minus 1.5. With a 4-second camera, the code
			    // waits 1 s for the banner and 2.5 s more; a camera of 1.5 s or less gets no extra
			    // wait. The value is reused for the opponent's turn later in the same round.
			    var cameraTime = m_CurWalkAniControl.Length - 1.5f;
			    if (cameraTime > 0)
			    {
				    yield return new WaitForSeconds(cameraTime);
			    }
			    Destroy(m_CurWalkAniControl.gameObject);
			    m_CurCameraAniControl = null;
                // If this object has an AudioSource, its volume fades from 1 to 0 over 5 seconds.
                // The sound on this object is then stopped and the volume restored to 1 for the
                // next cheer loop.
                if (gameObject.GetComponent<AudioSource>() != null)
                {
                    LeanTween.value(gameObject, 1, 0, 5).setOnUpdate((percent) =>
                    {
                        gameObject.GetComponent<AudioSource>().volume = percent;
                    }).setOnComplete(()=>
                    {
                        TallenorAudio.StopOnTarget(gameObject);
                        gameObject.GetComponent<AudioSource>().volume = 1;
                    });
                }
			    // A picked song is streamed only when online and audio is on. Offline, playback
			    // falls back to the role's dance track at index 1, and without a picked song the
			    // track at m_PlayerBGIndex is used. Online with audio off, nothing new starts.
			    if (sceneVideoData.m_havePickedSong)
			    {
				    if (m_Network.HasInternetConnection())
				    {
					    if (TallenorAudio.IsOn)
					    {
						    musicManager.MusicPlayBySongInfo(sceneVideoData.m_PickedSongInfo);
					    }
				    }
				    else
				    {
					    gameGlobalData.bgAudioID = gameGlobalData.GetDanceAudioID(playerVideoData.m_CurRoleID,
						    1);
					    TallenorAudio.PlayBgMusic(gameGlobalData.GetDanceAudioID(playerVideoData.m_CurRoleID,
						    1));
				    }
			    } else
			    {
				    gameGlobalData.bgAudioID = gameGlobalData.GetDanceAudioID(playerVideoData.m_CurRoleID,
					    m_PlayerBGIndex);
				    TallenorAudio.PlayBgMusic(gameGlobalData.GetDanceAudioID(playerVideoData.m_CurRoleID,
					    m_PlayerBGIndex));
			    }
			    // Mutes the sound of every battler dancer.
			    for (int e = 0; e < m_BattleRoleTeamDatas.Count; e++)
			    {
				    // Opponents are muted and loop their idle dance by name while the player team
				    // dances with this round's player effects.
				    m_BattleRoleTeamDatas[e].Animation.SetSoundEnable(false);
			    }
			    StartCoroutine("ShowBattlerDanceProvocationAni");
			    m_CurShowEffectCoroutine = StartCoroutine(PlayEffect(m_PlayerEffectData[i],m_CurRoleTeamDatas));
			    // Round i plays player skills i*4 to i*4+3; for example, round 1 plays skills 4,
			    // 5, 6 and 7. Each skill gets its own camera animation, which is destroyed when
			    // the dance coroutine ends.
			    for (int j = i* frequencySkillCount;j < (i+1) * frequencySkillCount; j++)
			    {
				    if (m_ShowDanceCoroutine != null)
				    {
					    StopCoroutine(m_ShowDanceCoroutine);
				    }
				    m_ShowDanceCoroutine = StartCoroutine(ShowDanceAni(m_CurRoleTeamDatas, sceneVideoData.m_CurPlayerSkillData[j].m_TargetAnis));
				    m_CurDanceAniControl =
					    TallenorLoad.Instantiate<GameCameraAniControl>(sceneVideoData.m_CurPlayerSkillData[j].m_AniCameraPath, transform);
				    m_CurCameraAniControl = m_CurDanceAniControl;
				    m_CurDanceAniControl.Play();
				    yield return m_ShowDanceCoroutine;
				    Destroy(m_CurDanceAniControl.gameObject);
				    m_CurDanceAniControl = null;
			    }
                
                // Effects stop before the combination dance, which runs only for a team of two or
                // more and plays one of two cheers at random.
                if (m_CurShowEffectCoroutine != null)
                {
                    StopCoroutine(m_CurShowEffectCoroutine);
                }
			    if (m_CurRoleTeamDatas.Count > 1)
			    {
				    // 团队舞蹈
				    m_ShowDanceCoroutine = StartCoroutine(ShowDanceAni(m_CurRoleTeamDatas, gameGlobalData.GetCombinationAniData(playerVideoData.m_CurRoleID)));
				    m_CurDanceAniControl =
					    TallenorLoad.Instantiate<GameCameraAniControl>(gameGlobalData.GetCombinationCameraAniPath(playerVideoData.m_CurRoleID), transform);
				    m_CurCameraAniControl = m_CurDanceAniControl;
				    m_CurDanceAniControl.Play();
				    
				    if (Random.Range(0, 2) == 0)
				    {
					    TallenorAudio.PlaySound(TallenorAudioID.Dance_BigCheer);
				    }
				    else
				    {
					    TallenorAudio.PlaySound(TallenorAudioID.Dance_Woooo);
				    }

				    yield return m_ShowDanceCoroutine;
				    Destroy(m_CurDanceAniControl.gameObject);
				    m_CurDanceAniControl = null;
			    }
			    // The opponents' idle loop stops and their sound returns. The music is then
			    // stopped through whichever system played it, and the cheer loop resumes.
			    StopCoroutine("ShowBattlerDanceProvocationAni");
			    for (int e = 0; e < m_BattleRoleTeamDatas.Count; e++)
			    {
				    m_BattleRoleTeamDatas[e].Animation.SetSoundEnable(true);
			    }
			    if (musicManager.MusicIsPlaying())
			    {
				    musicManager.MusicStop();
			    } else
			    {
				    TallenorAudio.StopBgMusic();
			    }

			    gameGlobalData.bgAudioID = string.Empty;
			    TallenorAudio.PlayOnTarget(gameObject,TallenorAudioID.Dance_CheerLoop,true);
			    // Random.Range(0, 2) on ints returns 0 or 1, so each of the two sounds has an even
			    // chance.
			    if (Random.Range(0, 2) == 0)
			    {
				    TallenorAudio.PlaySound(TallenorAudioID.Dance_Buzzz);
			    }
			    else
			    {
				    TallenorAudio.PlaySound(TallenorAudioID.Intro_Smallcheer);
			    }
			    // Opponent entrance: their entrance moves play with the right-side camera,
			    // followed by the second walk camera.
			    m_ShowDanceCoroutine = StartCoroutine(ShowDanceAni(m_BattleRoleTeamDatas, gameGlobalData.GetEntranceAnis(playerVideoData.m_CurBattleID)));
			    m_CurDanceAniControl =
				    TallenorLoad.Instantiate<GameCameraAniControl>("Camera/camera@dance_entrance_right", transform);
			    m_CurCameraAniControl = m_CurDanceAniControl;
			    m_CurDanceAniControl.Play();
			    yield return m_ShowDanceCoroutine;
			    
			    Destroy(m_CurDanceAniControl.gameObject);
			    m_CurDanceAniControl = null;
			    
			    
			    m_CurWalkAniControl = TallenorLoad.Instantiate<GameCameraAniControl>("Camera/camera@dance_scene02", transform);
			    m_CurCameraAniControl = m_CurWalkAniControl;
			    m_CurWalkAniControl.Play();
			    TallenorAudio.PlaySound(TallenorAudioID.Dance_Woooo);
			    TallenorAudio.PlaySound(TallenorAudioID.Intro_Alright);
			    yield return new WaitForSeconds(m_CurWalkAniControl.Length);
			    Destroy(m_CurWalkAniControl.gameObject);
			    m_CurCameraAniControl = null;
			    // The sides swap: the player team moves to the end slots facing -65 degrees and
			    // the opponents move to the show slots facing 0 degrees.
			    SetTeamPos(m_CurRoleTeamDatas, m_CurRoleEndPos, -65f);
			    SetTeamPos(m_BattleRoleTeamDatas, m_BattleShowPos, 0f);
			    m_CurWalkAniControl = TallenorLoad.Instantiate<GameCameraAniControl>("Camera/camera@dance_entrance_ready", transform);
			    m_CurCameraAniControl = m_CurWalkAniControl;
			    m_CurWalkAniControl.Play();
			    
			    TallenorAudio.PlaySound(TallenorAudioID.Dance_CardsIn);
			    // The opponent's banner slides in from 1000 units to the right, mirroring the
			    // player's banner.
			    m_TurnText.text = sceneVideoData.m_CurBattleName +"'s Turn!";
			    m_TurnText.transform.localPosition = new Vector3(1000,0,0);
			    m_TurnObj.SetActive(true);
			    LeanTween.moveLocalX(m_TurnText.gameObject, 0, 0.5f).setEase(LeanTweenType.easeOutBack);
			    yield return new WaitForSeconds(1);
			    m_TurnObj.SetActive(false);
			    // Reuses cameraTime from the player's turn, which was computed from the same
			    // camera asset path.
			    if (cameraTime > 0)
			    {
				    yield return new WaitForSeconds(cameraTime);
			    }
			    Destroy(m_CurWalkAniControl.gameObject);
			    m_CurCameraAniControl = null;
			    // Mirrors the player's turn. The player team is muted and loops its dance
			    // provocation, and the opponents get this round's battler effects. The cheer fades
			    // out, and the opponent's track chosen by m_BattlerMusicIndex plays.
			    for (int e = 0; e < m_CurRoleTeamDatas.Count; e++)
			    {
				    m_CurRoleTeamDatas[e].Animation.SetSoundEnable(false);
			    }
			    StartCoroutine("ShowPlayerDanceProvocationAni");
			    m_CurShowEffectCoroutine = StartCoroutine(PlayEffect(m_BattlerEffectData[i],m_BattleRoleTeamDatas));

                if (gameObject.GetComponent<AudioSource>() != null)
                {
                    LeanTween.value(gameObject, 1, 0, 5).setOnUpdate((percent) =>
                    {
                        gameObject.GetComponent<AudioSource>().volume = percent;
                    }).setOnComplete(()=>
                    {
                        TallenorAudio.StopOnTarget(gameObject);
                        gameObject.GetComponent<AudioSource>().volume = 1;
                    });
                }
			    gameGlobalData.bgAudioID = gameGlobalData.GetDanceAudioID(playerVideoData.m_CurBattleID,sceneVideoData.m_BattlerMusicIndex);
			    TallenorAudio.PlayBgMusic(gameGlobalData.GetDanceAudioID(playerVideoData.m_CurBattleID,sceneVideoData.m_BattlerMusicIndex));
			    
			    // Opponent skills use the same index range as the player's, so
			    // m_CurBattleSkillData needs at least (i+1)*4 entries for every round played.
			    var battleSkillData = sceneVideoData.m_CurBattleSkillData;
			    for (int j = i*4; j < (i+1) * 4; j++)
			    {
				    if (m_ShowDanceCoroutine != null)
				    {
					    StopCoroutine(m_ShowDanceCoroutine);
				    }
				    m_ShowDanceCoroutine = StartCoroutine(ShowDanceAni(m_BattleRoleTeamDatas, battleSkillData[j].m_TargetAnis));
				    m_CurDanceAniControl =
					    TallenorLoad.Instantiate<GameCameraAniControl>(battleSkillData[j].m_AniCameraPath, transform);
				    m_CurCameraAniControl = m_CurDanceAniControl;
				    m_CurDanceAniControl.Play();
				    
				    yield return m_ShowDanceCoroutine;
				    Destroy(m_CurDanceAniControl.gameObject);
				    m_CurDanceAniControl = null;
			    }
			    
                if (m_CurShowEffectCoroutine != null)
                {
                    StopCoroutine(m_CurShowEffectCoroutine);
                }
			    // Same combination-dance rule as for the player team, using the opponent's role
			    // ID.
			    if (m_BattleRoleTeamDatas.Count > 1)
			    {
				    // 团队舞蹈
				    m_ShowDanceCoroutine = StartCoroutine(ShowDanceAni(m_BattleRoleTeamDatas, gameGlobalData.GetCombinationAniData(playerVideoData.m_CurBattleID)));
				    m_CurDanceAniControl =
					    TallenorLoad.Instantiate<GameCameraAniControl>(gameGlobalData.GetCombinationCameraAniPath(playerVideoData.m_CurBattleID), transform);
				    m_CurCameraAniControl = m_CurDanceAniControl;
				    m_CurDanceAniControl.Play();
				    if (Random.Range(0, 2) == 0)
				    {
					    TallenorAudio.PlaySound(TallenorAudioID.Dance_BigCheer);
				    }
				    else
				    {
					    TallenorAudio.PlaySound(TallenorAudioID.Dance_Woooo);
				    }

				    yield return m_ShowDanceCoroutine;
				    Destroy(m_CurDanceAniControl.gameObject);
				    m_CurDanceAniControl = null;
			    }
			    // Ends the opponent's turn: the player team's loop stops and its sound returns,
			    // the music is stopped and the cheer loop restarts.
			    StopCoroutine("ShowPlayerDanceProvocationAni");
			    for (int e = 0; e < m_CurRoleTeamDatas.Count; e++)
			    {
				    m_CurRoleTeamDatas[e].Animation.SetSoundEnable(true);
			    }
			    TallenorAudio.StopBgMusic();
			    gameGlobalData.bgAudioID = string.Empty;
			    TallenorAudio.PlayOnTarget(gameObject,TallenorAudioID.Dance_CheerLoop,true);
			    
			    // After the first round, and only when a second round follows, the player team
			    // plays its entrance moves with the left camera to lead into that round.
			    if (i == 0 && frequency > 1)
			    {
				    m_ShowDanceCoroutine = StartCoroutine(ShowDanceAni(m_CurRoleTeamDatas, gameGlobalData.GetEntranceAnis(playerVideoData.m_CurRoleID)));
				    m_CurDanceAniControl =
					    TallenorLoad.Instantiate<GameCameraAniControl>("Camera/camera@dance_entrance_Left", transform);
				    m_CurCameraAniControl = m_CurDanceAniControl;
				    m_CurDanceAniControl.Play();
				    if (Random.Range(0, 2) == 0)
				    {
					    TallenorAudio.PlaySound(TallenorAudioID.Dance_Buzzz);
				    }
				    else
				    {
					    TallenorAudio.PlaySound(TallenorAudioID.Intro_Smallcheer);
				    }

				    yield return m_ShowDanceCoroutine;
				    Destroy(m_CurDanceAniControl.gameObject);
				    m_CurDanceAniControl = null;
			    }
		    }
		    
		    // Reached only after the last round; CleanVideo's StopAllCoroutines also ends this
		    // coroutine.
		    CleanVideo();
	    }
        
        /// <summary>
        /// 敌对方播放动作
        /// </summary>
        /// <returns></returns>
        IEnumerator ShowPlayerProvocationAni()
        {
            // Loops until stopped by name. After each pass it draws a new provocation set from
            // gameGlobalData, and each pass waits for its ShowDanceAni to finish.
            var provocationAnis = gameGlobalData.GetProvocationAnis(playerVideoData.m_CurRoleID);
            while (true)
            {
                yield return StartCoroutine(ShowDanceAni(m_CurRoleTeamDatas, provocationAnis));
                provocationAnis = gameGlobalData.GetProvocationAnis(playerVideoData.m_CurRoleID);
            }
        }
        /// <summary>
        /// 战斗方播放动作
        /// </summary>
        /// <returns></returns>
        IEnumerator ShowBattlerProvocationAni()
        {
            // Same loop for the opponent team, using the opponent's role ID.
            var provocationAnis = gameGlobalData.GetProvocationAnis(playerVideoData.m_CurBattleID);
            while (true)
            {
                yield return StartCoroutine(ShowDanceAni(m_BattleRoleTeamDatas, provocationAnis));
                provocationAnis = gameGlobalData.GetProvocationAnis(playerVideoData.m_CurBattleID);
            }
        }
        /// <summary>
        /// 玩家方舞蹈动作
        /// </summary>
        /// <returns></returns>
        IEnumerator ShowPlayerDanceProvocationAni()
        {
            // Same loop pattern, using the dance provocation sets that the idle team plays while
            // the other team dances.
            var provocationAnis = gameGlobalData.GetDanceProvocationAnis(playerVideoData.m_CurRoleID);
            while (true)
            {
                yield return StartCoroutine(ShowDanceAni(m_CurRoleTeamDatas, provocationAnis));
                provocationAnis = gameGlobalData.GetDanceProvocationAnis(playerVideoData.m_CurRoleID);
            }
        }
        /// <summary>
        /// 战斗方舞蹈动作
        /// </summary>
        /// <returns></returns>
        IEnumerator ShowBattlerDanceProvocationAni()
        {
            // Opponent version, started by ShowPopupDance and during the player's turns in
            // ShowAllDance.
            var provocationAnis = gameGlobalData.GetDanceProvocationAnis(playerVideoData.m_CurBattleID);
            while (true)
            {
                yield return StartCoroutine(ShowDanceAni(m_BattleRoleTeamDatas, provocationAnis));
                provocationAnis = gameGlobalData.GetDanceProvocationAnis(playerVideoData.m_CurBattleID);
            }
        }

        /// <summary>
        /// 用指定方初始化名称
        /// </summary>
        /// <param name="roleData"></param>
        void InitPlayerName(GameDanceRoleBaseData roleData)
        {
            // Binds the label to the given dancer; InitDance passes the player team's main role.
            m_PlayerName.InitFollowParent(roleData);
        }

        /// <summary>
        /// 展示玩家名称
        /// </summary>
        void ShowPlayerName()
        {
            m_PlayerName.gameObject.SetActive(true);
        }

        /// <summary>
        /// 关闭玩家名称
        /// </summary>
        void HidePlayerName()
        {
            m_PlayerName.gameObject.SetActive(false);
        }
        /// <summary>
        /// 用指定方初始化名称
        /// </summary>
        /// <param name="roleData"></param>
        void InitBattlerName(GameDanceRoleBaseData roleData)
        {
            // InitDance binds this label to the opponent team's index 0.
            m_BattlerName.InitFollowParent(roleData);
        }

        /// <summary>
        /// 展示玩家名称
        /// </summary>
        void ShowBattlerName(string name)
        {
            // The label text is set on the same object that holds the GameFollowBone component,
            // then the label is shown.
            m_BattlerName.GetComponent<Text>().text = name;
            m_BattlerName.gameObject.SetActive(true);
        }

        /// <summary>
        /// 关闭玩家名称
        /// </summary>
        void HideBattlerName()
        {
            m_BattlerName.gameObject.SetActive(false);
        }
        
        /// <summary>
        /// 设置角色位置
        /// </summary>
        /// <param name="teamData">所属队伍</param>
        /// <param name="pos">位置队列</param>
        void SetTeamPos(List<GameDanceRoleBaseData> teamData, Vector3[] pos, float euleranglesY)
        {
            // pos[i] belongs to team member i, so pos needs at least as many entries as the team
            // has members. Every member is shown and reset to standby.
            for (int i = 0; i < teamData.Count; i++)
            {
                teamData[i].role.transform.localPosition = pos[i];
                teamData[i].role.transform.localEulerAngles = new Vector3(0, euleranglesY, 0);
                teamData[i].role.gameObject.SetActive(true);
                teamData[i].Animation.PlayAnimation(animatorData.CA_Dance_Standby, false);
            }
        }

        /// <summary>
        /// 展示舞蹈
        /// </summary>
        /// <param name="roleDatas">舞蹈者数据</param>
        /// <param name="aniData">舞蹈动作数据</param>
        /// <returns></returns>
        IEnumerator ShowDanceAni(List<GameDanceRoleBaseData> roleDatas, GameDanceAniData aniData)
        {
            // Each dancer plays the clip at its own index in the boy or girl list, so the lists
            // need an entry for every team position that uses them.
            for (int i = 0; i < roleDatas.Count; i++)
            {
                if (roleDatas[i].isBoy)
                {
                    roleDatas[i].Animation.PlayAnimation(aniData.m_BoyPlayerAnis[i], false);
                }
                else
                {
                    roleDatas[i].Animation.PlayAnimation(aniData.m_GirlsPlayerAnis[i], false);
                }
            }

            // The wait uses only the last dancer's clip length; with three dancers, it is team
            // member 2's clip. Team lists always contain the main role, so the index is never
            // negative.
            var time = 0f;
            if (roleDatas[roleDatas.Count-1].isBoy)
            {
                time = roleDatas[roleDatas.Count-1].Animation.GetAnimatinClipLength(
                    aniData.m_BoyPlayerAnis[roleDatas.Count-1]);
            }
            else
            {
                time = roleDatas[roleDatas.Count-1].Animation.GetAnimatinClipLength(
                    aniData.m_GirlsPlayerAnis[roleDatas.Count-1]);
            }

            yield return new WaitForSeconds(time);
        }
        /// <summary>
        /// 展示特效
        /// </summary>
        /// <param name="effectData">特效数据</param>
        /// <param name="roleTeamDatas">跳舞数据</param>
        /// <returns></returns>
        IEnumerator PlayEffect(List<GameSceneEffectData> effectData,List<GameDanceRoleBaseData> roleTeamDatas)
        {
            // Effects fire in list order, timed from when this coroutine starts. On each
            // 0.1-second tick, at most one effect whose m_Time has passed is applied, so the list
            // must be sorted by time. Two effects both at 2.0 s fire about 0.1 s apart. An empty
            // list ends at once.
            var time = Time.time;
            int effectIndex = 0;
            while (effectIndex < effectData.Count)
            {
                if (Time.time >= time + effectData[effectIndex].m_Time)
                {
                    switch (effectData[effectIndex].m_EffectCategory)
                    {
                        case DanceEffectCategory.DanceEffect_Dance:
                            // Dance and light effects stop every tag of their category first. They
                            // then attach the tags matching the effect index to the team member
                            // named by each tag's m_RoleIndex, skipping roles the team lacks.
                            for (int i = 0; i < m_EffectDance.Length; i++)
                            {
                                m_EffectDance[i].StopEffect();
                                if (m_EffectDance[i].m_Index == effectData[effectIndex].m_Index
                                && m_EffectDance[i].m_RoleIndex < roleTeamDatas.Count)
                                {
                                    m_EffectDance[i].InitFollowParent(roleTeamDatas[m_EffectDance[i].m_RoleIndex].role);
                                }
                            }
                            break;
                        case DanceEffectCategory.DanceEffect_Interactive:
                            // Interactive effects only play a sound: index 0 plays one sound and
                            // any other index plays another.
                            if (effectData[effectIndex].m_Index == 0)
                            {
                                TallenorAudio.PlaySound(TallenorAudioID.Dance_Interactive_01);
                            }
                            else
                            {
                                TallenorAudio.PlaySound(TallenorAudioID.Intro_Contest_Applause);
                            }
                            break;
                        case DanceEffectCategory.DanceEffect_Light:
                            for (int i = 0; i < m_EffectLights.Length; i++)
                            {
                                m_EffectLights[i].StopEffect();
                                if (m_EffectLights[i].m_Index == effectData[effectIndex].m_Index
                                    && m_EffectLights[i].m_RoleIndex < roleTeamDatas.Count)
                                {
                                    m_EffectLights[i].InitFollowParent(roleTeamDatas[m_EffectLights[i].m_RoleIndex].role);
                                }
                            }
                            break;
                        case DanceEffectCategory.DanceEffect_Stage:
                            for (int i = 0; i < m_EffectStage.Length; i++)
                            {
                                // Stage effects with index 7 follow a team member like the dance
                                // effects, while other indices play in place. Stage tags are not
                                // stopped first.
                                if (effectData[effectIndex].m_Index == m_EffectStage[i].m_Index)
                                {
                                    if (effectData[effectIndex].m_Index == 7)
                                    {
                                        if (m_EffectStage[i].m_RoleIndex < roleTeamDatas.Count)
                                        {
                                            m_EffectStage[i].InitFollowParent(roleTeamDatas[m_EffectStage[i].m_RoleIndex]
                                                .role);
                                        }
                                    }
                                    else
                                    {
                                        m_EffectStage[i].PlayEffect();
                                    }
                                }
                            }
                            break;
                    }
                    effectIndex++;
                }
                yield return new WaitForSeconds(0.1f);
            }
        }
        #endregion

        /// <summary>
        /// AddListener and RemoveListener take this view as the IBackButtonListener whose
        /// HandleBackButtonPress is called.
        /// </summary>
        [Inject]
        public BackButtonService backButtonService { get; set; }


        /// <summary>
        /// Called from PlayDance in full-screen mode only.
        /// </summary>
        public void SubscribeToBackButtonEvent()
        {
            backButtonService.AddListener(this);
        }

        public void UnSubscribeFromBackButtonEvent()
        {
            backButtonService.RemoveListener(this);
        }

        /// <summary>
        /// OnBackButtonPress as written here returns true on every path, so the press is always
        /// reported as handled.
        /// </summary>
        public bool HandleBackButtonPress()
        {
            return OnBackButtonPress();
        }

        virtual protected bool OnBackButtonPress()
        {

            // While touch input is disabled, the press is swallowed without any action.
            if (!TallenorMainController.Instance.TouchEnable )
            {
                return true;
            }
		
            // In popup mode the press is swallowed and the replay continues. Otherwise time scale
            // is reset, a song paused by RecordPause is stopped directly, and CleanVideo tears the
            // replay down.
            if (!m_IsPopup)
            {
                Time.timeScale = 1;
                if (m_IsPause && m_CurPlayMusicSong)
                {
                    musicManager.MusicStop();
                }
                CleanVideo();
            }

            return true;
		
        }
    }

    
}
