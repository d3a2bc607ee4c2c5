/*
 * Runs the map scene of a dance game, in two modes. A tap on the dancer slides her aside and
 * reveals animated buttons that lead to the other scenes. A tap on her backup crew opens a
 * wrapping carousel of crew teams that the player can swipe through, unlock and confirm. Taps,
 * drags and signals pass through shared guard flags (mSceneEnterAniming, mSceneEnterShowed,
 * mCrewSelectAniming, mCrewSelected), so only one mode moves at a time. Each mode change goes
 * through ChangeMapSceneStatus, which stops and starts per-state duration timers and sends entry
 * events. On startup StoryFlow reads the saved tutorial step and runs one scripted dialog sequence
 * that points a story button at the next target and waits on the same flags the tap handlers set.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;


using TabTale;

using ZenmeNia;

namespace Game
{
	/// <summary>
	/// Overrides the GameGenericSceneBase hooks. Most overrides call the base version before or
	/// after their own work. OnPopupClose does not call it, the two button handlers forward only
	/// the cases they don't handle, and OnBackButtonPress falls back to the base class only when no
	/// local rule consumes the press.
	/// </summary>
	public class GameMapSceneManage : GameGenericSceneBase
    {
// ##### GameObject start #####
#region GameObject
        public MapSceneStatus m_CurMapSceneStatus;
        /// <summary>
        /// 进入场景按钮控制类
        /// </summary>
        private List<GameSceneEnterBtnControl> mSceneEnterBtn;
        /// <summary>
        /// 当界面场景开始时的roleParent位置 因为开场后会旋转
        /// </summary>
        private Vector3 mRoleParentInitPosition = new Vector3(-0.127f, -0.016f, -0.904f);
        /// <summary>
        /// Paired with mRoleParentInitPosition. HideSceneEnterBtn tweens the role parent back to
        /// both, while MoveSelectTeamToIdle restores only the position.
        /// </summary>
        private Vector3 mRoleParentInitAngle    = new Vector3(0, -8, 0);
        /// <summary>
        /// 开始进入场景时roleParent的位置角度
        /// </summary>
        private Vector3 mRoleParentCurPosition;
        /// <summary>
        /// mRoleParentCurPosition and mRoleParentCurAngle hold the pose the role parent should have
        /// right now, and initCharacter applies them. A character rebuilt by SwitchRole therefore
        /// keeps the pose of whichever mode is open. initScene seeds them with the initial pose,
        /// ShowSceneEnterBtn sets the target pose and HideSceneEnterBtn sets the initial pose
        /// again.
        /// </summary>
        private Vector3 mRoleParentCurAngle;
        /// <summary>
        /// Pose the role parent tweens to, in 0.3 s, while the scene enter buttons are shown,
        /// making room for them.
        /// </summary>
        private Vector3 mRoleParentTargetPosition  = new Vector3(-0.343f, 0.03f, -0.57f);
        private Vector3 mRoleParentTargetAngle  = Vector3.zero;
        /// <summary>
        /// Where the role parent moves while the crew carousel is open. Only its position is
        /// tweened, so the angle stays as it was.
        /// </summary>
        private Vector3 mRoleParentCrewSelectPosition    = new Vector3(0.2f, 0.0f, -1.6f);

        /// <summary>
        /// Hidden while the scene enter buttons are shown, and shown again at the end of
        /// HideSceneEnterBtn.
        /// </summary>
        public GameObject m_TopTipObj;

        /// <summary>
        /// Handed the current dancer's head bone each time the character is built, so a role switch
        /// gives it the new dancer's bone.
        /// </summary>
        public GameMapHeadTipView m_HeadTip;

        /// <summary>
        /// Takes a fresh avatar picture through TakeCharacterAvatarImage on the first build in this
        /// scene or when the role has no avatar yet. Otherwise it gets SetAvatarImage(null).
        /// </summary>
        public CharacterInfoBarHeadImageControl mHeadCtrl;

        [SerializeField]
        GameRankPopup m_rankPopup;

        /// <summary>
        /// Hidden at tutorial steps 0 and 1. Step 2 hides it during the crew tutorial and shows it
        /// again afterwards.
        /// </summary>
        [SerializeField]
        GameObject m_VideoButton;

        /// <summary>
        /// Objects hidden at tutorial step 0. Null entries in the array are skipped.
        /// </summary>
        [SerializeField]
        GameObject[] m_FirstFlowHideObject;

        /// <summary>
        /// Objects hidden at tutorial step 1. Null entries are skipped as well.
        /// </summary>
        [SerializeField]
        GameObject[] m_SecondFlowHideObject;
        #endregion
        // ##### GameObject end #####

        private Vector3 mMapProcressBarOriginPosition;
        /// <summary>
        /// Local position the progress bar slides to while the enter buttons are shown. Its
        /// starting position is captured in initUI so that HideSceneEnterBtn can slide it back.
        /// </summary>
        private Vector3 mMapProcressBarTargetPosition = new Vector3(10f, 330f, 0);
        [SerializeField]
        public GameMapProgressBarControl m_MapProcressBar;
        /// <summary>
        /// 角色按钮碰撞
        /// </summary>
        private CapsuleCollider mRoleCollider;
        /// <summary>
        /// 角色变化特效
        /// </summary>
        private GameObject mChangeRoleEffect;
        /// <summary>
        /// 脚下特效
        /// </summary>
        private GameObject mRoleFootEffect;
        /// <summary>
        /// 编队脚下特效
        /// </summary>
        private GameObject mCrewRoleEffect;
        /// <summary>
        /// 判断是否加载过人物
        /// </summary>
        private bool mLoadedCharacter;
        /// <summary>
        /// Role recorded by PlayRoleSwitchEffect before the profile popup. It is compared with the
        /// current role after the popup closes to decide whether to play the change effect.
        /// </summary>
        private GameRoleID tLastRoleID;

        // ##### GameObject start #####
        #region GameObject
        /// <summary>
        /// 门
        /// </summary>
        [SerializeField]
        private GameObject mDoor;
        /// <summary>
        /// Mask
        /// </summary>
        [SerializeField]
        private GameObject m_Mask;
        #endregion
        // ##### GameObject end #####


        /// <summary>
        /// 进入场景动画
        /// </summary>
        private bool mSceneEnterAniming;
        /// <summary>
        /// 进入场景状态
        /// </summary>
        private bool mSceneEnterShowed;
        // ##### GameObject start #####
        #region GameObject
        /// <summary>
        /// 人物关闭按钮
        /// </summary>
        [SerializeField]
        private GameObject m_RoleCloseBtn;
        #endregion
        // ##### GameObject end #####
        /// <summary>
        /// 拖动开始点
        /// </summary>
		private Vector3 mDragStartPos;

// ##### 编队 start #####
#region Crew
// ##### GameObject start #####
#region GameObject
        [SerializeField]
        private Camera m_CrewCamera;

        /// <summary>
        /// Parent of every crew team object and of the crew foot effect. The local positions used
        /// by MoveCrew and MoveSelectTeamToIdle are relative to it.
        /// </summary>
        [SerializeField]
        private Transform m_CrewParent;

        /// <summary>
        /// Active only while the crew carousel is open.
        /// </summary>
        [SerializeField]
        private GameObject m_CrewUI;

        /// <summary>
        /// Mask
        /// </summary>
        [SerializeField]
        private GameObject m_CrewMask;
        /// <summary>
        /// Parent of the lock button that CreateCrew makes for each team.
        /// </summary>
        [SerializeField]
        private Transform m_CrewUIParent;
#endregion
// ##### GameObject end #####

        /// <summary>
        /// 当前队伍
        /// </summary>
        private GameCrewRoleTeamEntity mCurTeamEntity;

        /// <summary>
        /// 临时队伍
        /// </summary>
        private GameCrewRoleTeamEntity mTempTeamEntity;

        /// <summary>
        /// 左右队伍列表
        /// </summary>
        private List<GameCrewRoleTeamEntity> mTeamEntityList;

        /// <summary>
        /// 队伍移动动画
        /// </summary>
		private bool mCrewSelectAniming;

        /// <summary>
        /// 队伍是否已经被选择
        /// </summary>
        private bool mCrewSelected;

        /// <summary>
        /// 队伍初始化位置
        /// </summary>
        private Vector3 mCrewInitPosition = new Vector3(-1, 0.07f, -0.07f);
        /// <summary>
        /// Pose of the confirmed team standing beside the dancer. The carousel's centre team uses
        /// mCrewMiddlePosition and mCrewMiddleAngle at scale 1.25 instead.
        /// </summary>
        private Vector3 mCrewInitAngle = new Vector3(0, 15, 0);
        private Vector3 mCrewMiddlePosition = new Vector3(0, 0, 0);
        private Vector3 mCrewMiddleAngle = new Vector3(0, 0, 0);
        /// <summary>
        /// Duration in seconds of every crew carousel tween, including the role parent's return in
        /// MoveSelectTeamToIdle.
        /// </summary>
        private float mMoveCrewTime = 0.5f;

        // ##### GameObject start #####
        #region GameObject
        [SerializeField]
        private GameObject m_CrewGrayButton;
        #endregion
        // ##### GameObject end #####
        private Coroutine mCheckCrewUnLockCoroutine;
#endregion
// ##### 编队 end #####

// ##### GameObject start #####
#region GameObject
        [SerializeField]
        private GameObject mCrewFingerTip;
#endregion
// ##### GameObject end #####

        [SerializeField]
        private Transform m_RecordVideoParent;

        /// <summary>
        /// Plays rank videos in showVodeo. The DanceVote button destroys this component and nulls
        /// the field, after which showVodeo returns early.
        /// </summary>
        [SerializeField]
        private GameRecordManage mRecordManage;


        // ##### GameObject start #####
        #region GameObject

        [SerializeField]
        private GameObject m_StoryMaskRoot;
        /// <summary>
        /// The tutorial's tap target. Each story step moves it to one of the tip positions below
        /// and sets the matching mStory flag, which the storybutton case reads.
        /// </summary>
        [SerializeField]
        private GameObject m_StoryMaskButton;

        /// <summary>
        /// GuideSwitchRole raises this bar to the last sibling while its tip is shown, and lowers
        /// it to the first sibling once a popup opens.
        /// </summary>
        [SerializeField]
        private GameObject m_AvatarBar;

        [SerializeField]
        private GameObject m_AvatarBarTip;
        #endregion
        // ##### GameObject end #####

        private Vector2 mRoleStoryTipPos = new Vector3(-85, 40);
        /// <summary>
        /// Together with mRoleStoryTipPos, these are the local positions the story button takes
        /// over the dressup entry, the dance entry and the crew. The Vector3 literals become
        /// Vector2 by dropping z.
        /// </summary>
        private Vector2 mDressSrotyTipPos = new Vector3(266, -52);
        private Vector2 mDanceStoryTipPos = new Vector3(-375, 50);
        private Vector2 mCrewStoryTipPos = new Vector3(300, 50);

        /// <summary>
        /// Each flag marks a pending story target. The storybutton case checks them in this order
        /// and acts on the first one that is true. ChooseDressDialog waits for mStoryOpneEnterScene
        /// to be cleared, and SelectBackupDancers waits for mStoryOpenCrewScene.
        /// </summary>
        private bool mStoryOpneEnterScene = false;
        private bool mStoryEnterDressScene = false;
        private bool mStoryEnterDanceScene = false;
        private bool mStoryOpenCrewScene = false;



        /// <summary>
        /// Set by OnProcessBarFull so the full-bar handling starts only once. Nothing in this class
        /// sets it back to false.
        /// </summary>
        private bool mProcessBarFinishOpen = false;

        /// <summary>
        /// Crew team definitions, looked up by index together with crewTeam. Its crewSkinColor
        /// array supplies skin colours by index.
        /// </summary>
        [Inject]
        public GameCrewRoleData mCrewData { get; set; }

        [Inject]
        public TapGestureSignal tapSingla { get; set; }

        [Inject]
        public DragGestureSignal dragSignal { get; set; }

        /// <summary>
        /// Dispatched by SwitchRole after the new character and its music are in place.
        /// </summary>
        [Inject]
        public GameCurrentRoleChangeSignal CurRoleChange { get; set; }

        /// <summary>
        /// Dispatched with the index of the team that is becoming the carousel's centre.
        /// </summary>
        [Inject]
        public GameCrewPreviewSwitchSignal CrewPreviewSwitchSignal { get; set; }

        /// <summary>
        /// Raised by rank list items and handled by showVodeo, which receives the item index and
        /// whether it is the player's own entry.
        /// </summary>
        [Inject]
        public RankIemVideoClickSignal mRankIemVideoClick { get; set; }

        /// <summary>
        /// Closes the duration timer of the state being left, then starts the new state's timer and
        /// sends its entry events. The Map timer ends only when leaving for ActivitySelection and
        /// starts only when arriving from None or ActivitySelection, so it keeps running through
        /// Profile, MyVideo and CrewSelection visits. Example: Map to Profile leaves the Map timer
        /// running and starts Profile; Profile back to Map ends Profile and does not restart Map.
        /// Re-entering the same non-Map state ends its timer and starts it again.
        /// </summary>
        private void ChangeMapSceneStatus(MapSceneStatus pSceneStatus)
        {
            switch (m_CurMapSceneStatus)
            {
                case MapSceneStatus.MapScene_Map:
                    if (pSceneStatus == MapSceneStatus.MapScene_ActivitySelection)
                    {
                        EndSceneDuration("Map_duration_unlocked");
                    }
                    break;
                case MapSceneStatus.MapScene_ActivitySelection:
                    EndSceneDuration("Activity Selection_duration_unlocked");
                    break;
                case MapSceneStatus.MapScene_CrewSelection:
                    EndSceneDuration("Crew Selection_duration_unlocked");
                    break;
                case MapSceneStatus.MapScene_MyVideo:
                    EndSceneDuration("My Video_duration_unlocked");
                    break;
                case MapSceneStatus.MapScene_Profile:
                    EndSceneDuration("Profile_duration_unlocked");
                    break;
            }

            switch (pSceneStatus)
            {
                case MapSceneStatus.MapScene_Map:
                    if (m_CurMapSceneStatus == MapSceneStatus.MapScene_None || m_CurMapSceneStatus == MapSceneStatus.MapScene_ActivitySelection)
                    {
                        StartSceneDuration("Map_duration_unlocked");
                    }

                    SceneEntryEvent("Map_entry_unlocked");
                    SendSceneEntry("Map_unlocked");
                    break;
                case MapSceneStatus.MapScene_ActivitySelection:
                    StartSceneDuration("Activity Selection_duration_unlocked");
                    SceneEntryEvent("Activity Selection_entry_unlocked");
                    SendSceneEntry("Activity Selection_unlocked");
                    break;
                case MapSceneStatus.MapScene_CrewSelection:
                    StartSceneDuration("Crew Selection_duration_unlocked");
                    SceneEntryEvent("Crew Selection_entry_unlocked");
                    SendSceneEntry("Crew Selection_unlocked");
                    break;
                case MapSceneStatus.MapScene_MyVideo:
                    StartSceneDuration("My Video_duration_unlocked");
                    SceneEntryEvent("My Video_entry_unlocked");
                    SendSceneEntry("My Video_unlocked");
                    break;
                case MapSceneStatus.MapScene_Profile:
                    StartSceneDuration("Profile_duration_unlocked");
                    SceneEntryEvent("Profile_entry_unlocked");
                    SendSceneEntry("Profile_unlocked");
                    break;
            }

            // Stored last because both switches above read the previous state.
            m_CurMapSceneStatus = pSceneStatus;
        }

        protected override void PlayEnd()
        {
            base.PlayEnd();
            // Closes the timer of whatever state is open when the scene ends. Every state except
            // ActivitySelection also calls EndSceneDuration with an empty key. For Map that is the
            // only call, so the Map_duration_unlocked timer is not ended by name here.
            switch (m_CurMapSceneStatus)
            {
                case MapSceneStatus.MapScene_Map:
                    EndSceneDuration(string.Empty);
                    break;
                case MapSceneStatus.MapScene_ActivitySelection:
                    EndSceneDuration("Activity Selection_duration_unlocked");
                    break;
                case MapSceneStatus.MapScene_CrewSelection:
                    EndSceneDuration("Crew Selection_duration_unlocked");
                    EndSceneDuration(string.Empty);
                    break;
                case MapSceneStatus.MapScene_MyVideo:
                    EndSceneDuration("My Video_duration_unlocked");
                    EndSceneDuration(string.Empty);
                    break;
                case MapSceneStatus.MapScene_Profile:
                    EndSceneDuration("Profile_duration_unlocked");
                    EndSceneDuration(string.Empty);
                    break;
            }
        }

        protected override void OnRegister()
        {
            base.OnRegister();
        }

// ##### character start #####
#region character
        /// <summary>
        /// 初始化场景 
        /// </summary>
        protected override void initScene()
        {
            base.initScene();
            // Starts the role parent in the initial pose; initCharacter applies these values.
            mRoleParentCurPosition = mRoleParentInitPosition;
            mRoleParentCurAngle    = mRoleParentInitAngle;
        }
        
        /// <summary>
        /// 初始化UI
        /// </summary>
        protected override void initUI()
		{
			base.initUI();

            // GetComponentsInChildren returns the buttons in hierarchy order, which is the order
            // ShowSceneEnterBtn animates them in.
            mSceneEnterBtn = new List<GameSceneEnterBtnControl>(this.transform.GetComponentsInChildren<GameSceneEnterBtnControl>());
            m_CrewUI.gameObject.SetActive(false);

            // Captured before any tween moves the bar, so HideSceneEnterBtn can return it here.
            mMapProcressBarOriginPosition = m_MapProcressBar.transform.localPosition;

            // When earned stars have not been shown yet, the scene opens straight into activity
            // selection, which also starts that state's timer. Otherwise it starts on the map.
            if (GlobalData.curRoleInfos.hadNewStarList.Count > 0)
            {
                ChangeMapSceneStatus(MapSceneStatus.MapScene_ActivitySelection);
                ClickRole();
            }
            else
            {
                ChangeMapSceneStatus(MapSceneStatus.MapScene_Map);
            }

            // Started after the initial state is chosen, so tutorial branches that wait on
            // mSceneEnterShowed see an activity selection that may already be opening.
            StartCoroutine(StoryFlow());
        }

		protected override void cleanUI()
		{
            // Clears the flag that ClickRole sets, so it does not carry into the next scene.
            GlobalData.ActivityOpen = false;
			base.cleanUI();
		}

        private IEnumerator StoryFlow()
        {
            // Runs the tutorial sequence for the saved FlowStep. Steps 2, 4, 6, 8 and 10 advance
            // FlowStep here: step 2 before its dialogs, the others after them. Steps 0, 1 and 3
            // leave the step unchanged. Steps 5, 7 and 9, and any step above 10, fall through to
            // the DanceSceneFinished check. Each branch that shows a dialog waits 0.3 s first.
            if (GlobalData.recordStateModel.FlowStep == 0)
            {
                m_VideoButton.SetActive(false);
                for (int i = 0; i < m_FirstFlowHideObject.Length; i++)
                {
                    if (m_FirstFlowHideObject[i] != null)
                    {
                        m_FirstFlowHideObject[i].SetActive(false);
                    }
                }
                // Steps 0 and 1 turn the finger off and do not turn it back on in this method;
                // Clear turns it on when the scene is torn down.
                TallenorMainController.Instance.SetFingerEnable(false);
                yield return new WaitForSeconds(0.3f);
                yield return StartCoroutine( ChooseDressDialog() );
            }
            else if (GlobalData.recordStateModel.FlowStep == 1)
            {
                m_VideoButton.SetActive(false);
                for (int i = 0; i < m_SecondFlowHideObject.Length; i++)
                {
                    if (m_SecondFlowHideObject[i] != null)
                    {
                        m_SecondFlowHideObject[i].SetActive(false);
                    }
                }
                TallenorMainController.Instance.SetFingerEnable(false);
                yield return new WaitForSeconds(0.3f);
                yield return StartCoroutine(FirstDanceDialog());
            }
            else if (GlobalData.recordStateModel.FlowStep == 2)
            {
                m_VideoButton.SetActive(false);
                TallenorMainController.Instance.SetFingerEnable(false);
                // Step 2 moves to 3 and marks the first-time flow as over before its dialogs
                // start. A later visit then runs the step-3 branch instead of repeating this one,
                // even if the player leaves mid-tutorial.
                GlobalData.recordStateModel.FlowStep = 3;
                TallenorRoot.GetInstance<TallenorGlobalRecordModel>().FirstTimeFlowOver = true;
                yield return new WaitForSeconds(0.3f);
                yield return StartCoroutine(SelectBackupDancers());
                TallenorMainController.Instance.SetFingerEnable(true);
                m_VideoButton.SetActive(true);
            }
            else if (GlobalData.recordStateModel.FlowStep == 3)
            {
                // Step 3 shows the switch-role guide only while the FinishSwitchRoleGuide key is
                // absent from PlayerPrefs.
                if (!PlayerPrefs.HasKey("FinishSwitchRoleGuide"))
                {
                    yield return new WaitForSeconds(0.3f);
                    yield return StartCoroutine(GuideSwitchRole());
                }
            }
            else if (GlobalData.recordStateModel.FlowStep == 4)
            {
                // Steps 4, 6, 8 and 10 follow one pattern: finger off, dialog, finger on, then
                // FlowStep moves up by one to the next odd value.
                TallenorMainController.Instance.SetFingerEnable(false);
                yield return new WaitForSeconds(0.3f);
                yield return StartCoroutine(SuccessSecondDance());
                TallenorMainController.Instance.SetFingerEnable(true);
                GlobalData.recordStateModel.FlowStep = 5;
            }
            else if (GlobalData.recordStateModel.FlowStep == 6)
            {
                TallenorMainController.Instance.SetFingerEnable(false);
                yield return new WaitForSeconds(0.3f);
                yield return StartCoroutine(AfterThirdDance());
                TallenorMainController.Instance.SetFingerEnable(true);
                GlobalData.recordStateModel.FlowStep = 7;
            }
            else if (GlobalData.recordStateModel.FlowStep == 8)
            {
                TallenorMainController.Instance.SetFingerEnable(false);
                yield return new WaitForSeconds(0.3f);
                yield return StartCoroutine(InvitePlayerToGym());
                TallenorMainController.Instance.SetFingerEnable(true);
                GlobalData.recordStateModel.FlowStep = 9;
            }
            else if (GlobalData.recordStateModel.FlowStep == 10)
            {
                TallenorMainController.Instance.SetFingerEnable(false);
                yield return new WaitForSeconds(0.3f);
                yield return StartCoroutine(InvitePlayerToMakeup());
                TallenorMainController.Instance.SetFingerEnable(true);
                GlobalData.recordStateModel.FlowStep = 11;
            }
            else if (GlobalData.DanceSceneFinished)
            {
                // DanceSceneFinished matters only when FlowStep matches none of the branches
                // above.
                TallenorMainController.Instance.SetFingerEnable(false);
                yield return new WaitForSeconds(0.3f);
                yield return StartCoroutine(FinishSixthDance());
            }
            // Reset after whichever branch ran, so one finished dance triggers FinishSixthDance at
            // most once. The reset happens only when the coroutine reaches its end.
            GlobalData.DanceSceneFinished = false;
        }

		protected override void AddListeners()
		{
            base.AddListeners();
			// Taps drive CrewSelect and RoleSelect, and drags drive the carousel swipe.
			// RemoveListeners removes each registration made here.
			tapSingla.AddListener (OnSceneTap);
            mRankIemVideoClick.AddListener(showVodeo);
            dragSignal.AddListener(OnSceneDrag);

            TallenorSignals.MapCacheStarFullSignal.AddListener(OnProcessBarFull);
		}
		
		protected override void RemoveListeners()
		{
            tapSingla.RemoveListener(OnSceneTap);
            mRankIemVideoClick.RemoveListener(showVodeo);
            dragSignal.RemoveListener(OnSceneDrag);

            TallenorSignals.MapCacheStarFullSignal.RemoveListener(OnProcessBarFull);
			base.RemoveListeners();
		}

        protected override void initCharacter()
        {
            base.initCharacter();

            // Lets RoleSelect hit the dancer with a main-camera raycast. The capsule is 1.5 high
            // with radius 0.3 and its centre 0.5 up, and direction 1 stands it along the Y axis.
            mRoleCollider = m_CurRole.gameObject.GetOrAddComponent<UnityEngine.CapsuleCollider>();
            mRoleCollider.center    = new Vector3(0f, 0.5f, 0f);
            mRoleCollider.radius    = 0.3f;
            mRoleCollider.height    = 1.5f;
            mRoleCollider.direction = 1;

            m_CurRole.gameObject.SetActive(true);

            // Picks the animator set up for the current role in this scene by matching both roleID
            // and sceneID in the global list.
            SceneRoleAnimator scenerole = gameGlobalData.SceneRoleAnimator.Find(t => { return gameGlobalData.curRole == t.roleID && m_SceneID == t.sceneID; });
            m_CurRole.Animation.SetAnimationData(scenerole.AnimatorControl);
            m_CurRole.Animation.SetAnimatorController(scenerole.AnimatorControlPath);
            // Only Ballet and HipHop get an idle clip played here.
            if (GlobalData.curRole == GameRoleID.HipHop)
            {
                m_CurRole.Animation.Play(gameAnimatorData.CA_Dressup_Hiphop_Idle);
            }
            else if (GlobalData.curRole == GameRoleID.Ballet)
            {
                m_CurRole.Animation.Play(gameAnimatorData.CA_Dressup_Ballet_Idle);
            }
            // The dancer sits at the origin of roleControl, which is the object the scene tweens
            // move and rotate.
            m_CurRole.transform.localPosition = new Vector3(0f, 0f, 0f);
            m_CurRole.transform.localEulerAngles = new Vector3(0f, 0f, 0f);

            // Both effects are parented to roleControl. cleanCharacter destroys and nulls them, so
            // these null checks let each rebuild after SwitchRole create fresh ones.
            if (mChangeRoleEffect == null)
            {
                mChangeRoleEffect = TallenorLoad.InstantiateOrCreate("Particle_suit", roleControl.transform);
                mChangeRoleEffect.SetActive(false);
            }

            if (mRoleFootEffect == null)
            {
                mRoleFootEffect = TallenorLoad.InstantiateOrCreate("MapRoleFootEffect", roleControl.transform);
                mRoleFootEffect.SetActive(true);

                // Only the Ballet dancer gets a custom foot-effect offset; HipHop keeps the
                // prefab's own position.
                if (GlobalData.curRole == GameRoleID.Ballet)
                {
                    mRoleFootEffect.transform.localPosition = new Vector3(-0.016f, 0.017f, -0.312f);
                }
            }
            // Applies the pose of the mode that is open now, so a rebuild while the enter buttons
            // are shown keeps the dancer aside.
            roleControl.transform.localPosition = mRoleParentCurPosition;
            roleControl.transform.localEulerAngles = mRoleParentCurAngle;

            m_HeadTip.SetBone(m_CurRole.Body.GetBone(TallenorRoleBoneID.Head));

            // A picture is taken on the first build in this scene instance and whenever the role
            // has no avatar yet. hadAvatar is then saved, so later builds skip the capture. On
            // later rebuilds in the same scene, the head control gets SetAvatarImage(null).
            if (!GlobalData.curRoleInfos.hadAvatar || !mLoadedCharacter)
            {
                StartCoroutine(mHeadCtrl.TakeCharacterAvatarImage());
                if (!mLoadedCharacter)
                {
                    mLoadedCharacter = true;
                }

                if (!GlobalData.curRoleInfos.hadAvatar)
                {
                    GlobalData.curRoleInfos.hadAvatar = true;
                    GlobalData.SaveRoleInfos();
                }
            }
            else
            {
                mHeadCtrl.SetAvatarImage(null);
            }

            // The crew carousel is built only after the player has entered the dance scene or
            // reached tutorial step 2. Until then mCurTeamEntity stays null, and CrewSelect and
            // OnSceneDrag return at once.
            if (GlobalData.recordStateModel.EnterDanceTime > 0
                || GlobalData.recordStateModel.FlowStep >= 2
                )
            {
                InitCrew();
            }
        }

        protected override void cleanCharacter()
        {
            // Destroys what initCharacter added before the base class tears the character down.
            // Nulling the fields lets the next initCharacter create fresh ones.
            if (mChangeRoleEffect != null)
            {
                UnityEngine.Object.Destroy(mChangeRoleEffect);
                mChangeRoleEffect = null;
            }

            if (mRoleFootEffect != null)
            {
                UnityEngine.Object.Destroy(mRoleFootEffect);
                mRoleFootEffect = null;
            }

            if (mRoleCollider != null)
            {
                UnityEngine.Object.Destroy(mRoleCollider);
                mRoleCollider = null;
            }

            base.cleanCharacter();
        }

        public override void Clear()
        {
            // Turns the finger back on in case a tutorial step left it off.
            TallenorMainController.Instance.SetFingerEnable(true);
            base.Clear();
        }

        protected override void OnLoadingFinished()
        {
            base.OnLoadingFinished();
        }


        #endregion
// ##### character end #####

// ##### UI event start #####
#region UI event
        protected override void OnButtonClickWithButtonId (TallenorUINormalButton button, TallenorUIButtonID buttonID)
        {
            switch(buttonID)
            {
                // Popup_Close is consumed here and not passed to the base handler.
                case TallenorUIButtonID.Popup_Close:
                    break;
                default:
                    base.OnButtonClickWithButtonId(button, buttonID);
                    break;
            }
        }

        protected override void OnButtonClickWithButtonName(TallenorUINormalButton button, string pButtonName)
        {
            switch (pButtonName)
            {
                case "switchrole":                    
                    StartCoroutine(SwitchRole(button));
                    break;
                case "godress":
                    GoDress();
                    break;
                case "enterStageBtn":
                    EnterStageBtnClick();
                    break;
                case "enterStageGreyBtn":
                    EnterStageGreyBtn();
                    break;
                case "testv":
                    break;
                case "profilepopup":
                    // Opening the profile counts as a map click for entry analytics.
                    // PlayRoleSwitchEffect then watches whether the role changes while the popup
                    // is up.
                    GameFlurry.m_SpecialSceneEntryFrom = SceneEntryFrom.From_Map_Click;
                    ChangeMapSceneStatus(MapSceneStatus.MapScene_Profile);

                    TallenorMainController.ShowPopup("PopupRoleProfile", IModalMaskType.Masked, TallenorAudioID.None);
                    StartCoroutine(PlayRoleSwitchEffect());
                    break;
                case "closerole":
                    CloseRole();
                    break;
                case "opendoor":
                    OpenDoor();
                    break;
                // The crewleft button calls OnRightCrewButtonClick, which steps to the lower team
                // index; crewright steps to the higher one.
                case "crewleft":
                    OnRightCrewButtonClick();
                    break;
                case "crewright":
                    OnLeftCrewButtonClick();
                    break;
                // Confirms the centred team. MoveSelectTeamToIdle ignores this while an animation
                // runs or while no team is centred.
                case "crewselect":
                    MoveSelectTeamToIdle();
                    break;
                case "DanceVote":
                    Debug.LogError("DanceVote");
                    if (mRecordManage != null)
                    {
                        // Once this component is gone, showVodeo returns early on every later
                        // call.
                        Destroy(mRecordManage);
                        mRecordManage = null;
                    }
                    break;
                case "MapVideo":
                    GameFlurry.m_SpecialSceneEntryFrom = SceneEntryFrom.From_Map_Click;
                    ChangeMapSceneStatus(MapSceneStatus.MapScene_MyVideo);

                    TallenorMainController.ShowPopup("RecordVideo/Panel_MyDancePop", IModalMaskType.NonMasked, TallenorAudioID.None);
                    break;
                case "storybutton":
                    // What the story button does depends on which mStory flag is set; the flags
                    // are checked in the order below.
                    TallenorAudio.PlaySound(TallenorAudioID.Button_Click_01);

                    if (mStoryOpneEnterScene == true)
                    {
                        // Clearing this flag releases the waiting loop in the repeat branch of
                        // ChooseDressDialog.
                        mStoryOpneEnterScene = false;

                        GameFlurry.m_SpecialSceneEntryFrom = SceneEntryFrom.From_Invite_Click;
                        ChangeMapSceneStatus(MapSceneStatus.MapScene_ActivitySelection);
                        ClickRole();

                        m_StoryMaskButton.SetActive(false);

                        if (GlobalData.curRole == GameRoleID.Ballet)
                        {
                            TallenorFlurry.LogEvent("FirstTimeFlow_5a_Activity_Selection_Enter_Ballerina");
                        }
                        else if (GlobalData.curRole == GameRoleID.HipHop)
                        {
                            TallenorFlurry.LogEvent("FirstTimeFlow_5b_Activity_Selection_Enter_HipHop");
                        }

                        mStoryOpneEnterScene = false;
                    }
                    else if (mStoryEnterDressScene == true)
                    {
                        // The dress and dance flags are not cleared here because each of these
                        // cases leaves the map scene.
                        GameFlurry.m_SpecialSceneEntryFrom = SceneEntryFrom.From_Invite_Click;
                        if (GlobalData.curRole == GameRoleID.Ballet)
                        {
                            TallenorFlurry.LogEvent("FirstTimeFlow_6a_DU_Enter_Ballerina");
                            TallenorMainController.EnterScene(TallenorSceneID.DressupBallet);
                        }
                        else if (GlobalData.curRole == GameRoleID.HipHop)
                        {
                            TallenorFlurry.LogEvent("FirstTimeFlow_6b_DU_Enter_HipHop");
                            TallenorMainController.EnterScene(TallenorSceneID.DressupHiphop);
                        }
                    }
                    else if (mStoryEnterDanceScene == true)
                    {
                        GameFlurry.m_SpecialSceneEntryFrom = SceneEntryFrom.From_Invite_Click;
                        if (GlobalData.curRole == GameRoleID.Ballet)
                        {
                            TallenorFlurry.LogEvent("FirstTimeFlow_8a_MainScene_Enter_Ballerina");
                        }
                        else if (GlobalData.curRole == GameRoleID.HipHop)
                        {
                            TallenorFlurry.LogEvent("FirstTimeFlow_8b_MainScene_Enter_HipHop");
                        }
                        TallenorMainController.EnterScene(TallenorSceneID.Dance);
                    }
                    else if (mStoryOpenCrewScene == true)
                    {
                        // The crew case only logs and clears its flag. SelectBackupDancers is
                        // waiting on that flag and opens the carousel itself.
                        if (GlobalData.curRole == GameRoleID.Ballet)
                        {
                            TallenorFlurry.LogEvent("FirstTimeFlow_19a_CrewSelection_Enter_Ballerina");
                        }
                        else if (GlobalData.curRole == GameRoleID.HipHop)
                        {
                            TallenorFlurry.LogEvent("FirstTimeFlow_19b_CrewSelection_Enter_HipHop");
                        }

                        mStoryOpenCrewScene = false;
                    }
                    break;
                default:
                    base.OnButtonClickWithButtonName(button, pButtonName);
                    break;
            }
        }

        protected override void OnPopupClose(string popName)
        {
            // Closing the profile or video popup returns the analytics state to Map. That ends the
            // popup's timer but does not restart the Map timer. Closing DanceVote lets the record
            // component clean up its video if the component still exists.
            switch (popName)
            {
                case "DanceVote":
                    if (mRecordManage != null)
                    {
                        mRecordManage.CleanVideo();
                    }
                    break;
                case "RoleProfile":
                    GameFlurry.m_SpecialSceneEntryFrom = SceneEntryFrom.From_Other;
                    ChangeMapSceneStatus(MapSceneStatus.MapScene_Map);
                    break;
                case "MyDancePop":
                    GameFlurry.m_SpecialSceneEntryFrom = SceneEntryFrom.From_Other;
                    ChangeMapSceneStatus(MapSceneStatus.MapScene_Map);
                    break;

            }
        }
        
        private IEnumerator PlayRoleSwitchEffect()
        {
            // Remembers the role before the profile popup can change it. It then waits 0.5 s for
            // the popup to appear and polls once per frame until no popup is showing.
            tLastRoleID = GlobalData.curRole;
            yield return new WaitForSeconds(0.5f);
            while (TallenorMainController.isPopupShowing)
            {
                yield return new WaitForEndOfFrame();
            }
            // The switch effect and its sound play only if the role differs after the popup
            // closes.
            if (tLastRoleID != GlobalData.curRole)
            {
                if (mChangeRoleEffect != null)
                {
                    TallenorAudio.PlaySound(TallenorAudioID.Button_Click_07);
                    mChangeRoleEffect.SetActive(true);
                }
            }
        }

        /// <summary>
        /// 打开门
        /// </summary>
        private void OpenDoor()
        {
            // Rotates the door on Y through CCAction.RotateToY using an ease-out-quad curve.
            CCAction.RotateToY( mDoor, -40, 1, LeanTweenType.easeOutQuad);
        }

        private void EnterStageBtnClick()
        {
            TallenorMainController.EnterScene(TallenorSceneID.Dance);
        }

        private void EnterStageGreyBtn()
        {
            // The grey stage button shows the not-enough-stars popup, whereas the normal stage
            // button enters the dance scene.
            TallenorMainController.ShowPopup("NoEnoughStarPopup", IModalMaskType.Masked, TallenorAudioID.None);
        }

        /// <summary>
        /// 切换形象
        /// </summary>
        /// <param name="pBtn"></param>
        /// <returns></returns>
        private IEnumerator SwitchRole(TallenorUINormalButton pBtn)
        {
            // Blocks further clicks on this button until the switch completes, so a double tap
            // cannot toggle the role twice.
            pBtn.handleClick = false;

            yield return new WaitForSeconds(0.5f);

            // Ballet becomes HipHop, and any other role becomes Ballet.
            gameGlobalData.curRole = gameGlobalData.curRole == GameRoleID.Ballet ? GameRoleID.HipHop : GameRoleID.Ballet;

            // The rebuild re-applies the current role-parent pose. It also rebuilds the crew for
            // the new role when InitCrew's conditions hold, destroying the old teams.
            cleanCharacter();
            initCharacter();
            
            if (gameGlobalData.curRole == GameRoleID.Ballet)
            {
                // The chosen track is stored in bgAudioID as well as played.
                gameGlobalData.bgAudioID = "bgm/ballet_map_music";
                TallenorAudio.PlayBgMusic("bgm/ballet_map_music");
            }
            else if (gameGlobalData.curRole == GameRoleID.HipHop)
            {
                gameGlobalData.bgAudioID = "bgm/hiphop_map_music";
                TallenorAudio.PlayBgMusic("bgm/hiphop_map_music");
            }

            CurRoleChange.Dispatch();

            yield return new WaitForSeconds(0.1f);

            // pBtn is a Unity object that may have been destroyed during the waits, so re-enabling
            // it is guarded.
            if (pBtn != null)
            {
                pBtn.handleClick = true;
            }
        }

        /// <summary>
        /// 进入装扮界面
        /// </summary>
        private void GoDress()
        {
            // Any role other than Ballet goes to the HipHop dressup scene.
            if (gameGlobalData.curRole == GameRoleID.Ballet)
            {
                TallenorMainController.EnterScene(TallenorSceneID.DressupBallet);
            }
            else
            {
                TallenorMainController.EnterScene(TallenorSceneID.DressupHiphop);
            }
        }

        /// <summary>
        /// 显示场景进入按钮
        /// </summary>
        private void ClickRole()
        {
            TallenorAudio.PlaySound(TallenorAudioID.Button_Click_01);
            // ActivityOpen stays true until CloseRole or cleanUI clears it.
            GlobalData.ActivityOpen = true;
            StartCoroutine(ShowSceneEnterBtn());
        }

        /// <summary>
        /// 显示进入场景的Btns
        /// </summary>
        /// <returns></returns>
        private IEnumerator ShowSceneEnterBtn()
        {
            // mSceneEnterAniming blocks taps, drags, crew selection and the back button until the
            // whole show sequence finishes. The mask goes on first.
            mSceneEnterAniming = true;
            m_Mask.SetActive(true);
            m_TopTipObj.SetActive(false);

            LeanTween.moveLocal(roleControl.gameObject, mRoleParentTargetPosition, 0.3f);
            LeanTween.rotateLocal(roleControl.gameObject, mRoleParentTargetAngle, 0.3f);

            // The progress bar slides to its shown position in 0.3 s and lights up only when that
            // tween completes.
            LeanTween.moveLocal(m_MapProcressBar.gameObject, mMapProcressBarTargetPosition, 0.3f).setOnComplete(delegate() {
                m_MapProcressBar.LightEnable(true);
            });

            // The current pose is set at the start of the tween, so a character rebuild mid-tween
            // lands on the target pose.
            mRoleParentCurPosition = mRoleParentTargetPosition;
            mRoleParentCurAngle = mRoleParentTargetAngle;

            yield return new WaitForSeconds(0.3f);

            // Buttons appear one after another, with each appear animation awaited before the next
            // starts. The total time therefore grows with the number of buttons.
            foreach (GameSceneEnterBtnControl btn in mSceneEnterBtn)
            {
                yield return StartCoroutine(btn.ShowAppearAnim());
            }

            yield return new WaitForSeconds(0.3f);

            // The close button is withheld at tutorial steps 0 and 1. CloseRole uses its
            // visibility to decide whether a close is allowed.
            if (GlobalData.recordStateModel.FlowStep > 1)
            {
                m_RoleCloseBtn.SetActive(true);
            }
            
            mSceneEnterAniming = false;
            // The tutorial coroutines and OnBackButtonPress read mSceneEnterShowed to know the
            // buttons are up.
            mSceneEnterShowed = true;
        }

        /// <summary>
        /// 关闭角色
        /// </summary>
        private void CloseRole()
        {
            // Past step 1, a close is ignored while the close button is hidden, for example before
            // ShowSceneEnterBtn has finished. At steps 0 and 1 a close always goes ahead.
            if (!m_RoleCloseBtn.activeSelf)
            {
                if (GlobalData.recordStateModel.FlowStep > 1)
                {
                    return;
                }
            }

            // Moving from ActivitySelection to Map ends the Activity Selection timer and starts
            // the Map timer again.
            GameFlurry.m_SpecialSceneEntryFrom = SceneEntryFrom.From_Other;
            ChangeMapSceneStatus(MapSceneStatus.MapScene_Map);
            GlobalData.ActivityOpen = false;
            StartCoroutine(HideSceneEnterBtn());
        }

        /// <summary>
        /// 隐藏SceneBtns
        /// </summary>
        /// <returns></returns>
        private IEnumerator HideSceneEnterBtn()
        {
            // The hide animations below run together, and the method waits a fixed 0.3 s rather
            // than for them to finish.
            mSceneEnterAniming = true;
            m_RoleCloseBtn.SetActive(false);

            LeanTween.moveLocal(roleControl.gameObject, mRoleParentInitPosition, 0.3f);
            LeanTween.rotateLocal(roleControl.gameObject, mRoleParentInitAngle, 0.3f);

            m_MapProcressBar.LightEnable(false);
            // The bar's light goes off at once, before the bar slides back to the position
            // captured in initUI.
            LeanTween.moveLocal(m_MapProcressBar.gameObject, mMapProcressBarOriginPosition, 0.3f);

            mRoleParentCurPosition = mRoleParentInitPosition;
            mRoleParentCurAngle = mRoleParentInitAngle;

            foreach (GameSceneEnterBtnControl btn in mSceneEnterBtn)
            {
                StartCoroutine(btn.HideAppearAnim());
            }

            yield return new WaitForSeconds(0.3f);

            m_Mask.SetActive(false);
            mSceneEnterAniming = false;
            mSceneEnterShowed = false;

            m_TopTipObj.SetActive(true);

            // At tutorial step 0, closing the buttons restarts StoryFlow, which runs
            // ChooseDressDialog again and brings the story button back.
            if (GlobalData.recordStateModel.FlowStep == 0)
            {
                StartCoroutine(StoryFlow());
            }
        }

        /// <summary>
        /// 选择舞者
        /// </summary>
        private void RoleSelect()
        {
            // Ignored while the enter buttons animate or while the crew carousel is open.
            if (mSceneEnterAniming)
            {
                return;
            }
            if (mCrewSelected)
            {
                return;
            }

            // Casts from the pointer through the main camera and reacts only when the first hit is
            // the dancer's collider. The tap opens or closes the enter buttons depending on
            // mSceneEnterShowed.
            Ray tRay = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit tRaycastHit;

            if (Physics.Raycast(tRay, out tRaycastHit))
            {
                if (mRoleCollider != null && mRoleCollider == tRaycastHit.collider)
                {
                    TallenorAudio.PlaySound(TallenorAudioID.Button_Click_01);
                    if (mSceneEnterShowed)
                    {
                        CloseRole();
                    }
                    else
                    {
                        GameFlurry.m_SpecialSceneEntryFrom = SceneEntryFrom.From_Map_Click;
                        ChangeMapSceneStatus(MapSceneStatus.MapScene_ActivitySelection);
                        ClickRole();
                    }
                }
            }
        }

        /// <summary>
        /// 触碰
        /// </summary>
        private void OnSceneTap(TapGesture pTapGesture)
        {
            // Taps are ignored while a story dialog shows its mask. Both handlers then receive
            // every tap, and each filters by its own flags and raycast target.
            if (TallenorStoryDialogManager.Instance.isUseMask)
            {
                return;
            }
            CrewSelect();
            RoleSelect();
        }

        /// <summary>
        /// 拖动场景
        /// </summary>
        /// <param name="pDragGesture"></param>
        private void OnSceneDrag(DragGesture pDragGesture)
        {
            if (TallenorStoryDialogManager.Instance.isUseMask)
            {
                return;
            }
            // Swipes act only while the carousel is open and settled: a team exists, nothing is
            // animating, the enter buttons are hidden and the carousel has been opened.
            if (mCurTeamEntity == null && mTempTeamEntity == null)
            {
                return;
            }
            if (mCrewSelectAniming)
            {
                return;
            }
            if (mSceneEnterAniming)
            {
                return;
            }
            if (mSceneEnterShowed)
            {
                return;
            }
            if (!mCrewSelected)
            {
                return;
            }

            switch (pDragGesture.Phase)
            {
                case ContinuousGesturePhase.Started:

                    break;
                case ContinuousGesturePhase.Updated:
                    break;
                case ContinuousGesturePhase.Ended:
                    // Only the end of the drag is used. Converting both points to viewport space
                    // makes the threshold a fraction of screen width. Example: from x 0.40 to 0.60
                    // gives 0.20, above 0.15, so the carousel steps to the lower index. A move of
                    // more than 0.15 to the left steps to the higher index, and smaller moves do
                    // nothing.
                    Vector2 tBeginPos = pDragGesture.StartPosition;
                    Vector2 tEndPos = pDragGesture.Position;

                    Vector2 tBeginViewportPos = Camera.main.ScreenToViewportPoint(tBeginPos);
                    Vector2 tEndViewportPos = Camera.main.ScreenToViewportPoint(tEndPos);

                    float tDeltaValue = tEndViewportPos.x - tBeginViewportPos.x;

                    if (tDeltaValue > 0.15f)
                    {
                        OnRightCrewButtonClick();
                    }
                    else if (tDeltaValue < -0.15f)
                    {
                        OnLeftCrewButtonClick();
                    }
                    break;
            }
        }

        /// <summary>
        /// 初始化编队
        /// </summary>
        private void InitCrew()
        {
            // Created once and reused across crew rebuilds. It stays hidden until a team reaches
            // the carousel centre.
            if (mCrewRoleEffect == null)
            {
                mCrewRoleEffect = TallenorLoad.InstantiateOrCreate("MapRoleFootEffect", m_CrewParent);
                mCrewRoleEffect.transform.localPosition = new Vector3(-0.04f, 0.03f, -0.15f);
                mCrewRoleEffect.transform.localScale = new Vector3(2.5f, 2.5f, 1);
                mCrewRoleEffect.SetActive(false);
            }

            // On a rebuild, for example after SwitchRole, every existing team object and its lock
            // button are destroyed before the list is replaced.
            if (mTeamEntityList != null)
            {
                for (var i = 0; i < mTeamEntityList.Count; i++)
                {
                    if (mTeamEntityList[i].stateCtrl != null)
                    {
                        UnityEngine.Object.Destroy(mTeamEntityList[i].stateCtrl.gameObject);
                    }
                    UnityEngine.Object.Destroy(mTeamEntityList[i].entity);
                }
            }
            mTeamEntityList = new List<GameCrewRoleTeamEntity>();

            // Builds the saved team and two neighbours on each side, wrapping through
            // GetCrewPosition. Example: teamIndex 0 gives i from -2 to 2, which maps to 9, -1, 0,
            // 1, 2. Slot -1 gets a new GameCrewRoleTeamDataModel instead of an mCrewData lookup.
            int tPlayerIndex = gameGlobalData.curRoleInfos.teamIndex;
            for (int i = tPlayerIndex - 2; i <= tPlayerIndex + 2; i++)
            {
                int tIndex = GetCrewPosition(i);
                // A slot is built only if no team with that index is in the list yet.
                if (mTeamEntityList.Find(t => { return t.data.index == tIndex; }) == null)
                {
                    GameCrewRoleTeamEntity tTeamEntity;
                    GameCrewRoleTeamDataModel tData;

                    if (tIndex == -1)
                    {
                        tData = new GameCrewRoleTeamDataModel();
                        tTeamEntity = CreateCrew(tData);
                    }
                    else
                    {
                        // Looked up by index and the current role. The saved team is forced
                        // unlocked, and its roles start in the idle pose.
                        tData = mCrewData.GetData.Find(t => { return t.index == tIndex && t.crewTeam == gameGlobalData.curRole; });
                        if (tData.index == tPlayerIndex)
                        {
                            tData.isLock = false;
                        }
                        tTeamEntity = CreateCrew(tData);

                        if (tData.index == tPlayerIndex)
                        {
                            tTeamEntity.data.roles.ForEach(delegate(GameCrewRoleDataModel role) {
                                role.animData.IdlePose = true;
                            });
                        }
                    }
                    
                    mTeamEntityList.Add(tTeamEntity);
                    // mCurTeamEntity is the team at the saved index, the one placed beside the
                    // dancer. The others stay where CreateCrew put them, at x 10000.
                    if (i == tPlayerIndex)
                    {
                        mCurTeamEntity = tTeamEntity;
                    }
                }
            }

            // mCurTeamEntity must have been set by the loop above before it is positioned here.
            mCurTeamEntity.entity.transform.localPosition = mCrewInitPosition;
            mCurTeamEntity.entity.transform.localEulerAngles = mCrewInitAngle;
            // A real team's roles switch to their next animation; the default crew at index -1 has
            // no role data to animate.
            if (mCurTeamEntity.data.index != -1)
            {
                mCurTeamEntity.data.roles.ForEach(delegate(GameCrewRoleDataModel crewrole) {
                    if (crewrole.roleEntity.Animation != null)
                    {
                        crewrole.roleEntity.Animation.SwitchAnimation();
                    }
                });
            }
        }

        /// <summary>
        /// 创建队伍
        /// </summary>
        /// <param name="pData"></param>
        /// <returns></returns>
        private GameCrewRoleTeamEntity CreateCrew(GameCrewRoleTeamDataModel pData)
        {
            // Builds an empty parent under m_CrewParent named from crewTeam and index + 1 in three
            // digits, e.g. HipHop_001 for index 0. It is parked at x 10000 until MoveCrew or
            // MoveSelectTeamToIdle moves it.
            GameObject tEntity = new GameObject();

            TallenorLoad.SetParent(tEntity, m_CrewParent, TallenorLoad.TransStayOption.Non);
            tEntity.name = string.Format("{0}_{1:D3}", pData.crewTeam, pData.index + 1);
            tEntity.transform.localPosition = new Vector3(10000, 0, 0);

            // CrewSelect compares its crew-camera raycast hit against this collider, which covers
            // the whole team.
            UnityEngine.CapsuleCollider tCollider = tEntity.GetOrAddComponent<UnityEngine.CapsuleCollider>();
            tCollider.center = new Vector3(0, 0.51f, 0);
            tCollider.radius = 0.4f;
            tCollider.height = 1.5f;

            // Index -1 loads a default crew prefab for the current role instead of building roles
            // from data.
            if (pData.index == -1)
            {
                string _rolestring;
                if (gameGlobalData.curRole == GameRoleID.HipHop)
                {
                    _rolestring = "default_crew_hiphop";
                }
                else
                {
                    _rolestring = "default_crew_ballet";
                }
                GameObject tCrewObj = TallenorLoad.InstantiateOrCreate(_rolestring, tEntity.transform);
            }
            else
            {
                for (int i = 0; i < pData.roles.Length; i++)
                {
                    // Each role is a temporary character built from its bone name in lower case.
                    // It is named team, index + 1 and slot, e.g. HipHop_001_2.
                    TallenorRoleEntity tRole = roleControl.CreateTempRole(pData.roles[i].crewBone.ToString().ToLower(), string.Format(
                              "{0}_{1:D3}_{2}", pData.crewTeam, pData.index + 1, i), tEntity.transform);
                    // 男孩没有头发，不能把中性装备的头发删除了
                    // 队伍里面的女孩默认不戴头饰，所以也把头饰删除了
                    if (pData.crewTeam == GameRoleID.HipHop)
                    {
                        tRole.Dress.RemoveDressItem(tRole.Dress.GetDressIdsByCategory("hairdeco"));
                    }

                    // Clothes, skin colour and hair colour are applied only when the role has
                    // clothes. The skin colour index selects from mCrewData.crewSkinColor and is
                    // set on both the body and head materials.
                    if (pData.roles[i].allCloths.Count > 0)
                    {
                        // After the clothes load, the callback adjusts the hair and adds hip-hop
                        // pants on the new role.
                        tRole.Dress.AddDressItem(pData.roles[i].allCloths, delegate(List<TallenorDressItemModelSet> t) {
                            gameGlobalData.ChangeHair(tRole);
                            gameGlobalData.AddHiphopPantsCloth(tRole);
                        });

                        Color tColor = mCrewData.crewSkinColor[pData.roles[i].skinColorIndex];

                        tRole.Body.GetRenderer(TallenorRoleRendererID.Body).material.color = tColor;
                        tRole.Body.GetRenderer(TallenorRoleRendererID.Head).material.color = tColor;

                        // The Boy bone gets no hair colour.
                        if (pData.roles[i].crewBone != CrewBone.Boy)
                        {
                            HairColorData.Instance.SetHairMaterial(tRole, pData.roles[i].hairColorIndex);
                        }
                    }

                    // The slot number i, cast to MapCrewPosition, picks each role's
                    // position-specific animations. roleEntity is stored so the carousel code can
                    // drive that role's animator later.
                    SetCrewAnimation(tRole, pData.roles[i], (MapCrewPosition)i);
                    pData.roles[i].roleEntity = tRole;
                }
            }

            GameCrewRoleTeamEntity tTeamEntity = new GameCrewRoleTeamEntity();
            tTeamEntity.entity = tEntity;
            tTeamEntity.collider = tCollider;
            tTeamEntity.data = pData;

            // An empty follow child sits above the team, 1.2 up for Ballet and 1.3 for HipHop, and
            // is handed to the lock button as its followObject.
            GameObject tEntity_Lock = new GameObject("follow");
            TallenorLoad.SetParent(tEntity_Lock.transform, tEntity.transform, TallenorLoad.TransStayOption.Non);
            if (pData.crewTeam == GameRoleID.Ballet)
            {
                tEntity_Lock.transform.localPosition = new Vector3(0, 1.2f, 0);
            }
            else if (pData.crewTeam == GameRoleID.HipHop)
            {
                tEntity_Lock.transform.localPosition = new Vector3(0, 1.3f, 0);
            }

            // One lock button per team is created under m_CrewUIParent. It is named with crewTeam
            // first and the raw index rather than index + 1, e.g. HipHop_000 for index 0.
            // InitCrewState runs only after all its references are set.
            GameCrewLockControl tState = TallenorLoad.Instantiate<GameCrewLockControl>("crew_lock_button", m_CrewUIParent, TallenorLoad.TransStayOption.Non);
            tState.gameObject.name = string.Format("{1}_{0:D3}", tTeamEntity.data.index, tTeamEntity.data.crewTeam.ToString());
            tState.transform.localScale = Vector3.one * 1.2f;
            tState.crewCamera = m_CrewCamera;
            tState.followObject = tEntity_Lock;
            tState.roleTeamEntity = tTeamEntity;
            tState.InitCrewState();

            tTeamEntity.stateCtrl = tState;
            return tTeamEntity;
        }

        /// <summary>
        /// 布置角色动作
        /// </summary>
        /// <param name="pRoleEntity"></param>
        /// <param name="pData"></param>
        /// <param name="pPos"></param>
        private void SetCrewAnimation(TallenorRoleEntity pRoleEntity, GameCrewRoleDataModel pData, MapCrewPosition pPos)
        {
            // Picks the animator controller by bone type; an unlisted bone leaves the string
            // empty.
            string _animatorControllerStr = string.Empty;
            switch (pData.crewBone)
            {
                case CrewBone.Ballet:
                    _animatorControllerStr = "crew_ballet_animator";
                    break;
                case CrewBone.HipHop:
                    _animatorControllerStr = "crew_hiphop_animator";
                    break;
                case CrewBone.Boy:
                    _animatorControllerStr = "crew_boy_animator";
                    break;
            }
            pRoleEntity.Animation.SetAnimatorController(_animatorControllerStr);
            // The animation data depends on slot position and bone. IdlePose starts false and is
            // kept on the role data, so the carousel can set it later: true beside the dancer,
            // false in the carousel.
            GameMapCrewAnimationData tCrewAnimation = new GameMapCrewAnimationData(pPos, pData.crewBone);
            pRoleEntity.Animation.SetAnimationData(tCrewAnimation);
            pRoleEntity.Animation.SetAutoSwithEnable(true);
            tCrewAnimation.IdlePose = false;
            pData.animData = tCrewAnimation;
        }
#endregion
// ##### UI event end #####

// ##### 编队 start #####
#region Crew
// ##### GameObject start #####
#region GameObject
        [Inject]
        public ZenmeNia.UpdateRvStatusSignal refreshRvSignal { get; set;}
#endregion
// ##### GameObject end #####

        /// <summary>
        /// 选择队伍
        /// </summary>
        private void CrewSelect()
        {
            // Acts only when a team exists, nothing is moving and the enter buttons are hidden.
            // During MoveCrew and MoveSelectTeamToIdle both team fields are briefly null, so taps
            // fall through here.
            if (mCurTeamEntity == null && mTempTeamEntity == null)
            {
                return;
            }
            if (mCrewSelectAniming)
            {
                return;
            }
            if (mSceneEnterAniming)
            {
                return;
            }
            if (mSceneEnterShowed)
            {
                return;
            }

            // Raycasts through the crew camera. The click sound plays on any hit, even one that is
            // not a team.
            Ray ray      = m_CrewCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit raycast;
            if (Physics.Raycast(ray, out raycast))
            {
                TallenorAudio.PlaySound(TallenorAudioID.Button_Click_01);
                // A set mCurTeamEntity means the idle state, where tapping that team opens the
                // carousel. Otherwise mTempTeamEntity is the centred team of the open carousel.
                if (mCurTeamEntity != null)
                {
                    if (raycast.collider == mCurTeamEntity.collider)
                    {
                        StartCoroutine(MoveIdleTeamToSelect());
                    }
                }
                else if (mTempTeamEntity != null)
                {
                    if (raycast.collider == mTempTeamEntity.collider)
                    {
                        // Any earlier unlock watcher is stopped so that only one polls at a time.
                        if (mCheckCrewUnLockCoroutine != null)
                        {
                            StopCoroutine(mCheckCrewUnLockCoroutine);
                            mCheckCrewUnLockCoroutine = null;
                        }
                        // A locked team with the GetFree label is unlocked by a rewarded video
                        // when one is ready, otherwise through the store. A team with the Lock
                        // label always opens the store. An unlocked team is confirmed at once.
                        if (mTempTeamEntity.stateCtrl != null && mTempTeamEntity.stateCtrl.IsLocked)
                        {
                            if (mTempTeamEntity.stateCtrl.m_LabelState == TallenorLockableStateControl.LabelState.GetFree)
                            {
                                if (TallenorMainController.AdsControl.RVReady)
                                {
                                    Dictionary<string, object> clicksCount = new Dictionary<string, object>();
                                    // The analytics parameter uses the lock's flurryKey, or its
                                    // itemId when the key equals string.Empty.
                                    if (mTempTeamEntity.stateCtrl.lockState.flurryKey == string.Empty)
                                    {
                                        clicksCount.Add("Clicks", mTempTeamEntity.stateCtrl.lockState.itemId);
                                    }
                                    else
                                    {
                                        clicksCount.Add("Clicks", mTempTeamEntity.stateCtrl.lockState.flurryKey);
                                    }
                                    TallenorFlurry.LogEvent("Video_Available_Clicked", clicksCount);

                                    mTempTeamEntity.stateCtrl.ShowRV();

                                    // After the video starts, CheckTeamEntityRV waits for the
                                    // unlock and then confirms the team.
                                    mCheckCrewUnLockCoroutine = StartCoroutine(CheckTeamEntityRV(mTempTeamEntity));
                                }
                                else
                                {
                                    TallenorMainController.ShowMiniStorePopup(TallenorStoreID.AllItems, TallenorMiniStoreOpenType.ItemClickMiniStore);
                                    mCheckCrewUnLockCoroutine = StartCoroutine(CheckTeamEntityIAp(mTempTeamEntity));
                                }
                            }
                            else if (mTempTeamEntity.stateCtrl.m_LabelState == TallenorLockableStateControl.LabelState.Lock)
                            {
                                TallenorMainController.ShowMiniStorePopup(TallenorStoreID.AllItems, TallenorMiniStoreOpenType.ItemClickMiniStore);
                                mCheckCrewUnLockCoroutine = StartCoroutine(CheckTeamEntityIAp(mTempTeamEntity));
                            }
                        }
                        else
                        {
                            MoveSelectTeamToIdle();
                        }
                    }
                }
            }
        }

        private IEnumerator CheckTeamEntityRV(GameCrewRoleTeamEntity pCrew)
        {
            // Polls every frame until the team unlocks, then confirms it as the chosen team. It
            // keeps polling until then, or until CrewSelect stops it.
            while (pCrew.stateCtrl.IsLocked)
            {
                yield return new WaitForEndOfFrame();
            }
            MoveSelectTeamToIdle();
        }

        private IEnumerator CheckTeamEntityIAp(GameCrewRoleTeamEntity pCrew)
        {
            // Waits for the store popup to close. It confirms the team only if the purchase
            // unlocked it; otherwise the carousel stays open on that team.
            while (TallenorMainController.isPopupShowing)
            {
                yield return new WaitForEndOfFrame();
            }

            if (!pCrew.stateCtrl.IsLocked)
            {
                MoveSelectTeamToIdle();
            }
        }

        private IEnumerator MoveIdleTeamToSelect()
        {
            // Opens the carousel: switches analytics to Crew Selection, asks for the
            // rewarded-video state to refresh, and slides the dancer aside in 0.3 s.
            // mCrewSelectAniming clears when that tween ends.
            GameFlurry.m_SpecialSceneEntryFrom = SceneEntryFrom.From_Map_Click;
            ChangeMapSceneStatus(MapSceneStatus.MapScene_CrewSelection);
            refreshRvSignal.Dispatch();

            mCrewSelectAniming = true;

            // Captured now because MoveCrew clears mCurTeamEntity.
            int tIndex = mCurTeamEntity.data.index;

            Debug.LogError("00000");
            LeanTween.moveLocal(roleControl.gameObject, mRoleParentCrewSelectPosition, 0.3f).onComplete = delegate() {
                mCrewRoleEffect.SetActive(true);
                mCrewSelectAniming = false;
            };

            // A real team's roles leave the idle pose.
            if (mCurTeamEntity.data.index != -1)
            {
                mCurTeamEntity.data.roles.ForEach(delegate(GameCrewRoleDataModel role) {
                    role.animData.IdlePose = false;
                });
            }
            // Hands this team to MoveCrew as the one to centre.
            mTempTeamEntity = mCurTeamEntity;

            // Depth 10 draws the crew camera above the main camera while the carousel is open;
            // MoveSelectTeamToIdle sets it back to 0.
            m_CrewCamera.depth = 10;

            m_CrewUI.gameObject.SetActive(true);
            MoveCrew(true);

            m_CrewMask.transform.localScale = Vector3.one;

            // The preview signal and mCrewSelected are set one frame later, after MoveCrew has
            // started its tweens. SelectBackupDancers waits for mCrewSelected to turn false again.
            yield return new WaitForEndOfFrame();
            CrewPreviewSwitchSignal.Dispatch(tIndex);
            mCrewSelected = true;
        }

        /// <summary>
        /// 选择队伍归位
        /// </summary>
        private void MoveSelectTeamToIdle()
        {
            // Confirms the centred team and closes the carousel. Nothing happens while an
            // animation runs or while no team is centred, which includes the middle of a MoveCrew.
            if (mCrewSelectAniming)
            {
                return;
            }
            if (mTempTeamEntity == null)
            {
                return;
            }

            if (mCrewFingerTip != null)
            {
                mCrewFingerTip.SetActive(false);
            }

            GameFlurry.m_SpecialSceneEntryFrom = SceneEntryFrom.From_Other;
            // Leaving Crew Selection ends its timer; the Map timer is not restarted.
            ChangeMapSceneStatus(MapSceneStatus.MapScene_Map);

            mCrewRoleEffect.SetActive(false);

            mCrewSelectAniming = true;
            // Scaling the mask to zero hides it without deactivating it; MoveIdleTeamToSelect
            // scales it back to one.
            m_CrewMask.transform.localScale = Vector3.zero;
            m_CrewUI.gameObject.SetActive(false);

            GameCrewRoleTeamEntity tTeamEntity = mTempTeamEntity;
            mCurTeamEntity       = null;
            mTempTeamEntity      = null;

            // The confirmed index is saved before any tween starts, so the next InitCrew builds
            // around it.
            gameGlobalData.curRoleInfos.teamIndex = tTeamEntity.data.index;
            gameGlobalData.SaveRoleInfos();

            // The chosen team tweens back beside the dancer and becomes mCurTeamEntity only when
            // its move completes, which also restores the crew camera depth. Every other team
            // jumps to x 10000 and stops its animations.
            foreach (GameCrewRoleTeamEntity tTeam in mTeamEntityList)
            {
                if (tTeam == tTeamEntity)
                {
                    LeanTween.scale(tTeamEntity.entity, Vector3.one, mMoveCrewTime);
                    LeanTween.rotateLocal(tTeamEntity.entity, mCrewInitAngle, mMoveCrewTime);
                    LeanTween.moveLocal(tTeamEntity.entity, mCrewInitPosition, mMoveCrewTime).onComplete = delegate() {
                        mCurTeamEntity = tTeamEntity;
                        m_CrewCamera.depth = 0;
                    };

                    if (tTeam.data.roles != null)
                    {
                        tTeam.data.roles.ForEach(delegate(GameCrewRoleDataModel role) {
                            role.animData.IdlePose = true;
                        });
                    }
                }
                else
                {
                    tTeam.entity.transform.localPosition = new Vector3(10000, 0, 0);
                    if (tTeam.data.roles != null)
                    {
                        tTeam.data.roles.ForEach(delegate(GameCrewRoleDataModel crewrole) {
                            if (crewrole.roleEntity.Animation != null)
                            {
                                crewrole.roleEntity.Animation.Stop();
                            }
                        });
                    }
                }
            }

            // Both carousel flags clear when the dancer's return tween ends, mMoveCrewTime (0.5 s)
            // later.
            LeanTween.moveLocal(roleControl.gameObject, mRoleParentInitPosition, mMoveCrewTime).onComplete = delegate()
            {
                mCrewSelectAniming = false;
                mCrewSelected = false;
            };
        }

        private void OnRightCrewButtonClick()
        {
            // Steps to the previous index, wrapping through GetCrewPosition: from -1 the step
            // gives -2, which becomes 9.
            if (mTempTeamEntity == null)
            {
                return;
            }

            int tIndex = GetCrewPosition(mTempTeamEntity.data.index - 1);

            onCrewButtonClick(tIndex);
        }

        private void OnLeftCrewButtonClick()
        {
            // Steps to the next index, wrapping through GetCrewPosition: from 9 the step gives 10,
            // which becomes -1.
            if (mTempTeamEntity == null)
            {
                return;
            }

            int tIndex = GetCrewPosition(mTempTeamEntity.data.index + 1);

            onCrewButtonClick(tIndex);
        }

        private void onCrewButtonClick(int tIndex)
        {
            // The preview signal goes out before the team is looked up. If no team has that index,
            // Find returns null and MoveCrew does nothing.
            CrewPreviewSwitchSignal.Dispatch(tIndex);

            GameCrewRoleTeamEntity tTeamEntity = mTeamEntityList.Find(
                team => {
                            return team.data.index == tIndex;
                        });
            mTempTeamEntity = tTeamEntity;
            MoveCrew(false);
        }

        private void MoveCrew(bool pIsShow)
        {
            // Centres mTempTeamEntity and lays the other teams out in a row. Both team fields stay
            // null until the centre tween completes, which blocks taps, swipes and confirms in the
            // meantime.
            if (mTempTeamEntity == null)
            {
                return;
            }

            // The foot effect hides during the move and reappears when the centre team arrives.
            mCrewRoleEffect.SetActive(false);

            GameCrewRoleTeamEntity tTeamEntity = mTempTeamEntity;
            mCurTeamEntity      = null;
            mTempTeamEntity     = null;

            // Creates any missing neighbours from index - 2 to index + 1, so the next step either
            // way finds a team. Example: centring 9 covers 7, 8, 9 and 10, which wraps to -1.
            for (int i = tTeamEntity.data.index - 2; i < tTeamEntity.data.index + 2; i++)
            {
                int tIndex = GetCrewPosition(i);
                if (mTeamEntityList.Find(t => { return t.data.index == tIndex; }) == null)
                {
                    if (tIndex == -1)
                    {
                        mTeamEntityList.Add(CreateCrew(new GameCrewRoleTeamDataModel()));
                    }
                    else
                    {
                        mTeamEntityList.Add(CreateCrew(mCrewData.GetData.Find(t => { return t.index == tIndex && t.crewTeam == gameGlobalData.curRole; })));
                    }
                }
            }

            for (int i = 0, J = mTeamEntityList.Count; i < J; i++)
            {
                GameCrewRoleTeamEntity tEntity = mTeamEntityList[i];
                // tNextIndex is the centre index minus this team's index, so teams earlier in the
                // ring end up at positive x.
                int tNextIndex = tTeamEntity.data.index - tEntity.data.index;

                if (tNextIndex == 0)
                {
                    // A locked centre team shows the gray button, which also makes the back button
                    // do nothing, and hides the finger tip. An unlocked one hides the gray button
                    // and shows the finger tip only the first time, recorded in PlayerPrefs.
                    if (tEntity.stateCtrl != null && tEntity.stateCtrl.IsLocked)
                    {
                        m_CrewGrayButton.SetActive(true);

                        if (mCrewFingerTip != null)
                        {
                            mCrewFingerTip.SetActive(false);
                        }
                    }
                    else
                    {
                        m_CrewGrayButton.SetActive(false);
                        if (!PlayerPrefs.HasKey("ShowedCrewTipFinger"))
                        {
                            PlayerPrefs.SetInt("ShowedCrewTipFinger", 1);

                            if (mCrewFingerTip != null)
                            {
                                mCrewFingerTip.SetActive(true);
                            }
                        }
                    }

                    // The centre team grows to 1.25 while moving to the middle pose.
                    LeanTween.scale(tEntity.entity, Vector3.one * 1.25f, mMoveCrewTime);
                    LeanTween.rotateLocal(tEntity.entity, mCrewMiddleAngle, mMoveCrewTime);
                    // On arrival the team becomes mTempTeamEntity again and its roles play their
                    // pose animation. On the first opening ever (pIsShow with no ShowedCrewTip
                    // key), the carousel then steps once to the next index by itself.
                    LeanTween.moveLocal(tEntity.entity, mCrewMiddlePosition, mMoveCrewTime).onComplete = delegate() {
                        mCrewRoleEffect.SetActive(true);
                        mTempTeamEntity = tTeamEntity;
                        if (mTempTeamEntity.data.index != -1)
                        {
                            mTempTeamEntity.data.roles.ForEach(delegate(GameCrewRoleDataModel crewrole) {
                                if (crewrole.roleEntity.Animation != null && crewrole.animData != null)
                                {
                                    crewrole.roleEntity.Animation.Play(crewrole.animData.poseAnim);
                                }
                            });
                        }

                        if (pIsShow && !PlayerPrefs.HasKey("ShowedCrewTip"))
                        {
                            PlayerPrefs.SetInt("ShowedCrewTip", 1);
                            OnLeftCrewButtonClick();
                        }
                    };
                }
                else
                {
                    // Offsets are wrapped by 11 into the range -5 to 5, so the ring takes the
                    // short way round. Example: centre 0 and team 9 give 0 - 9 = -9, which becomes
                    // 2, placing team 9 at x 2.4; team 1 gives -1, at x -1.2.
                    if (tNextIndex > 5)
                    {
                        tNextIndex -= 11;
                    }
                    else if (tNextIndex < -5)
                    {
                        tNextIndex += 11;
                    }

                    Vector3 tPosition = new Vector3(tNextIndex * 1.2f, 0, 0);
                    // When the carousel first opens, each side team snaps to x 4 or -4 by its side
                    // and slides in from there. On a step, teams more than two slots away jump
                    // straight to their spot, while nearer ones slide.
                    if (pIsShow)
                    {
                        tEntity.entity.transform.localPosition = new Vector3(4.0f * tNextIndex / Mathf.Abs(tNextIndex), 0, 0);
                    }
                    else if (Mathf.Abs(tNextIndex) > 2)
                    {
                        tEntity.entity.transform.localPosition = tPosition;
                    }

                    if (tEntity.data.index != -1)
                    {
                        tEntity.data.roles.ForEach(delegate(GameCrewRoleDataModel crewrole) {
                            if (crewrole.roleEntity.Animation != null)
                            {
                                crewrole.roleEntity.Animation.SwitchAnimation();
                            }
                        });
                    }

                    // A team leaving the centre shrinks from 1.25 back to 1.
                    if (tEntity.entity.transform.localScale.x > 1)
                    {
                        LeanTween.scale(tEntity.entity, Vector3.one, mMoveCrewTime);
                    }
                    LeanTween.moveLocal(tEntity.entity, tPosition, mMoveCrewTime);
                }
            }
        }

        private int GetCrewPosition(int pCurTeamIndex)
        {
            // Wraps a team index into the ring -1 to 9 (11 slots) by adding or subtracting 11
            // once, which covers inputs from -12 to 20. Example: -2 gives 9, 10 gives -1, and 4
            // stays 4.
            int tIndex = pCurTeamIndex;

            if (tIndex < -1)
            {
                tIndex += 11;
            }
            else if (tIndex > 9)
            {
                tIndex -= 11;
            }

            return tIndex;
        }
#endregion
// ##### 编队 end #####

        [Inject]
        public GameVideoRecordModel recordVideoModel { get; set; }

        private void showVodeo(int pIndex, bool pMainRole)
        {
            // Ignored while a popup is showing, for the player's own rank entry, and after the
            // record component is gone. The index selects from the current role's rank list, and
            // the vote popup opens after the video has been handed over.
            if (TallenorMainController.isPopupShowing)
            {
                return;
            }
            if (pMainRole)
            {
                return;
            }
            if (mRecordManage == null)
            {
                return;
            }

            if (GlobalData.curRole == GameRoleID.HipHop)
            {
                mRecordManage.ShowVideo(recordVideoModel.HiphopRankVideoList[pIndex], true);
            }
            else if (GlobalData.curRole == GameRoleID.Ballet)
            {
                mRecordManage.ShowVideo(recordVideoModel.BalletRankVideoList[pIndex], true);
            }
            TallenorMainController.ShowPopup("DanceFinal/Panel_VotePop", IModalMaskType.NonMasked, TallenorAudioID.None);
        }

        private IEnumerator ChooseDressDialog()
        {
            // First run, with no story_step_000 key: mentor and player chat, and the dancer
            // becomes the tap target. The coroutine then waits until the enter buttons are shown,
            // moves the story button to the dressup entry and records the key.
            if (!PlayerPrefs.HasKey("story_step_000"))
            {
                string tHead = string.Empty;
                string[] tTexts = new string[0];
                if (gameGlobalData.curRole == GameRoleID.Ballet)
                {
                    tHead = "Mentor_ballet";
                    tTexts = new string[] { "txt_story_1_1_ballet_mentor", "txt_story_1_3_ballet_mentor" };
                }
                else if (gameGlobalData.curRole == GameRoleID.HipHop)
                {
                    tHead = "Mentor_hiphop";
                    tTexts = new string[] { "txt_story_1_1_hiphop_mentor", "txt_story_1_3_hiphop_mentor" };
                }
                TallenorStoryDialogDataModel tMentorWelcome = TallenorStoryDialogDB.GeneralRight(tHead, tTexts);
                tMentorWelcome.buttonEnable = false;
                tMentorWelcome.tipEnable = true;
                tMentorWelcome.hasMask = true;
                tMentorWelcome.backEvent = true;

                tHead = string.Empty;
                tTexts = new string[] { "txt_story_1_2_player", string.Empty };
                TallenorStoryDialogDataModel tDialog = TallenorStoryDialogDB.GeneralTop(tHead, tTexts);
                tDialog.buttonEnable = false;
                tDialog.tipEnable = true;
                tDialog.hasMask = true;
                tDialog.backEvent = true;

                // Awaited, so the story mask appears only after both chat lines are done.
                yield return StartCoroutine(TallenorStoryDialogManager.Instance.ShowChatDialog(tMentorWelcome, tDialog));

                m_StoryMaskRoot.SetActive(true);
                m_StoryMaskButton.transform.localPosition = mRoleStoryTipPos;
                mStoryOpneEnterScene = true;

                // Waits for the player to open the enter buttons, either with the story button or
                // with a tap on the dancer.
                while (!mSceneEnterShowed)
                {
                    yield return new WaitForEndOfFrame();
                }

                m_StoryMaskButton.SetActive(true);
                m_StoryMaskButton.transform.localPosition = mDressSrotyTipPos;
                mStoryEnterDressScene = true;

                PlayerPrefs.SetInt("story_step_000", 1);
            }
            else
            {
                // Repeat run: the story button appears over the dancer straight away. The loops
                // wait for the storybutton case to clear mStoryOpneEnterScene, then for the
                // buttons to finish appearing, before the button moves to the dressup entry.
                m_StoryMaskRoot.SetActive(true);
                m_StoryMaskButton.transform.localPosition = mRoleStoryTipPos;
                m_StoryMaskButton.SetActive(true);

                mStoryOpneEnterScene = true;

                while (mStoryOpneEnterScene)
                {
                    yield return new WaitForEndOfFrame();
                }

                while (!mSceneEnterShowed)
                {
                    yield return new WaitForEndOfFrame();
                }

                GameFlurry.m_CurSceneEntryFrom = SceneEntryFrom.From_Invite_Click;
                ChangeMapSceneStatus(MapSceneStatus.MapScene_ActivitySelection);

                m_StoryMaskButton.SetActive(true);
                m_StoryMaskButton.transform.localPosition = mDressSrotyTipPos;
                mStoryEnterDressScene = true;
            }
        }

        private IEnumerator FirstDanceDialog()
        {
            // First run: waits until no new stars remain to be shown and records story_step_001.
            // It then closes the enter buttons, which step 1 allows without the close button, and
            // waits for the player to open them again before the mentor points at the dance entry.
            if (!PlayerPrefs.HasKey("story_step_001"))
            {
                m_StoryMaskRoot.gameObject.SetActive(true);
                m_StoryMaskButton.SetActive(false);

                while (GlobalData.curRoleInfos.hadNewStarList.Count != 0)
                {
                    yield return new WaitForEndOfFrame();
                }

                PlayerPrefs.SetInt("story_step_001", 1);

                yield return new WaitForSeconds(0.3f);

                CloseRole();

                while (!mSceneEnterShowed)
                {
                    yield return new WaitForEndOfFrame();
                }

                string tHead = string.Empty;
                string[] tTexts = new string[0];
                if (gameGlobalData.curRole == GameRoleID.Ballet)
                {
                    tHead = "Mentor_ballet";
                    tTexts = new string[] { "txt_story_1_4_ballet_mentor" };
                }
                else if (gameGlobalData.curRole == GameRoleID.HipHop)
                {
                    tHead = "Mentor_hiphop";
                    tTexts = new string[] { "txt_story_1_4_hiphop_mentor" };
                }
                TallenorStoryDialogDataModel tMentorWelcome = TallenorStoryDialogDB.GeneralRight(tHead, tTexts);
                tMentorWelcome.buttonEnable = false;
                tMentorWelcome.tipEnable = true;
                tMentorWelcome.hasMask = true;
                tMentorWelcome.backEvent = true;

                yield return StartCoroutine(TallenorStoryDialogManager.Instance.ShowDialog(tMentorWelcome, null));

                m_StoryMaskButton.SetActive(true);
                m_StoryMaskButton.transform.localPosition = mDanceStoryTipPos;
                mStoryEnterDanceScene = true;
            }
            else
            {
                // Repeat run: turns on the story mask, moves the story button to the dance entry
                // and sets the dance flag.
                m_StoryMaskRoot.gameObject.SetActive(true);

                m_StoryMaskButton.transform.localPosition = mDanceStoryTipPos;
                mStoryEnterDanceScene = true;
            }
        }


        private IEnumerator SelectBackupDancers()
        {
            // A player line and a mentor line, then the story button points at the crew. Once the
            // storybutton case clears mStoryOpenCrewScene, the carousel is opened directly; this
            // needs the crew that InitCrew builds from step 2 on.
            m_StoryMaskRoot.gameObject.SetActive(true);
            m_StoryMaskButton.SetActive(false);

            string tHead = string.Empty;
            string[] tTexts = new string[0];

            tHead = string.Empty;
            tTexts = new string[] { "txt_story_1_6_player"};
            TallenorStoryDialogDataModel tDialog = TallenorStoryDialogDB.GeneralTop(tHead, tTexts);
            tDialog.buttonEnable = false;
            tDialog.tipEnable = true;
            tDialog.hasMask = true;
            tDialog.backEvent = true;

            yield return StartCoroutine(TallenorStoryDialogManager.Instance.ShowDialog(tDialog, null));

            if (gameGlobalData.curRole == GameRoleID.Ballet)
            {
                tHead = "Mentor_ballet";
                tTexts = new string[] { "txt_story_1_7_ballet_mentor" };
            }
            else if (gameGlobalData.curRole == GameRoleID.HipHop)
            {
                tHead = "Mentor_hiphop";
                tTexts = new string[] { "txt_story_1_7_hiphop_mentor" };
            }
            TallenorStoryDialogDataModel tMentorWelcome = TallenorStoryDialogDB.GeneralRight(tHead, tTexts);
            tMentorWelcome.buttonEnable = false;
            tMentorWelcome.tipEnable = true;
            tMentorWelcome.hasMask = true;
            tMentorWelcome.backEvent = true;


            yield return StartCoroutine(TallenorStoryDialogManager.Instance.ShowDialog(tMentorWelcome, null));

            m_StoryMaskButton.SetActive(true);
            m_StoryMaskButton.transform.localPosition = mCrewStoryTipPos;
            mStoryOpenCrewScene = true;

            while (mStoryOpenCrewScene)
            {
                yield return new WaitForEndOfFrame();
            }

            m_StoryMaskButton.SetActive(false);
            // Awaited, so the mask and finger are restored only after the carousel is open.
            yield return StartCoroutine(MoveIdleTeamToSelect());

            m_StoryMaskRoot.SetActive(false);

            TallenorMainController.Instance.SetFingerEnable(true);

            // Waits for the player to confirm a team, then logs the choice and starts
            // GuidePlayerChangeStyle without waiting for it.
            while (mCrewSelected)
            {
                yield return new WaitForEndOfFrame();
            }
            if (GlobalData.curRole == GameRoleID.Ballet)
            {
                TallenorFlurry.LogEvent("FirstTimeFlow_20a_CrewSelected_Ballerina");
            }
            else if (GlobalData.curRole == GameRoleID.HipHop)
            {
                TallenorFlurry.LogEvent("FirstTimeFlow_20b_CrewSelected_HipHop");
            }

            StartCoroutine(GuidePlayerChangeStyle());
        }

        private IEnumerator GuidePlayerChangeStyle()
        {
            // A mentor dialog runs with the finger off. The coroutine then opens the enter buttons
            // itself and waits until they are shown before turning the finger back on and setting
            // flowEnterMakeup.
            m_StoryMaskRoot.SetActive(false);
            TallenorMainController.Instance.SetFingerEnable(false);


            string tHead = string.Empty;
            string[] tTexts = new string[0];
            if (gameGlobalData.curRole == GameRoleID.Ballet)
            {
                tHead = "Mentor_ballet";
                tTexts = new string[] { "txt_story_1_8_ballet_mentor" };
            }
            else if (gameGlobalData.curRole == GameRoleID.HipHop)
            {
                tHead = "Mentor_hiphop";
                tTexts = new string[] { "txt_story_1_8_hiphop_mentor" };
            }
            TallenorStoryDialogDataModel tMentorWelcome = TallenorStoryDialogDB.GeneralRight(tHead, tTexts);
            tMentorWelcome.buttonEnable = false;
            tMentorWelcome.tipEnable = true;
            tMentorWelcome.hasMask = true;
            tMentorWelcome.backEvent = true;


            yield return StartCoroutine(TallenorStoryDialogManager.Instance.ShowDialog(tMentorWelcome, null));


            GameFlurry.m_SpecialSceneEntryFrom = SceneEntryFrom.From_Invite_Click;
            ChangeMapSceneStatus(MapSceneStatus.MapScene_ActivitySelection);
            ClickRole();

            while (!mSceneEnterShowed)
            {
                yield return new WaitForEndOfFrame();
            }
            TallenorMainController.Instance.SetFingerEnable(true);
            GlobalData.flowEnterMakeup = true;
        }

        private IEnumerator GuideSwitchRole()
        {
            // Waits until no new stars are pending and the enter buttons are closed; then a mentor
            // of the other style speaks.
            while (GlobalData.curRoleInfos.hadNewStarList.Count > 0)
            {
                yield return new WaitForEndOfFrame();
            }

            while (mSceneEnterShowed)
            {
                yield return new WaitForEndOfFrame();
            }

            string tHead = string.Empty;
            string[] tTexts = new string[0];
            if (gameGlobalData.curRole == GameRoleID.Ballet)
            {
                tHead = "Mentor_hiphop";
                tTexts = new string[] { "Tutorial_15_1_mentor" };
            }
            else if (gameGlobalData.curRole == GameRoleID.HipHop)
            {
                tHead = "Mentor_ballet";
                tTexts = new string[] { "Tutorial_15_1_mentor" };
            }
            TallenorStoryDialogDataModel tMentorWelcome = TallenorStoryDialogDB.GeneralRight(tHead, tTexts);
            tMentorWelcome.buttonEnable = false;
            tMentorWelcome.tipEnable = true;
            tMentorWelcome.hasMask = true;
            tMentorWelcome.backEvent = true;


            yield return StartCoroutine(TallenorStoryDialogManager.Instance.ShowDialog(tMentorWelcome, null));

            // As the last sibling the avatar bar draws above its siblings. It and its tip stay
            // that way until any popup opens, and then the bar returns to the first sibling.
            m_AvatarBar.transform.SetAsLastSibling();
            m_AvatarBarTip.SetActive(true);

            if (gameGlobalData.curRole == GameRoleID.Ballet)
            {
                TallenorFlurry.LogEvent("FirstTimeFlow_22a_Select_Style_Invite_Ballerina");
            }
            else if (gameGlobalData.curRole == GameRoleID.HipHop)
            {
                TallenorFlurry.LogEvent("FirstTimeFlow_22b_Select_Style_Invite_HipHop");
            }

            while (!TallenorMainController.isPopupShowing)
            {
                yield return new WaitForEndOfFrame();
            }

            m_AvatarBar.transform.SetAsFirstSibling();
            m_AvatarBarTip.SetActive(false);

            yield return new WaitForSeconds(0.3f);

            GameRoleID tCurRoleId = gameGlobalData.curRole;
            if (gameGlobalData.curRole == GameRoleID.Ballet)
            {
                TallenorFlurry.LogEvent("FirstTimeFlow_23a_Select_Style_PopUp_Open_Ballerina");
            }
            else if (gameGlobalData.curRole == GameRoleID.HipHop)
            {
                TallenorFlurry.LogEvent("FirstTimeFlow_23b_Select_Style_PopUp_Open_HipHop");
            }

            // The coroutine ends only after that popup has closed.
            while (TallenorMainController.isPopupShowing)
            {
                yield return new WaitForEndOfFrame();
            }
        }

        private IEnumerator SuccessSecondDance()
        {
            {
                // Three dialogs in a row. Only the last has its button enabled, and its callback
                // leaves for the hair salon.
                string tHead = string.Empty;
                string[] tTexts = new string[0];
                tTexts = new string[] { "txt_story_2_2_player" };
                TallenorStoryDialogDataModel tDialog = TallenorStoryDialogDB.GeneralTop(tHead, tTexts);
                tDialog.buttonEnable = false;
                tDialog.tipEnable = true;
                tDialog.hasMask = true;
                tDialog.backEvent = true;
                yield return StartCoroutine(TallenorStoryDialogManager.Instance.ShowDialog(tDialog, null));
            }
            {
                string tHead = string.Empty;
                string[] tTexts = new string[0];
                if (gameGlobalData.curRole == GameRoleID.Ballet)
                {
                    tHead = "Mentor_ballet";
                    tTexts = new string[] { "txt_story_2_3_ballet_mentor" };
                }
                else if (gameGlobalData.curRole == GameRoleID.HipHop)
                {
                    tHead = "Mentor_hiphop";
                    tTexts = new string[] { "txt_story_2_3_hiphop_mentor" };
                }
                TallenorStoryDialogDataModel tMentorWelcome = TallenorStoryDialogDB.GeneralRight(tHead, tTexts);
                tMentorWelcome.buttonEnable = false;
                tMentorWelcome.tipEnable = true;
                tMentorWelcome.hasMask = true;
                tMentorWelcome.backEvent = true;
                yield return StartCoroutine(TallenorStoryDialogManager.Instance.ShowDialog(tMentorWelcome, null));
            }
            {
                string tHead = string.Empty;
                string[] tTexts = new string[0];
                tTexts = new string[] { "txt_story_2_4_player" };
                TallenorStoryDialogDataModel tDialog = TallenorStoryDialogDB.GeneralTop(tHead, tTexts);
                tDialog.buttonEnable = true;
                tDialog.tipEnable = true;
                tDialog.hasMask = true;
                tDialog.backEvent = true;
                yield return StartCoroutine(TallenorStoryDialogManager.Instance.ShowDialog(tDialog, () =>
                {
                    GameFlurry.m_SpecialSceneEntryFrom = SceneEntryFrom.From_Invite_Click;
                    TallenorMainController.EnterScene(TallenorSceneID.Hairsalon);
                }));
            }
        }

        private IEnumerator AfterThirdDance()
        {
            {
                // A player line followed by a mentor line; no scene change follows.
                string tHead = string.Empty;
                string[] tTexts = new string[0];
                tTexts = new string[] { "txt_story_3_1_player" };
                TallenorStoryDialogDataModel tDialog = TallenorStoryDialogDB.GeneralTop(tHead, tTexts);
                tDialog.buttonEnable = false;
                tDialog.tipEnable = true;
                tDialog.hasMask = true;
                tDialog.backEvent = true;
                yield return StartCoroutine(TallenorStoryDialogManager.Instance.ShowDialog(tDialog, null));
            }
            {
                string tHead = string.Empty;
                string[] tTexts = new string[0];
                if (gameGlobalData.curRole == GameRoleID.Ballet)
                {
                    tHead = "Mentor_ballet";
                    tTexts = new string[] { "txt_story_3_2_ballet_mentor" };
                }
                else if (gameGlobalData.curRole == GameRoleID.HipHop)
                {
                    tHead = "Mentor_hiphop";
                    tTexts = new string[] { "txt_story_3_2_hiphop_mentor" };
                }
                TallenorStoryDialogDataModel tMentorWelcome = TallenorStoryDialogDB.GeneralRight(tHead, tTexts);
                tMentorWelcome.buttonEnable = false;
                tMentorWelcome.tipEnable = true;
                tMentorWelcome.hasMask = true;
                tMentorWelcome.backEvent = true;
                yield return StartCoroutine(TallenorStoryDialogManager.Instance.ShowDialog(tMentorWelcome, null));
            }
        }

        private IEnumerator InvitePlayerToGym()
        {
            {
                // Mentor then player; the player's dialog callback enters the gym scene.
                string tHead = string.Empty;
                string[] tTexts = new string[0];
                if (gameGlobalData.curRole == GameRoleID.Ballet)
                {
                    tHead = "Mentor_ballet";
                    tTexts = new string[] { "txt_story_4_1_ballet_mentor" };
                }
                else if (gameGlobalData.curRole == GameRoleID.HipHop)
                {
                    tHead = "Mentor_hiphop";
                    tTexts = new string[] { "txt_story_4_1_hiphop_mentor" };
                }
                TallenorStoryDialogDataModel tMentorWelcome = TallenorStoryDialogDB.GeneralRight(tHead, tTexts);
                tMentorWelcome.buttonEnable = false;
                tMentorWelcome.tipEnable = true;
                tMentorWelcome.hasMask = true;
                tMentorWelcome.backEvent = true;
                yield return StartCoroutine(TallenorStoryDialogManager.Instance.ShowDialog(tMentorWelcome, null));
            }
            {
                string tHead = string.Empty;
                string[] tTexts = new string[0];
                tTexts = new string[] { "txt_story_4_2_player" };
                TallenorStoryDialogDataModel tDialog = TallenorStoryDialogDB.GeneralTop(tHead, tTexts);
                tDialog.buttonEnable = true;
                tDialog.tipEnable = true;
                tDialog.hasMask = true;
                tDialog.backEvent = true;
                yield return StartCoroutine(TallenorStoryDialogManager.Instance.ShowDialog(tDialog, () =>
                {
                    GameFlurry.m_SpecialSceneEntryFrom = SceneEntryFrom.From_Invite_Click;
                    TallenorMainController.EnterScene(TallenorSceneID.GYM);
                }));
            }
        }

        private IEnumerator InvitePlayerToMakeup()
        {
            {
                // A single player dialog whose callback enters the makeup scene.
                string tHead = string.Empty;
                string[] tTexts = new string[0];
                tTexts = new string[] { "txt_story_5_1_player" };
                TallenorStoryDialogDataModel tDialog = TallenorStoryDialogDB.GeneralTop(tHead, tTexts);
                tDialog.buttonEnable = true;
                tDialog.tipEnable = true;
                tDialog.hasMask = true;
                tDialog.backEvent = true;
                yield return StartCoroutine(TallenorStoryDialogManager.Instance.ShowDialog(tDialog, () =>
                {
                    GameFlurry.m_SpecialSceneEntryFrom = SceneEntryFrom.From_Invite_Click;
                    TallenorMainController.EnterScene(TallenorSceneID.Makeup);
                }));
            }
        }

        private IEnumerator FinishSixthDance()
        {
            {
                // A single player dialog; the finger is turned back on after ShowDialog's
                // coroutine finishes.
                string tHead = string.Empty;
                string[] tTexts = new string[0];
                tTexts = new string[] { "txt_story_6_1_player" };
                TallenorStoryDialogDataModel tDialog = TallenorStoryDialogDB.GeneralTop(tHead, tTexts);
                tDialog.buttonEnable = false;
                tDialog.tipEnable = true;
                tDialog.hasMask = true;
                tDialog.backEvent = true;
                yield return StartCoroutine(TallenorStoryDialogManager.Instance.ShowDialog(tDialog, () =>
                {
                    GameFlurry.m_SpecialSceneEntryFrom = SceneEntryFrom.From_Invite_Click;
                    TallenorMainController.EnterScene(TallenorSceneID.Makeup);
                }));
            }

            TallenorMainController.Instance.SetFingerEnable(true);
        }

        protected override bool OnBackButtonPress()
        {
            // Returning true consumes the back press. Rules, in order: any crew animation swallows
            // it. An open carousel confirms the centred team, unless the gray button shows it is
            // locked, in which case nothing happens. An enter-button animation swallows it. Shown
            // enter buttons close, except at step 1, where back is blocked. Only otherwise does
            // the base class handle it.
            if (mCrewSelectAniming)
            {
                return true;
            }
            if (mCrewSelected)
            {
                if (m_CrewGrayButton.activeSelf)
                {
                    return true;
                }
                MoveSelectTeamToIdle();
                return true;
            }
            if (mSceneEnterAniming)
            {
                return true;
            }
            if (mSceneEnterShowed)
            {
                if (GlobalData.recordStateModel.FlowStep == 1)
                {
                    return true;
                }
                // Backing out of the dressup hint hides the story button and clears its flag
                // before closing.
                if (mStoryEnterDressScene)
                {
                    m_StoryMaskButton.SetActive(false);
                    mStoryEnterDressScene = false;
                }

                CloseRole();
                return true;
            }

            return base.OnBackButtonPress();
        }

        private void OnProcessBarFull()
        {
            // The full-bar signal starts OnProcessBarFinish only the first time it arrives.
            if (!mProcessBarFinishOpen)
            {
                mProcessBarFinishOpen = true;

                StartCoroutine(OnProcessBarFinish());
            }
        }

        private IEnumerator OnProcessBarFinish()
        {
            // Waits until the close button is active, which ShowSceneEnterBtn allows only past
            // step 1. It then closes the enter buttons if the Dancepack has not been bought.
            while (!m_RoleCloseBtn.activeSelf)
            {
                yield return new WaitForEndOfFrame();
            }
            if (!TallenorStoreControl.Instance.IsPurchased(TallenorStoreID.Dancepack))
            {
                CloseRole();
            }

            mProcessBarFinishOpen = true;
        }
    }
}
