/*
 * Runs a dance contest scene as a sequence of phases held in DanceSceneStatus: stage design or
 * dance-move selection first, then a scripted battle between the player's team and a generated
 * opponent team, then video save, voting and results. initCharacter builds both teams and a DJ and
 * hides them; each phase's coroutine places and shows the members it needs. ChangeDanceSceneStatus
 * is the single place that sets the phase and starts that phase's coroutine. Scripted shots work
 * by assigning a camera animation prefab to m_CurCameraAniControl, which Update copies onto the
 * main camera every frame, and destroying the prefab after its Length. Injected signals,
 * talk-dialog closes and popup closes drive the steps after the battle.
 */
namespace Game
{
	using System.Collections.Generic;
	using UnityEngine;
	using TabTale;
	using System.Collections;
	using ZenmeNia;
	using UnityEngine.UI;
	using TabTale.Plugins.PSDK;
	
	/// <summary>
	/// Overrides hooks of GameGenericSceneBase; most overrides call the base first, while Clear and
	/// RemoveListeners call it last, OnPopupClose never calls it, and OnBackButtonPress calls it
	/// only for some phases.
	/// </summary>
	public class GameDanceSceneManage : GameGenericSceneBase
	{
        /// <summary>
        /// Size of every cached slot-position array built in InitDance; team lists are indexed
        /// straight into these arrays, so a team must hold at most three members.
        /// </summary>
        private const int PlayerCount = 3;

        [SerializeField]
        private GameDanceStageUIControl DanceStageUIControl;
		/// <summary>
		/// Written only by ChangeDanceSceneStatus; Update, Clear, ShowPausePopup and
		/// OnBackButtonPress all branch on it.
		/// </summary>
		private DanceSceneStatus m_CurDanceSceneStatus;
		/// <summary>
		/// Camera animation prefab the main camera follows in Update; set to null after each prefab
		/// is destroyed so Update stops reading a destroyed object.
		/// </summary>
		private GameCameraAniControl m_CurCameraAniControl;
		public List<GameDanceRoleBaseData> m_CurRoleTeamDatas;//玩家的团队
		private List<GameDanceRoleBaseData> m_BattleRoleTeamDatas;//敌人的团队
        /// <summary>
        /// Resolved in initCharacter; supplies animation ids such as CA_Dance_Standby that the team
        /// controllers play.
        /// </summary>
        private GameAnimatorData animatorData;
        /// <summary>
        /// Bone transform under the player's main role; during dance selection Update keeps the
        /// camera's x aligned with it.
        /// </summary>
        private Transform pFlowTrans;

        private GameRoleID m_CurRoleID;
        private GameRoleID m_BattlerID;

        /// <summary>
        /// Extra character shown only in the post-battle DJ shot; it is created in initCharacter
        /// and kept hidden until ShowDJCameraAni.
        /// </summary>
        private TallenorRoleEntity m_RoleDJ;
        private GameObject microphone;
        private Animation microphoneAnim;

		
		
		[SerializeField]
		private GameObject m_BackObj;
		/// <summary>
		/// True while the "inScene" ad location is on screen; ShowDance polls it every frame and
		/// OnClosed clears it.
		/// </summary>
		private bool m_IsInScene;
		/// <summary>
		/// Audio on/off state saved before the ad mutes sound, restored by OnClosed.
		/// </summary>
		private bool m_SoundEnable;
		/// <summary>
		/// Turned on at the end of ShowDance and off when the Finish phase starts;
		/// OnApplicationPause shows the pause popup on resume only while it is true.
		/// </summary>
		private bool m_CanShowPausePopup;
		
		[Inject]
		public GameCrewRoleData crowRoleData { get; set; }
		
		[Inject]
		public GameDanceData danceData { get; set; }
		
		[SerializeField]
		private GameDanceSelectDanceUIControl DanceSkillUIControl;
		/// <summary>
		/// Local offsets for the selection preview, one per team slot, filled in InitSelectDance.
		/// </summary>
		private Vector3[] m_SelectDanceStartPos;
		/// <summary>
		/// Outer skill-preview coroutine; kept so a new preview can stop the one still running.
		/// </summary>
		private Coroutine m_ShowSkillDanceCoroutine;
		/// <summary>
		/// Coroutine of the dance animation currently playing; shared by the skill preview and the
		/// battle so starting a new animation can stop the old one first.
		/// </summary>
		private Coroutine m_ShowDanceCoroutine;

        
        //随机排舞的部分
#region Random Dance
        [SerializeField]
		private GameDanceUIControl m_DanceUIControl;
		/// <summary>
		/// Each slot array below needs at least PlayerCount entries; InitDance copies their world
		/// positions once, and those values are later written to role localPosition.
		/// </summary>
		[SerializeField]
		private Transform[] m_CurRoleStartTrans;
		[SerializeField]
		private Transform[] m_BattleStartTrans;
		
		[SerializeField]
		private Transform[] m_CurRoleShowTrans;
		[SerializeField]
		private Transform[] m_BattleShowTrans;
		
		[SerializeField]
		private Transform[] m_CurRoleEndTrans;
		[SerializeField]
		private Transform[] m_BattleEndTrans;
		
		[SerializeField]
		private Transform[] m_CurRoleResultTrans;
		[SerializeField]
		private Transform[] m_BattleResultTrans;
		
		private Vector3[] m_CurRoleStartPos;
		private Vector3[] m_BattleStartPos;
		
		private Vector3[] m_CurRoleEndPos;
		private Vector3[] m_BattleEndPos;

		private Vector3[] m_CurRoleShowPos;
		private Vector3[] m_BattleShowPos;

		private Vector3[] m_CurRoleResultPos;
		private Vector3[] m_BattleResultPos;
		
		/// <summary>
		/// Timer value stamped on each effect the player records; advanced by the EffectTime
		/// coroutine.
		/// </summary>
		private float m_EffectTime;
		
		
		/// <summary>
		/// Points at danceData.m_CurPlayerEffectData for the current round, so the click handlers
		/// append straight into the shared dance data.
		/// </summary>
		private List<GameSceneEffectData> m_SceneEffectData;
		
		/// <summary>
		/// Camera prefab for the current dance or combination move; destroyed when that move's
		/// animation ends.
		/// </summary>
		private GameCameraAniControl m_CurDanceAniControl;
		/// <summary>
		/// Camera prefab for walk and ready shots between turns.
		/// </summary>
		private GameCameraAniControl m_CurWalkAniControl;
		[SerializeField]
		private GameDanceVSControl m_DanceVSControl;
		
		[SerializeField]
		private GameObject m_TurnObj;
		[SerializeField]
		private Text m_TurnText;
		[SerializeField]
		private GameObject m_RoundObj;
		/// <summary>
		/// Coroutine replaying the opponent's recorded effects; stopped when the opponent's skills
		/// finish.
		/// </summary>
		private Coroutine m_CurShowEffectCoroutine;
		
		/// <summary>
		/// Effect tags are matched to recorded effects by their m_Index in PlayEffect, and their
		/// m_RoleIndex picks the team member they follow.
		/// </summary>
		[SerializeField]
		private GameDanceEffectLightTag[] m_EffectLights;
		[SerializeField]
		private GameDanceEffectDanceTag[] m_EffectDance;
		[SerializeField]
		private GameDanceEffectStageTag[] m_EffectStage;
		
		[SerializeField]
		private GameTalkControl m_TalkControl;
		
		[SerializeField]
		private GameContestRankView m_RankView;
		[SerializeField]
		private GameFollowBone m_WinnerImage;
		[SerializeField]
		private GameObject m_ResultFlowerEffect;
		
		private RateUsService m_RateUsService;
		
		/// <summary>
		/// True while the DJ's vote-video talk is showing; OnBackButtonPress hides the talk in that
		/// case and closing that dialog clears the flag.
		/// </summary>
		private bool m_IsTalkVote;

		
		[SerializeField]
		private Transform m_RecordVideoParent;
		[SerializeField]
		private GameRecordManage m_RecordManage;
		[SerializeField]
		private GameFollowBone m_PlayerName;
		[SerializeField]
		private GameFollowBone m_BattlerName;
    
#endregion

        /// <summary>
        /// Static so any value would be shared by every instance of this scene class.
        /// </summary>
        private static Dictionary<string, int> egg;

        /// <summary>
        /// Guards the SkillDone button so saving the selection and showing the level popup run only
        /// once; nothing in this class sets it back to true.
        /// </summary>
        private bool m_CanClickSkillDone = true;
        /// <summary>
        /// Turned off by SkillDone and on again when the Dance phase begins; OnBackButtonPress
        /// ignores the back key while it is false.
        /// </summary>
        private bool m_CanUseBackBtn = true;

        /// <summary>
        /// Runs every frame and overwrites the camera transform, so camera tweens only take effect
        /// when neither branch applies or on the axes a branch leaves alone.
        /// </summary>
        void Update()
        {
            if (m_CurDanceSceneStatus == DanceSceneStatus.DanceScene_SelectDance && pFlowTrans != null)
            {
                // Time.time is passed as the interpolation factor and Mathf.Lerp clamps it to 1,
                // so once the game has run one second the camera x is set to the bone x every
                // frame; y and z are left to other code.
                Camera.main.transform.position = new Vector3(Mathf.Lerp(Camera.main.transform.position.x, pFlowTrans.position.x, Time.time), Camera.main.transform.position.y, Camera.main.transform.position.z);
            }
            else if (m_CurCameraAniControl != null)
            {
                // Camera prefabs expose a moving point and a look-at point; copying both each
                // frame makes the main camera replay the prefab's animation.
                Camera.main.transform.position = m_CurCameraAniControl.m_MoveTrans.position;
                Camera.main.transform.LookAt(m_CurCameraAniControl.m_LookTrans.position);
            }
        }

        /// <summary>
        /// Scene exit clean-up: star progress is cleared and saved only when FlowStep is above 1
        /// and the exit happens during the Dance or Finish phase; stage items and global data are
        /// reset on every exit.
        /// </summary>
        public override void Clear()
        {
            //退出的时候进行对应的清理工作
            if (recordStateModel.FlowStep > 1)
            {
                if (m_CurDanceSceneStatus == DanceSceneStatus.DanceScene_Dance || m_CurDanceSceneStatus == DanceSceneStatus.DanceScene_Finish)
                {
                    GlobalData.curRoleInfos.ClearSceneStar();
                    GlobalData.SaveRoleInfos();

                    // The lock event is logged only after the first-time flow is done and the
                    // dance pack has not been bought.
                    if (GlobalData.FirstTimeFlowFinished && !TallenorStoreControl.Instance.IsPurchased(TallenorStoreID.Dancepack))
                    {
                        TallenorFlurry.LogEvent("Main_Scene_Lock");
                    }
                }
            }
            GlobalData.ResetStageItemData();
            GlobalData.CleanGLD();

            base.Clear();
        }

        /// <summary>
        /// Each subscription here has a matching removal in RemoveListeners; adding a signal in one
        /// place without the other would keep a handler alive after the scene closes.
        /// </summary>
        protected override void AddListeners()
        {
            base.AddListeners();
            talkDialogCloseSignal.AddListener(OnTalkDialogClose);
            danceSkillItemBtnClick.AddListener(OnDanceSkillItemBtnClick);
            effectStageItemClickSignal.AddListener(OnEffectStageItemClick);
            effectLightItemClickSignal.AddListener(OnEffectLightItemClick);
            effectDanceItemClickSignal.AddListener(OnEffectDanceItemClick);
            effectInteractiveItemClickSignal.AddListener(OnEffectInteractiveItemClick);
            m_FinishedSingal.AddListener(OnStarFinished);
        }

        /// <summary>
        /// Removes the same seven handlers before the base removes its own.
        /// </summary>
        protected override void RemoveListeners()
        {
            talkDialogCloseSignal.RemoveListener(OnTalkDialogClose);
            danceSkillItemBtnClick.RemoveListener(OnDanceSkillItemBtnClick);
            effectStageItemClickSignal.RemoveListener(OnEffectStageItemClick);
            effectLightItemClickSignal.RemoveListener(OnEffectLightItemClick);
            effectDanceItemClickSignal.RemoveListener(OnEffectDanceItemClick);
            effectInteractiveItemClickSignal.RemoveListener(OnEffectInteractiveItemClick);
            m_FinishedSingal.RemoveListener(OnStarFinished);
            base.RemoveListeners();
        }

        /// <summary>
        /// Builds the player team, the opponent team and the DJ; it relies on base.initCharacter
        /// having set m_CurRole, which becomes the player's main role.
        /// </summary>
        protected override void initCharacter()
        {
            base.initCharacter();

            // The back object is shown only when EnterDanceTime is 0, the entry that goes straight
            // to dance selection.
            if (recordStateModel.EnterDanceTime == 0)
            {
                m_BackObj.SetActive(true);
            }

            // The injected interface is cast to the concrete RateUsService to read NeverShow; an
            // explicit cast throws InvalidCastException if a different implementation is bound.
            m_RateUsService = (RateUsService)rateUsService;
            //动画初始化
            animatorData = TallenorRoot.GetInstance<GameAnimatorData>();

            m_CurRoleID = GlobalData.curRole;
            m_BattlerID = GlobalData.GetBattleRoleID();

            //玩家的处理
            m_CurRoleTeamDatas = new List<GameDanceRoleBaseData>();
            //创建主角
            GameDanceRoleBaseData mainRoleData = new GameDanceRoleBaseData();
            // Main roles always take slot 0 and isBoy false, so ShowDanceAni plays the girl
            // animation arrays for them.
            mainRoleData.roleID = m_CurRoleID;
            mainRoleData.m_Index = 0;
            mainRoleData.isMainRole = true;
            mainRoleData.isBoy = false;
            mainRoleData.role = m_CurRole;
            SetAnimatorControl(mainRoleData);
            m_CurRoleTeamDatas.Add(mainRoleData);

            //创建团队
            if (GlobalData.curRoleInfos.teamIndex != -1)
            {
                List<GameDanceRoleBaseData> crow = crowRoleData.CreateCrew(m_CurRoleID, GlobalData.curRoleInfos.teamIndex);
                for (int i = 0; i < crow.Count; i++)
                {
                    crow[i].m_Index = i + 1;
                    SetAnimatorControl(crow[i]);
                    m_CurRoleTeamDatas.Add(crow[i]);
                }
            }

            // Every member stays hidden until a phase positions and shows it.
            for (int i = 0; i < m_CurRoleTeamDatas.Count; i++)
            {
                m_CurRoleTeamDatas[i].role.gameObject.SetActive(false);
            }

            //对战者
            m_BattleRoleTeamDatas = new List<GameDanceRoleBaseData>();
            GameRoleID rID = m_BattlerID;
            // The opponent prefab name comes from the role table; a missing role id makes the
            // dictionary lookup throw KeyNotFoundException.
            string tRolePrefabName = gameGlobalData.m_RoleBaseInfoDic[rID];
            TallenorRoleEntity tBattleRole = roleControl.CreateTempRole(tRolePrefabName,tRolePrefabName);
	        // The random suit is stored in danceData so the same outfit can be read by other code;
	        // hair and pants are adjusted in the callback once the dress items are added.
	        danceData.m_CurBattleDressData = tBattleRole.Dress.DressHolder.GetRandomSuitItemIds();
	        tBattleRole.Dress.AddDressItem(danceData.m_CurBattleDressData,(List<TallenorDressItemModelSet> t)=>
			{
				gameGlobalData.ChangeHair(tBattleRole);
				gameGlobalData.AddHiphopPantsCloth(tBattleRole);
			});
            //创建主角
            mainRoleData = new GameDanceRoleBaseData();
            mainRoleData.roleID = rID;
            mainRoleData.m_Index = 0;
            mainRoleData.isMainRole = true;
            mainRoleData.isBoy = false;
            mainRoleData.role = tBattleRole;
            SetAnimatorControl(mainRoleData);
            m_BattleRoleTeamDatas.Add(mainRoleData);
            //创建团队
            if (GlobalData.curRoleInfos.teamIndex != -1)
            {
	            // Random.Range with int arguments excludes the maximum, so the crew index is 0 to
	            // 9; the opponent gets a crew only when the player has one.
	            danceData.m_CurBattleTeamIndex = UnityEngine.Random.Range(0,10);
                List<GameDanceRoleBaseData> crow = crowRoleData.CreateCrew(rID, danceData.m_CurBattleTeamIndex);
                for (int i = 0; i < crow.Count; i++)
                {
                    crow[i].m_Index = i + 1;
                    SetAnimatorControl(crow[i]);
                    m_BattleRoleTeamDatas.Add(crow[i]);
                }
            }
            for (int i = 0; i < m_BattleRoleTeamDatas.Count; i++)
            {
                m_BattleRoleTeamDatas[i].role.gameObject.SetActive(false);
            }

            // The DJ is placed 1.9 units behind the local origin, given a fixed outfit and its own
            // animator, and keeps the microphone as a child so it moves with it.
            m_RoleDJ = roleControl.CreateTempRole("boy", "DJ");
            m_RoleDJ.gameObject.SetActive(false);
            m_RoleDJ.Dress.AddDressItem(new List<string>() { "boy_hair_002_001", "boy_top_001_001", "boy_jackets_005_001", "boy_bottom_004_001", "boy_shoes_003_001" });
            m_RoleDJ.transform.localPosition = new Vector3(0, 0, -1.9f);
            m_RoleDJ.Animation.SetAnimatorController("DJ_DanceAnimator");
            microphone = TallenorLoad.InstantiateOrCreate("microphone", m_RoleDJ.transform, TallenorLoad.TransStayOption.Non);
            microphoneAnim = microphone.GetComponent<Animation>();
            microphone.SetActive(false);

            // Looked up by the bone name Bip001 under the player's main role; Update tracks it
            // during selection.
            pFlowTrans = m_CurRole.transform.FindNode("Bip001");
        }

        /// <summary>
        /// Clears the picked song so the next scene entry starts without one, and stops that music.
        /// </summary>
        protected override void PlayEnd()
        {
            base.PlayEnd();

            danceData.pickedSongInfo = null;
            danceData.havePickedSong = false;
            musicManager.MusicStop();
        }

        /// <summary>
        /// Resets every member of both teams: hidden, moved to the origin, tweens cancelled and
        /// animation sound turned back on after the battle muted it.
        /// </summary>
        protected override void cleanCharacter()
        {
            base.cleanCharacter();
	        
            for (int i = 0; i < m_CurRoleTeamDatas.Count; i++)
            {
                m_CurRoleTeamDatas[i].role.gameObject.SetActive(false);
                m_CurRoleTeamDatas[i].role.transform.position = Vector3.zero;
                LeanTween.cancel(m_CurRoleTeamDatas[i].role.gameObject);
                m_CurRoleTeamDatas[i].Animation.SetSoundEnable(true);
            }
            for (int i = 0; i < m_BattleRoleTeamDatas.Count; i++)
            {
                m_BattleRoleTeamDatas[i].role.gameObject.SetActive(false);
                m_BattleRoleTeamDatas[i].role.transform.position = Vector3.zero;
                LeanTween.cancel(m_BattleRoleTeamDatas[i].role.gameObject);
                m_BattleRoleTeamDatas[i].Animation.SetSoundEnable(true);
            }
        }
        

        /// <summary>
        /// Picks a replacement animator controller by role and slot: Ballet uses the main
        /// controller for slot 0 and for any slot above 2, with its own controllers for slots 1 and
        /// 2; HipHop picks by main role, then by boy or girl. For any other role id
        /// roleData.Animation must already be set, because the final call uses it.
        /// </summary>
        private void SetAnimatorControl(GameDanceRoleBaseData roleData)
        {
            if (roleData.roleID == GameRoleID.Ballet)
            {
                switch (roleData.m_Index)
                {
                    case 0:
                        roleData.Animation = roleData.role.Animation.gameObject.GetOrAddComponent<GameReplaceAnimatorControl>();
                        roleData.Animation.SetInitInfo("Ballet_DanceAnimator", new GameReplaceAnimationDataBase());
                        break;
                    case 1:
                        roleData.Animation = roleData.role.Animation.gameObject.GetOrAddComponent<GameReplaceAnimatorControl>();
                        roleData.Animation.SetInitInfo("Ballet_Dance01Animator", new GameReplaceAnimationDataBase());
                        break;
                    case 2:
                        roleData.Animation = roleData.role.Animation.gameObject.GetOrAddComponent<GameReplaceAnimatorControl>();
                        roleData.Animation.SetInitInfo("Ballet_Dance02Animator", new GameReplaceAnimationDataBase());
                        break;
                    default:
                        roleData.Animation = roleData.role.Animation.gameObject.GetOrAddComponent<GameReplaceAnimatorControl>();
                        roleData.Animation.SetInitInfo("Ballet_DanceAnimator", new GameReplaceAnimationDataBase());
                        break;
                }

            }
            else if (roleData.roleID == GameRoleID.HipHop)
            {
                // Main roles are created with isBoy false, so a HipHop main role always gets
                // Dance01 here.
                if (roleData.isMainRole)
                {
                    roleData.Animation = roleData.role.Animation.gameObject.GetOrAddComponent<GameReplaceAnimatorControl>();
                    roleData.Animation.SetInitInfo("Hiphop_Dance01Animator", new GameReplaceAnimationDataBase());
                }
                else
                {
                    if (roleData.isBoy)
                    {
                        roleData.Animation = roleData.role.Animation.gameObject.GetOrAddComponent<GameReplaceAnimatorControl>();
                        roleData.Animation.SetInitInfo("Hiphop_DanceBoyAnimator", new GameReplaceAnimationDataBase());
                    }
                    else
                    {
                        roleData.Animation = roleData.role.Animation.gameObject.GetOrAddComponent<GameReplaceAnimatorControl>();
                        roleData.Animation.SetInitInfo("Hiphop_Dance02Animator", new GameReplaceAnimationDataBase());
                    }
                }

            }
            // Turns off the controller's auto-switch setting for every role passed through this
            // method.
            roleData.Animation.SetAutoSwithEnable(false);
        }

        /// <summary>
        /// EnterDanceTime 0 skips stage design and opens dance selection; 1 also starts the mentor
        /// guide alongside the stage phase; any higher value opens the stage phase only.
        /// </summary>
        protected override void OnLoadingFinished()
        {
            base.OnLoadingFinished();

            if (recordStateModel.EnterDanceTime == 0)
            {
                ChangeDanceSceneStatus(DanceSceneStatus.DanceScene_SelectDance);
            }
            else
            {
                if (recordStateModel.EnterDanceTime == 1)
                {
                    StartCoroutine(GuideDesignDanceScene());
                }
                ChangeDanceSceneStatus(DanceSceneStatus.DanceScene_Stage);
            }
        }

        /// <summary>
        /// 切换舞台状态
        /// </summary>
        private void ChangeDanceSceneStatus(DanceSceneStatus sceneStatus)
        {
            // The phase is stored before the coroutine starts so Update and the back button see it
            // at once; coroutines of the previous phase are not stopped here.
            m_CurDanceSceneStatus = sceneStatus;
            switch (m_CurDanceSceneStatus)
            {
                // A status without a case, such as DanceScene_Init, only updates the stored phase.
                case DanceSceneStatus.DanceScene_Stage:
                    StartCoroutine(ShowStage());
                    break;
                    
                case DanceSceneStatus.DanceScene_SelectDance:
                    StartCoroutine(ShowSelectDance());
                    break;
                    
                case DanceSceneStatus.DanceScene_Dance:
                    m_CanUseBackBtn = true;
                    StartCoroutine(ShowDance());
                    break;
                // Clearing the flag first stops a resume during the finish sequence from opening
                // the pause popup.
                case DanceSceneStatus.DanceScene_Finish:
                    m_CanShowPausePopup = false;
                    StartCoroutine(ShowDanceFinish());
                    break;
            }
        }
		
        /// <summary>
        /// With a crew, the achievement key is the role name followed by the team index, for
        /// example Ballet with team 2 gives Ballet2; after a 0.5 second wait for the dance UI to
        /// hide, InitFinish opens the video save popup.
        /// </summary>
        IEnumerator ShowDanceFinish()
        {
            if (GlobalData.curRoleInfos.teamIndex >= 0)
            {
                string dreamTeam = GlobalData.curRole.ToString() + GlobalData.curRoleInfos.teamIndex.ToString();
                GameCenterData.Instance.SetDreamTeamAchievements(dreamTeam);
            }
            m_DanceUIControl.HideDanceUI();
            yield return new WaitForSeconds(0.5f);

            //出视频保存界面
            InitFinish();
        }

        /// <summary>
        /// Touch is off for the whole transition; each 0.5 second wait matches the camera tween and
        /// UI animation times before the next step, and the dress signal is sent one frame after
        /// the team is shown.
        /// </summary>
        IEnumerator ShowSelectDance()
        {
            TallenorMainController.Instance.TouchEnable = false;

            LeanTween.move(Camera.main.gameObject, new Vector3(0, 1.09f, 3.77f),0.5f).setEase(LeanTweenType.easeOutQuad);
            LeanTween.rotate(Camera.main.gameObject, new Vector3(6.93f, -180, 0),0.5f).setEase(LeanTweenType.easeOutQuad);


            DanceStageUIControl.HideStageUI();
            yield return new WaitForSeconds(0.5f);
            DanceSkillUIControl.gameObject.SetActive(true);
            DanceStageUIControl.gameObject.SetActive(false);
            DanceSkillUIControl.Init();
            DanceSkillUIControl.ShowSkillUI();
            yield return new WaitForSeconds(0.5f);
            InitSelectDance();
            yield return new WaitForEndOfFrame();
	        TallenorSignals.DressClothStateSignal.Dispatch(true);
            TallenorMainController.Instance.TouchEnable = true;
        }
        /// <summary>
        /// Starts a timed analytics event; EndDanceMovesDuration closes it by the same name, so the
        /// two must be called in pairs.
        /// </summary>
        private void StartDanceMovesDuration()
        {
            TallenorFlurry.TimeStart("Dance Moves Ballerina_duration_unlocked");
        }
        private void EndDanceMovesDuration()
        {
            TallenorFlurry.TimeEnd("Dance Moves Ballerina_duration_unlocked");
        }
        /// <summary>
        /// InitStage hides the player team before the panels swap; the two 0.5 second waits let the
        /// skill UI hide and the stage UI show before touch is turned back on.
        /// </summary>
        IEnumerator ShowStage()
        {
            TallenorMainController.Instance.TouchEnable = false;
            InitStage();
            DanceSkillUIControl.HideSkillUI();
            yield return new WaitForSeconds(0.5f);
            DanceSkillUIControl.gameObject.SetActive(false);
            DanceStageUIControl.gameObject.SetActive(true);
            DanceStageUIControl.Init();
            DanceStageUIControl.ShowStageUI();
            yield return new WaitForSeconds(0.5f);
            TallenorMainController.Instance.TouchEnable = true;
        }
        
        
        /// <summary>
        /// Close callback for ad locations; only the "inScene" location restores sound and lets
        /// ShowDance's wait loop end, and the attributes value is not read.
        /// </summary>
        public void OnClosed(string location, long attributes)
        {
            Debug.LogError(location);
            if (location == "inScene")
            {
                TallenorAudio.IsOn = m_SoundEnable;
                m_IsInScene = false;
                Debug.LogError(m_IsInScene);
            }
        }

        /// <summary>
        /// When an interstitial is allowed and the "inScene" location is ready, music is stopped,
        /// sound is saved and muted, and the coroutine waits a frame at a time until OnClosed
        /// clears m_IsInScene, then unsubscribes. Without the ad it goes straight to the dance UI.
        /// </summary>
        private IEnumerator ShowDance()
        {
            if (TallenorMainController.AdsControl.GetInsterstitialEnable() && PSDKMgr.Instance.GetLocationManagerService().IsLocationReady("inScene"))
            {
                if (danceData.havePickedSong)
                {
                    musicManager.MusicStop();
                }

                m_IsInScene = true;
                m_SoundEnable = TallenorAudio.IsOn;
                TallenorAudio.IsOn = false;
                PsdkSingleton<PsdkEventSystem>.Instance.onClosedEvent += OnClosed;
                PSDKMgr.Instance.GetLocationManagerService().ReportLocation("inScene");
                PSDKMgr.Instance.GetLocationManagerService().Show("inScene");
	            Debug.LogError(PSDKMgr.Instance.GetLocationManagerService().GetType());
                while (m_IsInScene)
                {
                    Debug.LogError(m_IsInScene);
                    yield return new WaitForEndOfFrame();
                }
                PsdkSingleton<PsdkEventSystem>.Instance.onClosedEvent -= OnClosed;
            }

            // Whichever music source is playing is stopped and replaced by a cheer loop on this
            // object, which ShowAllDance later fades out.
            if (danceData.havePickedSong)
            {
                musicManager.MusicStop();
            }
            else
            {
                TallenorAudio.StopBgMusic();
            }
            gameGlobalData.bgAudioID = string.Empty;
            TallenorAudio.PlayOnTarget(gameObject, TallenorAudioID.Dance_CheerLoop, true);
            TallenorMainController.Instance.TouchEnable = false;
            DanceSkillUIControl.HideSkillUI();
            yield return new WaitForSeconds(0.5f);
            m_DanceUIControl.Init();
            m_DanceUIControl.ShowDanceUI();
            yield return new WaitForSeconds(0.5f);
            // InitDance starts the battle coroutine; pause-on-resume is enabled only after that
            // point.
            InitDance();
            TallenorMainController.Instance.TouchEnable = true;
            m_CanShowPausePopup = true;
        }

        /// <summary>
        /// Entry into the Dance phase comes from this progress-bar signal, not from the SkillDone
        /// button itself.
        /// </summary>
        [Inject]
        public ProcessBarFinishedSignal m_FinishedSingal{get;set;}
        private void OnStarFinished()
	    {
            ChangeDanceSceneStatus(DanceSceneStatus.DanceScene_Dance);
	    }
		/// <summary>
		/// Routes UI buttons by name after the base handler runs.
		/// </summary>
		protected override void OnButtonClickWithButtonName(TallenorUINormalButton button, string pButtonName)
		{// 捕获按钮点击事件
			base.OnButtonClickWithButtonName(button, pButtonName);
			switch (pButtonName)
			{
                  case "StageDone":
                      ChangeDanceSceneStatus(DanceSceneStatus.DanceScene_SelectDance);
                      break;
                  // Runs once because of m_CanClickSkillDone; it saves the chosen skills, blocks
                  // the back key, logs the first-time step for the role and shows the level popup.
                  // It needs a FinishStarManeger in the scene, since the object found is used
                  // without a null check.
                  case "SkillDone":
                      {
                          if (!m_CanClickSkillDone)
                          {
                              return;
                          }
                          m_CanClickSkillDone = false;
                          m_CanUseBackBtn = false;
                          DanceSkillUIControl.SaveSelectSkill();
                          if (!GlobalData.FirstTimeFlowFinished)
                          {
                              if (GlobalData.curRole == GameRoleID.Ballet)
                              {
                                  TallenorFlurry.LogEvent("FirstTimeFlow_10a_DanceMoves_Completed_Ballerina");
                              }
                              else
                              {
                                  TallenorFlurry.LogEvent("FirstTimeFlow_10b_DanceMoves_Completed_HipHop");
                              }
                          }
                          TallenorMainController.ShowPopup("SkillLevelPopup", IModalMaskType.NonMasked);
                          FindObjectOfType<FinishStarManeger>().needFlyStar = false;
                      }
                      break;
			      // On the first entry there is no stage phase to return to, so BackStage leaves
			      // for the map.
			      case "BackStage":
	                  if (recordStateModel.EnterDanceTime == 0)
	                  {
	                      TallenorMainController.EnterScene(TallenorSceneID.Map);
	                  }
	                  else
	                  {
	                      ChangeDanceSceneStatus(DanceSceneStatus.DanceScene_Stage);
	                  }
					break;
			    case "ShowCurSkill":
                    DanceSkillUIControl.ShowCurSelectSkill();
			        break;
			    case "DancePause":
                    ShowPausePopup();
			        break;
			}
	    }
		
		/// <summary>
		/// Unity calls this with true when the app goes to the background and false when it
		/// returns; the pause popup is shown on return only during an active dance.
		/// </summary>
		private void OnApplicationPause(bool isPause)
		{
		    if (isPause)
		    {
		        SendAppClosed();
		    }
            if (!isPause && m_CanShowPausePopup)
            {
                ShowPausePopup();
            }
		}

        /// <summary>
        /// Shown only in the Dance, Stage and SelectDance phases and only when no other popup is
        /// open; audio on this object is paused until the pause popup closes in OnPopupClose.
        /// </summary>
        private void ShowPausePopup()
        {
            if (m_CurDanceSceneStatus == DanceSceneStatus.DanceScene_Dance || m_CurDanceSceneStatus == DanceSceneStatus.DanceScene_Stage
                || m_CurDanceSceneStatus == DanceSceneStatus.DanceScene_SelectDance)
            {
                if (!TallenorMainController.isPopupShowing)
                {
                    TallenorMainController.ShowPopup("Dance/DancePausePanelPrefab", IModalMaskType.NonMasked);
                    TallenorAudio.PauseOnTarget(gameObject, true);
                }
            }
        }
		
		/// <summary>
		/// Sends the dress state off and hides the player team so the stage designer is shown
		/// without characters.
		/// </summary>
		private void InitStage()
		{
			TallenorSignals.DressClothStateSignal.Dispatch(false);
            for (int i = 0; i < m_CurRoleTeamDatas.Count; i++)
			{
				m_CurRoleTeamDatas[i].role.gameObject.SetActive(false);
			}
		}
		
		[Inject]
		public GameDanceSkillItemBtnClickSignal danceSkillItemBtnClick { get; set; }
		/// <summary>
		/// Slot 0 stands at the local origin and slots 1 and 2 at x of 0.8 and -0.8 with z -0.9; a
		/// team longer than three would index past this array.
		/// </summary>
		private void InitSelectDance()
		{
			m_SelectDanceStartPos = new Vector3[3]{Vector3.zero,new Vector3(0.8f,0,-0.9f),new Vector3(-0.8f,0,-0.9f)};
			for (int i = 0; i < m_CurRoleTeamDatas.Count; i++)
			{
				m_CurRoleTeamDatas[i].role.transform.localPosition = m_SelectDanceStartPos[i];
				m_CurRoleTeamDatas[i].role.gameObject.SetActive(true);
				m_CurRoleTeamDatas[i].Animation.PlayAnimation(animatorData.CA_Dance_Standby);
			}
		}
		
		/// <summary>
		/// Stops the preview the UI is already showing, then previews the clicked skill.
		/// </summary>
		private void OnDanceSkillItemBtnClick(GameDanceSkillListItemButton button, GameDanceSelectSkillItemButton selectButton)
		{
            DanceSkillUIControl.StopCurSelectSkill();
			ShowCurSkill(button.DanceSkillData);
		}
		
		/// <summary>
		/// 展示当前技能
		/// </summary>
		public void ShowCurSkill(GameSkillsData skillData)
		{
			// Replacing the outer coroutine alone would leave its inner dance running, so
			// ShowSkillDanceAni also stops m_ShowDanceCoroutine before starting its own.
			if (m_ShowSkillDanceCoroutine != null)
			{
				StopCoroutine(m_ShowSkillDanceCoroutine);
			}
			m_ShowSkillDanceCoroutine = StartCoroutine(ShowSkillDanceAni(m_CurRoleTeamDatas,skillData.m_TargetAnis));
		}
		/// <summary>
		/// 展示技能的舞蹈
		/// </summary>
		private IEnumerator ShowSkillDanceAni(List<GameDanceRoleBaseData> roleDatas, GameDanceAniData aniData)
		{
			if (m_ShowDanceCoroutine != null)
			{
				StopCoroutine(m_ShowDanceCoroutine);
			}
			m_ShowDanceCoroutine = StartCoroutine(ShowDanceAni(roleDatas,aniData));
			yield return m_ShowDanceCoroutine;
            // After the preview, only visible members return to standby; hidden ones are left as
            // they are.
            for (int i = 0; i < m_CurRoleTeamDatas.Count; i++)
            {
                if (m_CurRoleTeamDatas[i].role.gameObject.activeSelf)
                {
                    m_CurRoleTeamDatas[i].Animation.PlayAnimation(animatorData.CA_Dance_Standby);
                }
            }
		}

        /// <summary>
        /// 舞蹈动画的执行
        /// </summary>
        IEnumerator ShowDanceAni(List<GameDanceRoleBaseData> roleDatas, GameDanceAniData aniData)
        {
            float[] times = new float[roleDatas.Count];
            for (int i = 0; i < roleDatas.Count; i++)
            {
                if (roleDatas[i].role.gameObject.activeSelf)
                {
                    if (roleDatas[i].isBoy)
                    {
                        roleDatas[i].Animation.PlayAnimation(aniData.m_BoyPlayerAnis[i]);
                        times[i] = roleDatas[i].Animation.GetAnimatinClipLength(aniData.m_BoyPlayerAnis[i]);
                    }
                    else
                    {
                        roleDatas[i].Animation.PlayAnimation(aniData.m_GirlsPlayerAnis[i]);
                        times[i] = roleDatas[i].Animation.GetAnimatinClipLength(aniData.m_GirlsPlayerAnis[i]);
                    }
                }
            }

            float time = Mathf.Max(times);

            yield return new WaitForSeconds(time);

        }
		
		/// <summary>
		/// 初始化
		/// </summary>
		private void InitDance()
		{
		    if (!GlobalData.FirstTimeFlowFinished)
		    {
                if (GlobalData.curRole == GameRoleID.Ballet)
                {
                    TallenorFlurry.LogEvent("FirstTimeFlow_11a_DanceShow_Started_Ballerina");
                }
                else
                {
                    TallenorFlurry.LogEvent("FirstTimeFlow_11b_DanceShow_Started_HipHop");
                }
		    }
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
                m_CurRoleStartPos[i] = m_CurRoleStartTrans[i].position;
                m_BattleStartPos[i] = m_BattleStartTrans[i].position;
                m_CurRoleEndPos[i] = m_CurRoleEndTrans[i].position;
                m_BattleEndPos[i] = m_BattleEndTrans[i].position;
                m_CurRoleShowPos[i] = m_CurRoleShowTrans[i].position;
                m_BattleShowPos[i] = m_BattleShowTrans[i].position;
                m_CurRoleResultPos[i] = m_CurRoleResultTrans[i].position;
                m_BattleResultPos[i] = m_BattleResultTrans[i].position;
            }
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
                m_CurRoleTeamDatas[i].Animation.PlayAnimation(animatorData.CA_Dance_Standby);
		    }
            for (int i = 0; i < m_BattleRoleTeamDatas.Count; i++)
            {
                if (i == 0)
                {
                    InitBattlerName(m_BattleRoleTeamDatas[i]);
                }
                m_BattleRoleTeamDatas[i].role.transform.localPosition = m_BattleStartPos[i];
                m_BattleRoleTeamDatas[i].role.transform.localEulerAngles = new Vector3(0, 65, 0);
                m_BattleRoleTeamDatas[i].role.gameObject.SetActive(false);
            }
            // ShowAllDance reads m_CurBattlerEffectData by round number, so these two entries
            // supply the opponent's effects for rounds 0 and 1.
            danceData.m_CurBattlerEffectData[0] = gameGlobalData.GetDanceEffectData(m_BattlerID);
            danceData.m_CurBattlerEffectData[1] = gameGlobalData.GetDanceEffectData(m_BattlerID);
		    StartCoroutine(ShowAllDance());
		}
        
        /// <summary>
        /// Waits a random 2 to 25 seconds into the first round, then stores a 400 by 300 RGB24
        /// capture as the image for the video.
        /// </summary>
        IEnumerator ScreenShoot()
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(2f, 25f));
            danceData.m_CurVideoImage = CCShot.GetScreenShotWithRect(new Rect(0, 0, 400, 300), null, TextureFormat.RGB24);
        }
		
		/// <summary>
		/// 排舞阶段特效的时间
		/// </summary>
		[Inject]
		public GameDanceEffectStageItemClickSignal effectStageItemClickSignal { get; set; }
		[Inject]
		public GameDanceEffectLightItemClickSignal effectLightItemClickSignal { get; set; }
		[Inject]
		public GameDanceEffectDanceItemClickSignal effectDanceItemClickSignal { get; set; }
		[Inject]
		public GameDanceEffectInteractiveItemCliskSignal effectInteractiveItemClickSignal { get; set; }
		/// <summary>
		/// Each of the four click handlers records its category, the button's index and the current
		/// timer value into the list m_SceneEffectData points at; PlayEffect later replays these
		/// entries in list order.
		/// </summary>
		private void OnEffectStageItemClick(GameDanceEffectStageItemButton button)
		{
			GameSceneEffectData data = new GameSceneEffectData();
			data.m_Time = m_EffectTime;
			data.m_Index = button.m_Index;
			data.m_EffectCategory = DanceEffectCategory.DanceEffect_Stage;
			m_SceneEffectData.Add(data);
		}
		
		private void OnEffectLightItemClick(GameDanceEffectLightItemButton button)
		{
			GameSceneEffectData data = new GameSceneEffectData();
			data.m_Time = m_EffectTime;
			data.m_Index = button.m_Index;
			data.m_EffectCategory = DanceEffectCategory.DanceEffect_Light;
			m_SceneEffectData.Add(data);
		}
		
		private void OnEffectDanceItemClick(GameDanceEffectDanceItemButton button)
		{
			GameSceneEffectData data = new GameSceneEffectData();
			data.m_Time = m_EffectTime;
			data.m_Index = button.m_Index;
			data.m_EffectCategory = DanceEffectCategory.DanceEffect_Dance;
			m_SceneEffectData.Add(data);
		}
		
		private void OnEffectInteractiveItemClick(GameDanceEffectInteractiveItemButton button)
		{
			GameSceneEffectData data = new GameSceneEffectData();
			data.m_Time = m_EffectTime;
			data.m_Index = button.m_Index;
			data.m_EffectCategory = DanceEffectCategory.DanceEffect_Interactive;
			m_SceneEffectData.Add(data);
		}
		
		/// <summary>
		/// Restarts at zero each time it is started by name and adds 0.01 each time the wait
		/// completes; ShowAllDance stops it by name after the player's skills.
		/// </summary>
		private IEnumerator EffectTime()
		{
			m_EffectTime = 0;
			while (true)
			{
				yield return new WaitForSeconds(0.01f);
				m_EffectTime += 0.01f;
			}
		}
		
		/// <summary>
		/// Moves each member to the slot at its list position, turns it to the given yaw, shows it
		/// and returns it to standby; pos needs at least as many entries as the team.
		/// </summary>
		private void SetTeamPos(List<GameDanceRoleBaseData> teamData, Vector3[] pos, float euleranglesY)
		{
			for (int i = 0; i < teamData.Count; i++)
			{
				teamData[i].role.transform.localPosition = pos[i];
				teamData[i].role.transform.localEulerAngles = new Vector3(0,euleranglesY,0);
				teamData[i].role.gameObject.SetActive(true);
				teamData[i].Animation.PlayAnimation(animatorData.CA_Dance_Standby);
			}
		}
		
		/// <summary>
		/// 玩家挑衅的舞蹈展示
		/// </summary>
		private IEnumerator ShowPlayerProvocationAni()
        {
			// Loops until stopped by name, fetching the animation set again before each pass; the
			// other three provocation coroutines follow the same pattern for the other team or
			// animation set.
			GameDanceAniData provocationAnis = GlobalData.GetProvocationAnis(m_CurRoleID);
			while (true)
			{           
                yield return StartCoroutine(ShowDanceAni(m_CurRoleTeamDatas,provocationAnis));
	            provocationAnis = GlobalData.GetProvocationAnis(m_CurRoleID);
			}
		}
		
		/// <summary>
		/// 对战者挑衅的舞蹈展示
		/// </summary>
		private IEnumerator ShowBattlerProvocationAni()
        {
			GameDanceAniData provocationAnis = GlobalData.GetProvocationAnis(m_BattlerID);
			while (true)
			{          
				yield return StartCoroutine(ShowDanceAni(m_BattleRoleTeamDatas,provocationAnis));
				provocationAnis = GlobalData.GetProvocationAnis(m_BattlerID);
			}
		}
		
		/// <summary>
		/// 玩家挑衅时的舞蹈展示
		/// </summary>
		private IEnumerator ShowPlayerDanceProvocationAni()
		{
			GameDanceAniData provocationAnis = GlobalData.GetDanceProvocationAnis(m_CurRoleID);
			while (true)
			{
				yield return StartCoroutine(ShowDanceAni(m_CurRoleTeamDatas,provocationAnis));
				provocationAnis = GlobalData.GetDanceProvocationAnis(m_CurRoleID);
			}
		}
		
		/// <summary>
		/// 对战者挑衅时的舞蹈展示
		/// </summary>
		private IEnumerator ShowBattlerDanceProvocationAni()
        {
			GameDanceAniData provocationAnis = GlobalData.GetDanceProvocationAnis(m_BattlerID);
			while (true)
			{
				yield return StartCoroutine(ShowDanceAni(m_BattleRoleTeamDatas,provocationAnis));
				provocationAnis = GlobalData.GetDanceProvocationAnis(m_BattlerID);
			}
		}

        /// <summary>
        /// 显示所有的舞蹈
        /// </summary>
        private IEnumerator ShowAllDance()
        {
            // Each camera prefab is assigned to m_CurCameraAniControl so Update follows it, kept
            // for its Length in seconds, then destroyed and cleared.
            GameCameraAniControl enterCamera = TallenorLoad.Instantiate<GameCameraAniControl>("Camera/camera@contest_enter");
            m_CurCameraAniControl = enterCamera;
            enterCamera.Play();
            yield return new WaitForSeconds(enterCamera.Length);
            Destroy(enterCamera.gameObject);
            m_CurCameraAniControl = null;

            m_DanceUIControl.ShowORHideSearch(true);
            // The search runs for a random 3 to 5 seconds; the int Random.Range excludes its
            // maximum, so every name index is valid.
            yield return new WaitForSeconds(UnityEngine.Random.Range(3f,5f));
            danceData.m_CurBattleName = GameRoleDB.GamePlayersName[UnityEngine.Random.Range(0, GameRoleDB.GamePlayersName.Length)];
            m_DanceUIControl.SearchFound(danceData.m_CurBattleName);
            // Opponents appear one at a time, 0.2 seconds apart, with the name tag shown as the
            // first appears.
            for (int i = 0; i < m_BattleRoleTeamDatas.Count; i++)
            {
                if (i == 0)
                {
                    ShowBattlerName(danceData.m_CurBattleName);
                }
                TallenorAudio.PlaySound(TallenorAudioID.Dance_CardsIn);
                m_BattleRoleTeamDatas[i].role.gameObject.SetActive(true);
                m_BattleRoleTeamDatas[i].Animation.PlayAnimation(animatorData.CA_Dance_Standby);
                yield return new WaitForSeconds(0.2f);
            }

            yield return new WaitForSeconds(1.5f);

            m_DanceUIControl.ShowORHideSearch(false);
            m_DanceVSControl.gameObject.SetActive(true);
            TallenorAudio.PlaySound(TallenorAudioID.Dance_CardsIn);
            yield return StartCoroutine(m_DanceVSControl.ShowVS("You", danceData.m_CurBattleName));
            yield return new WaitForSeconds(0.5f);
            m_DanceVSControl.gameObject.SetActive(false);
            
            // Started by name because StopCoroutine with a string only stops coroutines started
            // with the string overload.
            StartCoroutine("ShowPlayerProvocationAni");
            GameCameraAniControl enter01Camera = TallenorLoad.Instantiate<GameCameraAniControl>("Camera/camera@contest_enter01");
            m_CurCameraAniControl = enter01Camera;
            enter01Camera.Play();
            TallenorAudio.PlaySound(TallenorAudioID.Dance_Cheering);

            // During the player's intro shot the opponents are hidden; the next shot reverses
            // this.
            HideBattlerName();
            for (int i = 0; i < m_BattleRoleTeamDatas.Count; i++)
            {
                m_BattleRoleTeamDatas[i].role.gameObject.SetActive(false);
            }
            yield return new WaitForSeconds(enter01Camera.Length);
            Destroy(enter01Camera.gameObject);
            m_CurCameraAniControl = null;
            StopCoroutine("ShowPlayerProvocationAni");
            
            GameCameraAniControl enter02Camera = TallenorLoad.Instantiate<GameCameraAniControl>("Camera/camera@contest_enter02");
            m_CurCameraAniControl = enter02Camera;
            enter02Camera.Play();
            TallenorAudio.PlaySound(TallenorAudioID.Dance_Cheering);
            yield return new WaitForEndOfFrame();
            

            ShowBattlerName(danceData.m_CurBattleName);
            for (int i = 0; i < m_BattleRoleTeamDatas.Count; i++)
            {
                m_BattleRoleTeamDatas[i].role.gameObject.SetActive(true);
            }
            StartCoroutine("ShowBattlerProvocationAni");
            HidePlayerName();
            for (int i = 0; i < m_CurRoleTeamDatas.Count; i++)
            {
                m_CurRoleTeamDatas[i].role.gameObject.SetActive(false);
            }
            yield return new WaitForSeconds(enter02Camera.Length);
            Destroy(enter02Camera.gameObject);
            m_CurCameraAniControl = null;
            StopCoroutine("ShowBattlerProvocationAni");
            
            HideBattlerName();
            // Skills are played four per round, so the round count is the skill count divided by
            // four with the remainder dropped: 8 skills give 2 rounds, 9 give 2 with the ninth not
            // played, and 3 give none, which goes straight to the Finish phase.
            int frequencySkillCount = 4;
            int frequency = danceData.SelectSkills.Count/frequencySkillCount;
	        // Random int from 1 to 5 choosing the opponent's music for every round.
	        danceData.m_BattlerMusicIndex = UnityEngine.Random.Range(1,6);
            for (int i = 0; i < frequency; i++)
            {
                // The dress signal is sent off, then on again two frames later; the player team is
                // shown again in the first round only, because the opponent intro hid it.
                TallenorSignals.DressClothStateSignal.Dispatch(false);
                m_DanceUIControl.ShowSkillTrans();
                m_CurWalkAniControl = TallenorLoad.Instantiate<GameCameraAniControl>("Camera/camera@dance_scene01");
                m_CurCameraAniControl = m_CurWalkAniControl;
                m_CurWalkAniControl.Play();
                TallenorAudio.PlaySound(TallenorAudioID.Dance_Woooo);
                TallenorAudio.PlaySound(TallenorAudioID.Intro_Alright);
                yield return new WaitForEndOfFrame();
                if (i == 0)
                {
                    for (int y = 0; y < m_CurRoleTeamDatas.Count; y++)
                    {
                        m_CurRoleTeamDatas[y].role.gameObject.SetActive(true);
                    }
                }
                yield return new WaitForEndOfFrame();
                TallenorSignals.DressClothStateSignal.Dispatch(true);
                yield return new WaitForSeconds(m_CurWalkAniControl.Length);
                Destroy(m_CurWalkAniControl.gameObject);
                m_CurCameraAniControl = null;
                // Player team takes the show slots facing forward while the opponent waits at its
                // end slots turned 65 degrees.
                SetTeamPos(m_CurRoleTeamDatas,m_CurRoleShowPos,0);
                SetTeamPos(m_BattleRoleTeamDatas,m_BattleEndPos,65);
                m_CurWalkAniControl = TallenorLoad.Instantiate<GameCameraAniControl>("Camera/camera@dance_entrance_ready");
                m_CurCameraAniControl = m_CurWalkAniControl;
                m_CurWalkAniControl.Play();
                // The round banner is shown only before the second round: it scales in over 0.3
                // seconds, stays 2 seconds and scales out over 0.2 seconds.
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

                // The turn banner slides in from x -1000 over 0.5 seconds and is hidden after 1
                // second.
                m_TurnText.text = "Your Turn!";
                m_TurnText.transform.localPosition = new Vector3(-1000,0,0);
                m_TurnObj.SetActive(true);
                TallenorAudio.PlaySound(TallenorAudioID.Dance_CardsIn);
                LeanTween.moveLocalX(m_TurnText.gameObject, 0, 0.5f).setEase(LeanTweenType.easeOutBack);
                yield return new WaitForSeconds(1);
                m_TurnObj.SetActive(false);
                
                // The rest of the ready shot is its length minus 1.5 seconds; a 4 second shot
                // waits 2.5 more, and a shot of 1.5 seconds or less is cut as soon as the banner
                // is gone.
                float cameraTime = m_CurWalkAniControl.Length - 1.5f;
                if (cameraTime > 0)
                {
                    yield return new WaitForSeconds(cameraTime);
                }
                Destroy(m_CurWalkAniControl.gameObject);
                m_CurCameraAniControl = null;
                // The cheer loop on this object fades from full to silent over 5 seconds, then is
                // stopped and its volume reset to 1 so the next PlayOnTarget starts at full
                // volume.
                if (gameObject.GetComponent<AudioSource>() != null)
                {
                    LeanTween.value(gameObject, 1, 0, 5).setOnUpdate((float percent) =>
                    {
                        gameObject.GetComponent<AudioSource>().volume = percent;
                    }).setOnComplete(() =>
                    {
                        TallenorAudio.StopOnTarget(gameObject);
                        gameObject.GetComponent<AudioSource>().volume = 1;
                    });
                }
                
                // A picked song plays through the music manager; otherwise the role's dance track
                // is chosen by DanceMusicIndex and stored in bgAudioID.
                if (danceData.havePickedSong)
                {
                    musicManager.MusicPlayBySongInfo(danceData.pickedSongInfo);
                }
                else
                {
                    GlobalData.bgAudioID = GlobalData.GetDanceAudioID(m_CurRoleID,danceData.DanceMusicIndex);
                    TallenorAudio.PlayBgMusic(GlobalData.GetDanceAudioID(m_CurRoleID,danceData.DanceMusicIndex));
                }
                
                // Opponent animation sound is muted while it loops its provocation during the
                // player's turn, and turned back on once the turn ends.
                for (int x = 0; x < m_CurRoleTeamDatas.Count; x++)
                {
                    m_BattleRoleTeamDatas[x].Animation.SetSoundEnable(false);
                }
                StartCoroutine("ShowBattlerDanceProvocationAni");
                m_DanceUIControl.ShowEffectCategory();

                if (i == 0)
                {
                    StartCoroutine(ScreenShoot());
                }
                // Effect clicks from this point are stored in this round's player list and timed
                // from zero.
                m_SceneEffectData = danceData.m_CurPlayerEffectData[i];
                StartCoroutine("EffectTime");
                yield return new WaitForSeconds(0.1f);
                // Round i plays skills 4i to 4i+3, so round 0 plays 0 to 3 and round 1 plays 4 to
                // 7, each with its own camera prefab and UI fill index.
                for (int j = i*frequencySkillCount; j < (i+1)*frequencySkillCount; j++)
                {
                    if (m_ShowDanceCoroutine != null)
                    {
                        StopCoroutine(m_ShowDanceCoroutine);
                    }
                    m_CurDanceAniControl = TallenorLoad.Instantiate<GameCameraAniControl>(danceData.SelectSkills[j].m_AniCameraPath);
                    m_CurCameraAniControl = m_CurDanceAniControl;
                    m_CurDanceAniControl.Play();
                    m_ShowDanceCoroutine = StartCoroutine(ShowDanceAni(m_CurRoleTeamDatas ,danceData.SelectSkills[j].m_TargetAnis));
                    m_DanceUIControl.StartFill(j);
                    yield return m_ShowDanceCoroutine;
                    Destroy(m_CurDanceAniControl.gameObject);
                    m_CurDanceAniControl = null;
                }
                m_DanceUIControl.HideEffectCategory();
                StopCoroutine("EffectTime");
                // The combination move plays only when the team has crew.
                if (m_CurRoleTeamDatas.Count > 1)
                {
                    m_ShowDanceCoroutine = StartCoroutine(ShowDanceAni(m_CurRoleTeamDatas, GlobalData.GetCombinationAniData(m_CurRoleID)));
                    m_CurDanceAniControl = TallenorLoad.Instantiate<GameCameraAniControl>(GlobalData.GetCombinationCameraAniPath(m_CurRoleID));
                    m_CurCameraAniControl = m_CurDanceAniControl;
                    m_CurDanceAniControl.Play();
                    if (UnityEngine.Random.Range(0, 2) == 0)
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

                // Stops the opponent's provocation, restores its sound, stops the player's music
                // and returns to the cheer loop before the opponent's turn.
                StopCoroutine("ShowBattlerDanceProvocationAni");
                for (int x = 0; x < m_CurRoleTeamDatas.Count; x++)
                {
                    m_BattleRoleTeamDatas[x].Animation.SetSoundEnable(true);
                }

                if (danceData.havePickedSong)
                {
                    musicManager.MusicStop();
                }
                else
                {
                    TallenorAudio.StopBgMusic();
                }
                gameGlobalData.bgAudioID = string.Empty;
                TallenorAudio.PlayOnTarget(gameObject, TallenorAudioID.Dance_CheerLoop, true);
                
                
                if (UnityEngine.Random.Range(0, 2) == 0)
                {
                    TallenorAudio.PlaySound(TallenorAudioID.Dance_Buzzz);
                }
                else
                {
                    TallenorAudio.PlaySound(TallenorAudioID.Intro_Smallcheer);
                }
                m_DanceUIControl.HideSkillTrans();
                // Opponent entrance animation with the right-side camera, lasting as long as its
                // longest clip.
                m_ShowDanceCoroutine = StartCoroutine(ShowDanceAni(m_BattleRoleTeamDatas, GlobalData.GetEntranceAnis(m_BattlerID)));
                m_CurDanceAniControl = TallenorLoad.Instantiate<GameCameraAniControl>("Camera/camera@dance_entrance_right");
                m_CurCameraAniControl = m_CurDanceAniControl;
                m_CurDanceAniControl.Play();
                yield return m_ShowDanceCoroutine;
                Destroy(m_CurDanceAniControl.gameObject);
                m_CurDanceAniControl = null;
                
                m_CurWalkAniControl = TallenorLoad.Instantiate<GameCameraAniControl>("Camera/camera@dance_scene02");
                m_CurCameraAniControl = m_CurWalkAniControl;
                m_CurWalkAniControl.Play();
                TallenorAudio.PlaySound(TallenorAudioID.Dance_Woooo);
                TallenorAudio.PlaySound(TallenorAudioID.Intro_Alright);
                yield return new WaitForSeconds(m_CurWalkAniControl.Length);
                Destroy(m_CurWalkAniControl.gameObject);
                m_CurCameraAniControl = null;
                // Sides swap: the player team moves to its end slots turned -65 degrees and the
                // opponent takes the show slots facing forward.
                SetTeamPos(m_CurRoleTeamDatas,m_CurRoleEndPos,-65);
                SetTeamPos(m_BattleRoleTeamDatas,m_BattleShowPos,0);
                m_CurWalkAniControl = TallenorLoad.Instantiate<GameCameraAniControl>("Camera/camera@dance_entrance_ready");
                m_CurCameraAniControl = m_CurWalkAniControl;
                m_CurWalkAniControl.Play();
                TallenorAudio.PlaySound(TallenorAudioID.Dance_CardsIn);
                // The opponent banner slides in from x 1000, the opposite side from the player's
                // banner.
                m_TurnText.text = danceData.m_CurBattleName + "'s Turn!";
                m_TurnText.transform.localPosition = new Vector3(1000,0,0);
                m_TurnObj.SetActive(true);
                LeanTween.moveLocalX(m_TurnText.gameObject, 0, 0.5f).setEase(LeanTweenType.easeOutBack);
                yield return new WaitForSeconds(1);
                m_TurnObj.SetActive(false);
                
                
                cameraTime = m_CurWalkAniControl.Length - 1.5f;
                if (cameraTime > 0)
                {
                    yield return new WaitForSeconds(cameraTime);
                }
                Destroy(m_CurWalkAniControl.gameObject);
                m_CurCameraAniControl = null;
                for (int x = 0; x < m_CurRoleTeamDatas.Count; x++)
                {
                    m_CurRoleTeamDatas[x].Animation.SetSoundEnable(false);
                }
                // The player team loops its provocation, muted, while the opponent's recorded
                // effects for this round play alongside its skills.
                StartCoroutine("ShowPlayerDanceProvocationAni");
                m_CurShowEffectCoroutine = StartCoroutine(PlayEffect(danceData.m_CurBattlerEffectData[i],m_BattleRoleTeamDatas));

                
                if (gameObject.GetComponent<AudioSource>() != null)
                {
                    LeanTween.value(gameObject, 1, 0, 5).setOnUpdate((float percent) =>
                    {
                        gameObject.GetComponent<AudioSource>().volume = percent;
                    }).setOnComplete(() =>
                    {
                        TallenorAudio.StopOnTarget(gameObject);
                        gameObject.GetComponent<AudioSource>().volume = 1;
                    });
                }
                
                
                // The opponent's track is chosen once per battle by m_BattlerMusicIndex.
                GlobalData.bgAudioID = GlobalData.GetDanceAudioID(m_BattlerID,danceData.m_BattlerMusicIndex);
                TallenorAudio.PlayBgMusic(GlobalData.GetDanceAudioID(m_BattlerID,danceData.m_BattlerMusicIndex));
                // Every opponent skill is appended to danceData.m_CurBattleSkillData, so the list
                // grows across rounds rather than being replaced.
                List<GameSkillsData> battleSkillData = danceData.GetBattleSkillData(m_BattlerID);
                for (int j = 0; j < battleSkillData.Count; j++)
                {
                    danceData.m_CurBattleSkillData.Add(battleSkillData[j]);
                    if (m_ShowDanceCoroutine != null)
                    {
                        StopCoroutine(m_ShowDanceCoroutine);
                    }
                    m_ShowDanceCoroutine = StartCoroutine(ShowDanceAni(m_BattleRoleTeamDatas , battleSkillData[j].m_TargetAnis));
                    m_CurDanceAniControl = TallenorLoad.Instantiate<GameCameraAniControl>(battleSkillData[j].m_AniCameraPath);
                    m_CurCameraAniControl = m_CurDanceAniControl;
                    m_CurDanceAniControl.Play();
                    
                    yield return m_ShowDanceCoroutine;
                    Destroy(m_CurDanceAniControl.gameObject);
                    m_CurDanceAniControl = null;
                }
                // Effects not yet reached when the opponent's skills end are not played.
                if (m_CurShowEffectCoroutine != null)
                {
                    StopCoroutine(m_CurShowEffectCoroutine);
                }
                if (m_BattleRoleTeamDatas.Count > 1)
                {
                    m_ShowDanceCoroutine = StartCoroutine(ShowDanceAni(m_BattleRoleTeamDatas, GlobalData.GetCombinationAniData(m_BattlerID)));
                    m_CurDanceAniControl = TallenorLoad.Instantiate<GameCameraAniControl>(GlobalData.GetCombinationCameraAniPath(m_BattlerID));
                    m_CurCameraAniControl = m_CurDanceAniControl;
                    m_CurDanceAniControl.Play();
                    if (UnityEngine.Random.Range(0, 2) == 0)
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
                StopCoroutine("ShowPlayerDanceProvocationAni");
                for (int x = 0; x < m_CurRoleTeamDatas.Count; x++)
                {
                    m_CurRoleTeamDatas[x].Animation.SetSoundEnable(true);
                }
                // Opponent music always plays as background music, so it is stopped this way
                // regardless of any picked song.
                TallenorAudio.StopBgMusic();
                gameGlobalData.bgAudioID = string.Empty;
                TallenorAudio.PlayOnTarget(gameObject, TallenorAudioID.Dance_CheerLoop, true);
                // The player's entrance with the left-side camera is played only between rounds,
                // after round 0 when more rounds follow.
                if (i == 0 && frequency > 1)
                {
                    m_ShowDanceCoroutine = StartCoroutine(ShowDanceAni(m_CurRoleTeamDatas, GlobalData.GetEntranceAnis(m_CurRoleID)));
                    m_CurDanceAniControl = TallenorLoad.Instantiate<GameCameraAniControl>("Camera/camera@dance_entrance_Left");
                    m_CurCameraAniControl = m_CurDanceAniControl;
                    m_CurDanceAniControl.Play();
                    if (UnityEngine.Random.Range(0, 2) == 0)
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
		    if (!GlobalData.FirstTimeFlowFinished)
		    {
                if (GlobalData.curRole == GameRoleID.Ballet)
                {
                    TallenorFlurry.LogEvent("FirstTimeFlow_12a_DanceShow_Completed_Ballerina");
                }
                else
                {
                    TallenorFlurry.LogEvent("FirstTimeFlow_12b_DanceShow_Completed_HipHop");
                }
		    }
            // Reached after every round, or immediately when fewer than four skills were selected.
            ChangeDanceSceneStatus(DanceSceneStatus.DanceScene_Finish);
		}
		
		/// <summary>
		/// 播放特效
		/// </summary>
		private IEnumerator PlayEffect(List<GameSceneEffectData> effectData, List<GameDanceRoleBaseData> roleTeamDatas)
		{
			// Effect times are offsets from the moment this coroutine starts, measured against
			// Time.time and checked every 0.1 seconds. An effect therefore fires up to about 0.1
			// seconds after its recorded offset. The index moves on only when an effect fires.
			float time = Time.time;
			// The index moves forward only in the branch that fires an effect.
			for (int i = 0; i < effectData.Count; )
			{
				if (Time.time >= time + effectData[i].m_Time)
				{
					switch(effectData[i].m_EffectCategory)
					{
					case DanceEffectCategory.DanceEffect_Dance:
						// Every dance effect is stopped before the one with the matching index is
						// attached to its team member; light effects are handled the same way
						// below.
						for (int j = 0; j < m_EffectDance.Length; j++)
						{
							m_EffectDance[j].StopEffect();
							if (m_EffectDance[j].m_Index == effectData[i].m_Index)
							{
								// Tags whose role slot is beyond the team's size are skipped, so a
								// team without crew only shows effects for slot 0.
								if (m_EffectDance[j].m_RoleIndex < roleTeamDatas.Count)
								{
									m_EffectDance[j].InitFollowParent(roleTeamDatas[m_EffectDance[j].m_RoleIndex].role);
								}
								
							}
						}
						break;
					case DanceEffectCategory.DanceEffect_Interactive:
						// Interactive effects only play a sound: index 0 plays one clip and any
						// other index plays applause.
						if (effectData[i].m_Index == 0)
						{
							TallenorAudio.PlaySound(TallenorAudioID.Dance_Interactive_01);
						}
						else
						{
							TallenorAudio.PlaySound(TallenorAudioID.Intro_Contest_Applause);
						}
						break;
					case DanceEffectCategory.DanceEffect_Light:
						for (int j = 0; j < m_EffectLights.Length; j++)
						{
							m_EffectLights[j].StopEffect();
							if (m_EffectLights[j].m_Index == effectData[i].m_Index)
							{
								if (m_EffectLights[j].m_RoleIndex < roleTeamDatas.Count)
								{
									m_EffectLights[j].InitFollowParent(roleTeamDatas[m_EffectLights[j].m_RoleIndex].role);
								}
							}
						}
						break;
					case DanceEffectCategory.DanceEffect_Stage:
						for (int j = 0; j < m_EffectStage.Length; j++)
						{
							if (effectData[i].m_Index == m_EffectStage[j].m_Index)
							{
								// A stage effect with index 7 is attached to a team member rather
								// than played in place; absent crew slots are skipped.
								if (effectData[i].m_Index == 7)
								{
									if (m_EffectStage[j].m_RoleIndex < roleTeamDatas.Count)
									{
										m_EffectStage[j].InitFollowParent(roleTeamDatas[m_EffectStage[j].m_RoleIndex].role);
									}
								}
								else
								{
									m_EffectStage[j].PlayEffect();
								}
							}
						}
						break;
					}
					i++;
				}
				yield return new WaitForSeconds(0.1f);
			}
		}
		
		/// <summary>
		/// 提交结果后的通知
		/// </summary>
		[Inject]
		public GameTalkDialogCloseSignal talkDialogCloseSignal { get; set; }
		/// <summary>
		/// Closing the video talk leads to voting, and closing the result talk leads to the
		/// results.
		/// </summary>
		private void OnTalkDialogClose(DanceDialogType dialogType)
		{
			switch (dialogType)
			{
			case DanceDialogType.DanceDialog_DanceVideo:
                m_IsTalkVote = false;
			    ShowVotePopup();
				break;
			case DanceDialogType.DanceDialog_DanceResult:
                StartCoroutine(ShowResult());
				break;
			}
		}
		
		/// <summary>
		/// Shows the rank score, advances FlowStep after clearing stars on step 1, stops the
		/// provocation loops started by InitFinish, then plays the winner's celebration before the
		/// mentor dialog and the next popup.
		/// </summary>
		private IEnumerator ShowResult()
		{
		    
			m_RankView.gameObject.SetActive(true);
			yield return StartCoroutine(m_RankView.ShowScore(danceData.m_CurBattleName));
            if (recordStateModel.FlowStep == 1)
            {
                GlobalData.curRoleInfos.ClearSceneStar();
                GlobalData.SaveRoleInfos();
            }
			recordStateModel.FlowStep++;
			GlobalData.DanceSceneFinished = true;

		    if (!GlobalData.FirstTimeFlowFinished)
		    {
                if (GlobalData.curRole == GameRoleID.Ballet)
                {
                    TallenorFlurry.LogEvent("FirstTimeFlow_16a_Results_Ballerina");
                }
                else
                {
                    TallenorFlurry.LogEvent("FirstTimeFlow_16b_Results_HipHop");
                }
		    }
			StopCoroutine("ShowPlayerProvocationAni");
			StopCoroutine("ShowBattlerProvocationAni");
			
			// The opponent list is indexed by the player team's count, relying on both teams
			// having the same size.
			for (int i = 0; i < m_CurRoleTeamDatas.Count; i++)
			{
				m_CurRoleTeamDatas[i].Animation.SetSoundEnable(true);
				m_BattleRoleTeamDatas[i].Animation.SetSoundEnable(true);
			}
			
			// The winner image starts four times larger for a player win and three times larger
			// for a loss, and shrinks to normal size over 0.6 seconds on the winning main role.
			if (danceData.IsWin)
			{
				m_WinnerImage.InitFollowParent(m_CurRoleTeamDatas[0]);
				m_WinnerImage.gameObject.transform.localScale = Vector3.one * 4;
				m_WinnerImage.gameObject.SetActive(true);
				LeanTween.scale(m_WinnerImage.gameObject,Vector3.one,0.6f).setEase(LeanTweenType.easeOutBack);
				TallenorAudio.PlaySound(TallenorAudioID.Dance_BigCheer);
				
				yield return new WaitForSeconds(0.6f);
				
				GameFollowBone tFollow = TallenorLoad.Instantiate("DanceRoleFootEffect").GetComponent<GameFollowBone>();
				tFollow.InitFollowParent(m_CurRoleTeamDatas[0]);
				m_ResultFlowerEffect.transform.position = m_CurRoleTeamDatas[0].role.transform.position;
				m_ResultFlowerEffect.SetActive(true);
			    
				// The loser animation runs alongside while the winners play their win animation
				// twice and then their entrance.
				StartCoroutine(showBattlerLoseAni());
				yield return StartCoroutine(ShowDanceAni(m_CurRoleTeamDatas, GlobalData.GetWinAnis(m_CurRoleID)));
				yield return StartCoroutine(ShowDanceAni(m_CurRoleTeamDatas, GlobalData.GetWinAnis(m_CurRoleID)));
				yield return StartCoroutine(ShowDanceAni(m_CurRoleTeamDatas, GlobalData.GetEntranceAnis(m_CurRoleID)));
			}
			else
			{
				m_WinnerImage.InitFollowParent(m_BattleRoleTeamDatas[0]);
				m_WinnerImage.gameObject.transform.localScale = Vector3.one * 3;
				m_WinnerImage.gameObject.SetActive(true);
				LeanTween.scale(m_WinnerImage.gameObject,Vector3.one,0.6f).setEase(LeanTweenType.easeOutBack);
				TallenorAudio.PlaySound(TallenorAudioID.Dance_BigCheer);
				
				yield return new WaitForSeconds(0.6f);
				GameFollowBone tFollow = TallenorLoad.Instantiate("DanceRoleFootEffect").GetComponent<GameFollowBone>();
				tFollow.InitFollowParent(m_BattleRoleTeamDatas[0]);
				m_ResultFlowerEffect.transform.position = m_BattleRoleTeamDatas[0].role.transform.position;
				m_ResultFlowerEffect.SetActive(true);
				
				StartCoroutine(showPlayerLoseAni());
				yield return StartCoroutine(ShowDanceAni(m_BattleRoleTeamDatas, GlobalData.GetWinAnis(m_BattlerID)));
				yield return StartCoroutine(ShowDanceAni(m_BattleRoleTeamDatas, GlobalData.GetWinAnis(m_BattlerID)));
				yield return StartCoroutine(ShowDanceAni(m_BattleRoleTeamDatas, GlobalData.GetEntranceAnis(m_BattlerID)));
			}
            // EnterDanceTime 1 and 2 each add their own mentor dialog before the closing popup.
            if (recordStateModel.EnterDanceTime == 1)
            {
                yield return StartCoroutine(AfterFirstDanceShowScore());
            }
            if (recordStateModel.EnterDanceTime == 2)
            {
                yield return StartCoroutine(AfterSecondDanceShowScore());
            }

            // Full-version owners get the rating popup unless it was turned off, in which case
            // they go to the map; others get the special offer.
            if (storeControl.IsPurchased(TallenorStoreID.FullVersion))
            {
                if (m_RateUsService.NeverShow)
                {
                    TallenorMainController.EnterScene(TallenorSceneID.Map);
                }
                else
                {
                    ShowRateUSPopup();
                }
            }
            else
            {
                ShowSpecialOff();
            }
		}
		
		/// <summary>
		/// Plays the lose animation once and then starts it again without waiting, so the coroutine
		/// ends while the second pass is still playing.
		/// </summary>
		private IEnumerator showBattlerLoseAni()
		{
			yield return StartCoroutine(ShowDanceAni(m_BattleRoleTeamDatas, GlobalData.GetLoseAnis(m_BattlerID)));
			StartCoroutine(ShowDanceAni(m_BattleRoleTeamDatas, GlobalData.GetLoseAnis(m_BattlerID)));
		}
		
		private IEnumerator showPlayerLoseAni()
		{
			yield return StartCoroutine(ShowDanceAni(m_CurRoleTeamDatas, GlobalData.GetLoseAnis(m_CurRoleID)));
			StartCoroutine(ShowDanceAni(m_CurRoleTeamDatas, GlobalData.GetLoseAnis(m_CurRoleID)));
		}

        [Inject]
        public GameRecordStateModel recordStateModel { get; set; }
	    
        [Inject]
	    public IRateUsService rateUsService { get; set; }
        [Inject]
        public TallenorStoreControl storeControl { get; set; }

        /// <summary>
        /// popclose事件的调用
        /// </summary>
        protected override void OnPopupClose(string popName)
	    {
            Debug.LogError("popName is : " + popName);
	        //如果是视频保存界面
	        if (popName == "DanceVideoSave")
	        {
	            StartCoroutine(ShowDJCameraAni());
	        }

	        //提交中心获取成绩
            else if (popName == "DanceResult")
	        {
                // Same end-of-scene routing as at the end of ShowResult.
                if (storeControl.IsPurchased(TallenorStoreID.FullVersion))
	            {
                    if (m_RateUsService.NeverShow)
                    {
                        TallenorMainController.EnterScene(TallenorSceneID.Map);
                    }
                    else
                    {
                        ShowRateUSPopup();
                    }
                }
                else
                {
                    ShowSpecialOff();
                }
	        }
	        //RateUs界面
            else if (popName == "Rateus")
	        {
                TallenorMainController.EnterScene(TallenorSceneID.Map);
	        }
            //暂停界面的退出
            else if (popName == "DancePausePop")
            {
                TallenorAudio.PauseOnTarget(gameObject, false);
            }
            //投票界面
            else if (popName == "DanceVote")
            {
				// The rank video is cleared and the cheer loop restarted before the result dialog.
				m_RecordManage.CleanVideo();
				TallenorAudio.StopBgMusic();
				gameGlobalData.bgAudioID = string.Empty;
				TallenorAudio.PlayOnTarget(gameObject, TallenorAudioID.Dance_CheerLoop, true);
                if (!GlobalData.FirstTimeFlowFinished)
                {
                    if (GlobalData.curRole == GameRoleID.Ballet)
                    {
                        TallenorFlurry.LogEvent("FirstTimeFlow_15a_Voted_Ballerina");
                    }
                    else
                    {
                        TallenorFlurry.LogEvent("FirstTimeFlow_15b_Voted_HipHop");
                    }
                }
                StartCoroutine(ShowResultDilog());
	        }
	        else if (popName == "SpecialOffer")
	        {
	            if (m_RateUsService.NeverShow)
                {
                    TallenorMainController.EnterScene(TallenorSceneID.Map);
                }
                else
                {
                    ShowRateUSPopup();
                }
	        }
	    }
		
		/// <summary>
		/// Plays the contest end camera while the result talk shows; closing that talk starts
		/// ShowResult through OnTalkDialogClose.
		/// </summary>
		private IEnumerator ShowResultDilog()
		{
			m_CurWalkAniControl = TallenorLoad.Instantiate<GameCameraAniControl>("Camera/camera@contest_end");
			m_CurCameraAniControl = m_CurWalkAniControl;
			m_CurWalkAniControl.Play();
			TallenorAudio.PlaySound(TallenorAudioID.Dance_Cheering);
			
			m_TalkControl.ShowTalk(GameLocalization.Get("txt_vote_video_result"),DanceDialogType.DanceDialog_DanceResult);
			yield return new WaitForSeconds(m_CurWalkAniControl.Length);
			Destroy(m_CurWalkAniControl.gameObject);
			m_CurCameraAniControl = null;
		}

        /// <summary>
        /// After the walk shot, both teams stand at their result slots facing forward, the DJ
        /// appears muted with its microphone and looping poses, and the video talk opens; closing
        /// it starts the vote.
        /// </summary>
        private IEnumerator ShowDJCameraAni()
        {
            m_CurWalkAniControl = TallenorLoad.Instantiate<GameCameraAniControl>("Camera/camera@dance_scene01");
            m_CurCameraAniControl = m_CurWalkAniControl;
            m_CurWalkAniControl.Play();
            TallenorAudio.PlaySound(TallenorAudioID.Intro_Crowd);
	        TallenorAudio.PlaySound(TallenorAudioID.Intro_Contest_Applause);
            yield return new WaitForSeconds(m_CurWalkAniControl.Length);
            Destroy(m_CurWalkAniControl.gameObject);
            m_CurCameraAniControl = null;

            SetTeamPos(m_CurRoleTeamDatas, m_CurRoleResultPos, 0);
            SetTeamPos(m_BattleRoleTeamDatas, m_BattleResultPos, 0);
            m_RoleDJ.gameObject.SetActive(true);
            microphone.SetActive(true);
            m_RoleDJ.Animation.SetSoundEnable(false);
            StartCoroutine(PlayDjPose());
            m_TalkControl.ShowTalk(GameLocalization.Get("txt_vote_video_content"), DanceDialogType.DanceDialog_DanceVideo);
            m_IsTalkVote = true;

            m_CurWalkAniControl = TallenorLoad.Instantiate<GameCameraAniControl>("Camera/camera@dance_entrance_ready");
            m_CurCameraAniControl = m_CurWalkAniControl;
            m_CurWalkAniControl.Play();
            yield return new WaitForSeconds(m_CurWalkAniControl.Length);
            Destroy(m_CurWalkAniControl.gameObject);
            m_CurCameraAniControl = null;
        }
        
        /// <summary>
        /// Both teams are muted and loop their provocation until ShowResult stops the loops; the
        /// opponent list is indexed by the player team's count.
        /// </summary>
        private void InitFinish()
		{
			for (int i = 0; i < m_CurRoleTeamDatas.Count; i++)
			{
				m_CurRoleTeamDatas[i].Animation.SetSoundEnable(false);
				m_BattleRoleTeamDatas[i].Animation.SetSoundEnable(false);
			}
			StartCoroutine("ShowPlayerProvocationAni");
			StartCoroutine("ShowBattlerProvocationAni");
            ShowVideoSavePopup();
		}

        private void ShowVideoSavePopup()
        {
            TallenorMainController.ShowPopup("DanceFinal/DanceVideoSaveUIPrefab", IModalMaskType.NonMasked);
        }

        private void ShowRateUSPopup()
        {
            TallenorMainController.ShowPopup("Panel_RateUSPop", IModalMaskType.NonMasked);
        }

        /// <summary>
        /// Logs the first-time impression for the role and an impression event with scene name,
        /// play duration and session number, then shows the masked offer popup.
        /// </summary>
        private void ShowSpecialOff()
        {
            if (!GlobalData.FirstTimeFlowFinished)
            {
                if (GlobalData.curRole == GameRoleID.Ballet)
                {
                    TallenorFlurry.LogEvent("FirstTimeFlow_17a_SpecialOffer_Impression_Ballerina");
                }
                else
                {
                    TallenorFlurry.LogEvent("FirstTimeFlow_17b_SpecialOffer_Impression_HipHop");
                }
            }

            Dictionary<string, object> flurryParameters = new Dictionary<string, object>();
            flurryParameters.Add("Scene_Name", GameFlurry.GetSceneFlurryName(GlobalData.CurSceneID, GlobalData.curRole, GlobalData.ActivityOpen));
            flurryParameters.Add("Game_Duration", GlobalRecordModel.GameDuration);
            flurryParameters.Add("Session_Number", GlobalRecordModel.SessionNumber);
            TallenorFlurry.LogEvent("Special_Offer_Impression", flurryParameters);
            TallenorMainController.ShowPopup("Panel_SpecialOffer", IModalMaskType.Masked);
        }
		
        
        [Inject]
        public GameVideoRecordModel recordVideoModel { get; set; }
        /// <summary>
        /// 展示投票相关的界面
        /// </summary>
        private void ShowVotePopup()
        {
            TallenorAudio.StopBgMusic();
            TallenorAudio.StopOnTarget(gameObject);
            if (!GlobalData.FirstTimeFlowFinished)
            {
                if (GlobalData.curRole == GameRoleID.Ballet)
                {
                    TallenorFlurry.LogEvent("FirstTimeFlow_13a_VotingVideo_Started_Ballerina");
                }
                else
                {
                    TallenorFlurry.LogEvent("FirstTimeFlow_13b_VotingVideo_Started_HipHop");
                }
            }
			LeanTween.moveLocal(Camera.main.gameObject,new Vector3(0,3.28f,5.06f),1f).setEase(LeanTweenType.easeOutCubic);
			LeanTween.rotateLocal(Camera.main.gameObject,new Vector3(-2f,-180,0),1f).setEase(LeanTweenType.easeOutCubic);
			if (m_CurRoleID == GameRoleID.HipHop)
			{
				m_RecordManage.ShowVideo(recordVideoModel.HiphopRankVideoList[UnityEngine.Random.Range(0, recordVideoModel.HiphopRankVideoList.Count)],true);
			}
			else
			{
                m_RecordManage.ShowVideo(recordVideoModel.BalletRankVideoList[UnityEngine.Random.Range(0, recordVideoModel.BalletRankVideoList.Count)],true);
			}
			TallenorMainController.ShowPopup("DanceFinal/Panel_VotePop", IModalMaskType.NonMasked);
        }

        /// <summary>
        /// Picks one of four poses at random (the int Range excludes 4), plays the DJ animation and
        /// its microphone clip together, waits a fixed time for that pose and picks again.
        /// </summary>
        IEnumerator PlayDjPose()
        {
            while (true)
            {
                int random = UnityEngine.Random.Range(0, 4);
                if (random == 0)
                {
                    m_RoleDJ.Animation.Play(gameAnimatorData.CA_Intro_BoyPose2);
                    microphoneAnim.Stop();
                    microphoneAnim.Play("intro_pose2");
                    yield return new WaitForSeconds(3.067f);
                }
                else if (random == 1)
                {
                    m_RoleDJ.Animation.Play(gameAnimatorData.CA_Intro_BoyPose1);
                    microphoneAnim.Stop();
                    microphoneAnim.Play("intro_pose1");
                    yield return new WaitForSeconds(2);
                }
                else if (random == 2)
                {
                    m_RoleDJ.Animation.Play(gameAnimatorData.CA_Intro_BoyPose3);
                    microphoneAnim.Stop();
                    microphoneAnim.Play("intro_pose3");
                    yield return new WaitForSeconds(1.9f);
                }
                else if (random == 3)
                {
                    m_RoleDJ.Animation.Play(gameAnimatorData.CA_Dance_DJStanby);
                    microphoneAnim.Stop();
                    microphoneAnim.Play("standby");
                    yield return new WaitForSeconds(2.8667f);
                }
            }
        }

        /// <summary>
        /// Name tags follow a role through GameFollowBone; the player's tag is attached to the main
        /// role in InitDance.
        /// </summary>
        private void InitPlayerName(GameDanceRoleBaseData roleData)
        {
            m_PlayerName.InitFollowParent(roleData);
        }
        private void ShowPlayerName()
        {
            m_PlayerName.gameObject.SetActive(true);
        }
        private void HidePlayerName()
        {
            m_PlayerName.gameObject.SetActive(false);
        }

        private void InitBattlerName(GameDanceRoleBaseData roleData)
        {
            m_BattlerName.InitFollowParent(roleData);
        }
        /// <summary>
        /// Sets the tag text before showing it, so the opponent name from the search appears at
        /// every reveal.
        /// </summary>
        private void ShowBattlerName(string name)
        {
            m_BattlerName.GetComponent<Text>().text = name;
            m_BattlerName.gameObject.SetActive(true);
        }
        private void HideBattlerName()
        {
            m_BattlerName.gameObject.SetActive(false);
        }
        
        /// <summary>
        /// Shows a mentor dialog with a per-role header and waits until the dialog coroutine ends.
        /// </summary>
        public IEnumerator AfterFirstDanceShowScore()
        {
            string tHead = string.Empty;
            string[] tTexts = new string[] { "txt_story_1_5_ballet_mentor" };
            if (gameGlobalData.curRole == GameRoleID.Ballet)
            {
                tHead = "Mentor_ballet";
            }
            else if (gameGlobalData.curRole == GameRoleID.HipHop)
            {
                tHead = "Mentor_hiphop";
            }
            TallenorStoryDialogDataModel tMentorWelcome = TallenorStoryDialogDB.GeneralRight(tHead, tTexts);
            tMentorWelcome.buttonEnable = false;
            tMentorWelcome.tipEnable = true;
            tMentorWelcome.hasMask = true;
            tMentorWelcome.backEvent = true;
            Coroutine t_Co = StartCoroutine(TallenorStoryDialogManager.Instance.ShowDialog(tMentorWelcome));
            yield return t_Co;
        }
        /// <summary>
        /// Same dialog setup with auto-close on; it runs alongside the stage phase started by
        /// OnLoadingFinished.
        /// </summary>
        public IEnumerator GuideDesignDanceScene()
        {
            string tHead = string.Empty;
            string[] tTexts = new string[] { "Tutorial_17_2_mentor" };
            if (gameGlobalData.curRole == GameRoleID.Ballet)
            {
                tHead = "Mentor_ballet";
            }
            else if (gameGlobalData.curRole == GameRoleID.HipHop)
            {
                tHead = "Mentor_hiphop";
            }
            TallenorStoryDialogDataModel tMentorWelcome = TallenorStoryDialogDB.GeneralRight(tHead, tTexts);
            tMentorWelcome.buttonEnable = false;
            tMentorWelcome.tipEnable = true;
            tMentorWelcome.hasMask = true;
            tMentorWelcome.backEvent = true;
            tMentorWelcome.autoClose = true;
            Coroutine t_Co = StartCoroutine(TallenorStoryDialogManager.Instance.ShowDialog(tMentorWelcome));
            yield return t_Co;
        }
        /// <summary>
        /// Unlike the first dialog, the text key here is chosen by role as well.
        /// </summary>
        public IEnumerator AfterSecondDanceShowScore()
        {
            string tHead = string.Empty;
            string[] tTexts = new string[] { };
            if (gameGlobalData.curRole == GameRoleID.Ballet)
            {
                tHead = "Mentor_ballet";
                tTexts = new string[] { "txt_story_2_1_ballet_mentor" };
            }
            else if (gameGlobalData.curRole == GameRoleID.HipHop)
            {
                tHead = "Mentor_hiphop";
                tTexts = new string[] { "txt_story_2_1_hiphop_mentor" };
            }
            TallenorStoryDialogDataModel tMentorWelcome = TallenorStoryDialogDB.GeneralRight(tHead, tTexts);
            tMentorWelcome.buttonEnable = false;
            tMentorWelcome.tipEnable = true;
            tMentorWelcome.hasMask = true;
            tMentorWelcome.backEvent = true;
            Coroutine t_Co = StartCoroutine(TallenorStoryDialogManager.Instance.ShowDialog(tMentorWelcome));
            yield return t_Co;
        }

        /// <summary>
        /// The back key is swallowed while touch or back is disabled; Init and Stage defer to the
        /// base, Dance opens the pause popup, selection returns to the stage or defers to the base
        /// on first entry, and Finish only hides the vote talk.
        /// </summary>
        protected override bool OnBackButtonPress()
        {
            if (!m_MainController.TouchEnable)
            {
                return true;
            }
            if (!m_CanUseBackBtn)
            {
                return true;
            }
            switch (m_CurDanceSceneStatus)
            {
                case DanceSceneStatus.DanceScene_Init:
                case DanceSceneStatus.DanceScene_Stage:
                    return base.OnBackButtonPress();
                case DanceSceneStatus.DanceScene_Dance:
                    ShowPausePopup();
                    return true;
                case DanceSceneStatus.DanceScene_SelectDance:
                    if (recordStateModel.EnterDanceTime == 0)
                    {
                        base.OnBackButtonPress();
                    }
                    else
                    {
                        ChangeDanceSceneStatus(DanceSceneStatus.DanceScene_Stage);
                    }
                    return true;
                case DanceSceneStatus.DanceScene_Finish:
                    if (m_IsTalkVote)
                    {
                        m_TalkControl.HideTalk();
                    }
                    break;
            }
            return true;
        }
    }
}
