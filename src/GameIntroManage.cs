/*
 * Stages the opening scene: a DJ character and two dancers perform a timed sequence, and then the
 * player picks a dancer by tapping. Start reads whether the intro was completed before.
 * initCharacter builds the three roles hidden and gives the dancers tap colliders.
 * OnLoadingFinished starts the background music and the ShowIntro coroutine. ShowIntro chains
 * animations, camera tweens and dialogs, then starts the guide hints and attaches the tap
 * listener. A tap that hits a role stores the choice in GlobalData.curRole, and SelectSuccess
 * records the intro key before moving to the map scene. cleanCharacter removes the intro-only
 * colliders and effects and hides the dancer who was not chosen.
 */
using UnityEngine;
using System.Collections;
using ZenmeNia;
using System.Collections.Generic;
using Game;
using Debug = ZenmeNia.TallenorDebug;
using TabTale.Publishing;
using TabTale;

public class GameIntroManage : TallenorGenericSceneBase
{
    public Camera m_IntroCamera;
    public GameObject m_Title;

    [SerializeField]
    private GameObject m_ChooseGuide1;
    [SerializeField]
    private GameObject m_ChooseGuide2;
    [SerializeField]
    private GameObject m_SoundObj;
    private Coroutine m_TipCoroutine;

    /// <summary>
    /// Key in recordStateModel; its presence means a dancer was already picked once. It is written
    /// in SelectSuccess.
    /// </summary>
    private string IntroEnterKey = "IntroEnterKey";
    /// <summary>
    /// Read once in Start and never updated, so the first-run analytics events keep firing for the
    /// rest of this scene even after the key is written.
    /// </summary>
    private bool hasPlayedIntro = false;

    public GameAnimatorData gameAnimatorData;
    #region Zenject
    [Inject]
    public GameRecordStateModel recordStateModel { get; set; }
    [Inject]
    public TapGestureSignal tapSignal { get; set; }
    [Inject]
    public GameIntroData m_IntroData { get; set; }
    [Inject]
    public TallenorRoleControl roleControl { get; set; }
    [Inject]
    public GameHomeData homeData { get; set; }
    #endregion
    protected override void Start()
    {
        base.Start();
        hasPlayedIntro = recordStateModel.HasKey(IntroEnterKey);
    }
    protected override void initCharacter()
    {
        base.initCharacter();

        CharacterInit();
    }

    [Inject]
    public LocationClosedSignal locationClosedSignal { get; set; }

    [HideInInspector]
    public IntroStep introStep;

    [Inject]
    public MusicManager musicManager { get; set; }
    /// <summary>
    /// The tap listener is not added here. ShowIntro adds it once the intro finishes; a successful
    /// tap and RemoveListeners remove it.
    /// </summary>
    protected override void AddListeners()
    {
        locationClosedSignal.AddListener(OnLocationClosed);
        base.AddListeners();
    }

    protected override void RemoveListeners()
    {
        tapSignal.RemoveListener(OnTapGesture);
        locationClosedSignal.RemoveListener(OnLocationClosed);
        base.RemoveListeners();
    }

    private void OnLocationClosed(LocationResult result)
    {
        UnityEngine.Debug.LogError("TallenorAudio.IsOn is : " + TallenorAudio.IsOn + "result is : " + result);
        // Counts every closed location result in a global counter.
        GlobalData.ShowCBTime++;
        UnityEngine.Debug.LogError("showCBtimes:" + GlobalData.ShowCBTime.ToString());
        ResumeBGMusic();
    }

    /// <summary>
    /// Always stops the background track first. If audio is off, everything is stopped. Otherwise
    /// the stored track restarts only when the music manager reports nothing playing and an ID was
    /// saved.
    /// </summary>
    protected void ResumeBGMusic()
    {
        TallenorAudio.StopBgMusic();
        if (!TallenorAudio.IsOn)
        {
            TallenorAudio.StopAll();
        }
        else if (!musicManager.MusicIsPlaying() && !string.IsNullOrEmpty(GlobalData.bgAudioID))
        {
            TallenorAudio.PlayBgMusic(GlobalData.bgAudioID);
        }
    }

    protected override void initScene()
    {
        base.initScene();
        // Replaces any inspector value with the instance from TallenorRoot; ShowIntro and the DJ
        // coroutines read their animation data from it.
        gameAnimatorData = TallenorRoot.GetInstance<GameAnimatorData>();
    }

    #region 引导
    public void ShowTip()
    {
        // Each call overwrites the handle, so StopTip can stop only the most recent loop.
        m_TipCoroutine = StartCoroutine(ControlTip());
    }
    /// <summary>
    /// After a 3-second delay the two hints alternate: guide 1 for 3 s, a 1 s gap, guide 2 for 3 s,
    /// a 1 s gap. That is an 8-second cycle that runs until StopTip.
    /// </summary>
    private IEnumerator ControlTip()
    {
        yield return new WaitForSeconds(3);
        while (true)
        {
            m_ChooseGuide2.SetActive(false);
            m_ChooseGuide1.SetActive(true);
            yield return new WaitForSeconds(3);
            m_ChooseGuide1.SetActive(false);
            yield return new WaitForSeconds(1);
            m_ChooseGuide2.SetActive(true);
            yield return new WaitForSeconds(3);
            m_ChooseGuide2.SetActive(false);
            yield return new WaitForSeconds(1);
        }
    }
    public void StopTip()
    {
        // StopTip may run before any tip was started; both guides are hidden either way.
        if (m_TipCoroutine != null)
        {
            StopCoroutine(m_TipCoroutine);
        }
        m_ChooseGuide1.SetActive(false);
        m_ChooseGuide2.SetActive(false);
    }
    #endregion
    protected override void OnLoadingFinished()
    {
        base.OnLoadingFinished();
        // Saving the ID lets ResumeBGMusic restart the same track after a location closes.
        GlobalData.bgAudioID = GlobalData.GetSceneBG(GlobalData.CurSceneID, GlobalData.curRole);
        TallenorAudio.PlayBgMusic(GlobalData.GetSceneBG(GlobalData.CurSceneID, GlobalData.curRole));
        StartCoroutine(ShowIntro());

    }
    protected override void PlayEnd()
    {
        TallenorSignals.TallenorCloseAllStoryDialog.Dispatch();
        // The cheer loop plays on this object and the announcement on m_SoundObj, so both targets
        // are stopped along with loose sounds.
        TallenorAudio.StopOnTarget(this.gameObject);
        TallenorAudio.StopOnTarget(m_SoundObj);
        TallenorAudio.StopSound();
        base.PlayEnd();
    }

    private IEnumerator ShowIntro()
    {
        // Analytics events are logged only on a run where the intro key was absent at Start.
        if (!hasPlayedIntro)
        {
            TallenorFlurry.LogEvent("FirstTimeFlow_1_First_Intro_Started");
        }
        boy.gameObject.SetActive(true);

        // microphoneAnim is assigned here, so the DJ coroutines started later in this method can
        // use it; they would fail if started earlier.
        microphoneAnim = microphone.GetComponent<Animation>();
        boy.Animation.Play(gameAnimatorData.CA_Intro_BoyPose1);
        microphoneAnim.Play("intro_pose1");
        yield return new WaitForSeconds(0.2f);

        boy.Animation.SetAutoSwithEnable(false);
        boy.Animation.SetCrossEnable(false);
        boy.Animation.Play(gameAnimatorData.CA_Intro_BoyPose3);
        microphoneAnim.Play("intro_pose3");
        TallenorAudio.PlayOnTarget(this.gameObject, TallenorAudioID.Dance_CheerLoop, true);


        // The camera moves for 1 s, and the 1.9 s wait below covers it before the dancers appear.
        LeanTween.moveLocal(m_IntroCamera.gameObject, new Vector3(0, 1.017f, 2.633f), 1);
        LeanTween.rotateLocal(m_IntroCamera.gameObject, new Vector3(6.882974f, 180, -0.08f), 1);

        yield return new WaitForSeconds(1.9f);

        hiphop.gameObject.SetActive(true);
        ballet.gameObject.SetActive(true);
        ballet.Animation.Play(gameAnimatorData.CA_Intro_BalletStandby);
        hiphop.Animation.Play(gameAnimatorData.CA_Intro_HiphopStandby);


        // step2 sends PlayBoyAnimControl down the talking-animation branch.
        introStep = IntroStep.step2;
        //announcement
        TallenorStoryDialogDataModel tPlayer = TallenorStoryDialogDB.IntroDJData(StoryPerfabType.Left, m_IntroData.introDiologs1);
        PlayBoyAnimControl(gameAnimatorData.CA_Intro_BoyPose2, introStep);
        TallenorAudio.PlayOnTarget(m_SoundObj, "voice/announcement", false);
        yield return new WaitForEndOfFrame();
        TallenorAudio.PlaySound(TallenorAudioID.Dance_BigCheer, false);
        // Yielding on the dialog coroutine pauses the sequence until that dialog is finished.
        yield return StartCoroutine(TallenorStoryDialogManager.Instance.ShowDialog(tPlayer));

        tPlayer = TallenorStoryDialogDB.IntroDJData(StoryPerfabType.Left, m_IntroData.introDiologs3);
        // With the same step, the talk animation restarts only if the boy is no longer on
        // BoyPose2. If the earlier one is still running, it keeps going.
        PlayBoyAnimControl(gameAnimatorData.CA_Intro_BoyPose2, introStep);
        yield return StartCoroutine(TallenorStoryDialogManager.Instance.ShowDialog(tPlayer));
        //DJ点击 入场
        TallenorAudio.PlaySound(TallenorAudioID.Dance_BigCheer, false);
        TallenorAudio.PlaySound(TallenorAudioID.Dance_CardsIn, false);
        LeanTween.moveLocalX(ballet.gameObject, 0.402f, 1).setEase(LeanTweenType.easeOutBack);
        LeanTween.moveLocalX(hiphop.gameObject, -0.811f, 1).setEase(LeanTweenType.easeOutBack);
        // The talk coroutine is stopped so that it cannot switch the boy to the loop pose after
        // the random pose loop begins.
        if (djTalkAnim != null)
        {
            StopCoroutine(djTalkAnim);
        }

        introStep = IntroStep.step3;
        // step3 starts PlayDjPose, which loops forever and keeps no handle. It ends only when this
        // behaviour's coroutines stop.
        PlayBoyAnimControl(gameAnimatorData.CA_Intro_BoyPose3, introStep);
        yield return new WaitForSeconds(1.5f);
        ballet.Animation.Play(gameAnimatorData.CA_Intro_BalletPose);
        hiphop.Animation.Play(gameAnimatorData.CA_Intro_HiphopPose);

        balleteFootEffect = TallenorLoad.InstantiateOrCreate("MapRoleFootEffect", ballet.transform, TallenorLoad.TransStayOption.Local);
        balleteFootEffect.transform.localPosition = new Vector3(0.21f, -0.022f, -0.317f);

        hiphopFootEffect = TallenorLoad.InstantiateOrCreate("MapRoleFootEffect", hiphop.transform, TallenorLoad.TransStayOption.Local);
        hiphopFootEffect.transform.localPosition = new Vector3(0.21f, -0.022f, -0.317f);


        tPlayer = TallenorStoryDialogDB.IntroDJData(StoryPerfabType.Right, m_IntroData.introDiologs4);
        // The two short lines use smaller prefabs at fixed screen positions, with no tip delay and
        // an auto-close time of 2.
        tPlayer.tipDelayTime = 0;
        tPlayer.autoCloseTime = 2;
        tPlayer.ItemPerfabPath = "StoryDialogDJRightSmall";
        tPlayer.itemRootPosition = new Vector3(-12.8f, 624);
        yield return StartCoroutine(TallenorStoryDialogManager.Instance.ShowDialog(tPlayer));

        tPlayer = TallenorStoryDialogDB.IntroDJData(StoryPerfabType.Left, m_IntroData.introDiologs5);
        tPlayer.tipDelayTime = 0;
        tPlayer.autoCloseTime = 2;
        tPlayer.ItemPerfabPath = "StoryDialogDJLeftSmall";
        tPlayer.itemRootPosition = new Vector3(87, 629.4f);
        yield return StartCoroutine(TallenorStoryDialogManager.Instance.ShowDialog(tPlayer));
        LeanTween.moveLocalY(m_Title, 325, 0.3f);
        TallenorAudio.PlaySound(TallenorAudioID.Button_Click_01);
        yield return new WaitForSeconds(0.3f);

        ShowTip();
        // Taps are listened for only from here, so a tap during the intro selects nothing.
        tapSignal.AddListener(OnTapGesture);
        if (!hasPlayedIntro)
        {
            TallenorFlurry.LogEvent("FirstTimeFlow_3_Style_Selection_Reached");
        }

    }
    private Coroutine djTalkAnim;
    /// <summary>
    /// step2 starts a single talk coroutine unless the boy is already on BoyPose2. step3 starts the
    /// endless pose loop. Any other step does nothing.
    /// </summary>
    private void PlayBoyAnimControl(CCAnimationData animData, IntroStep step)
    {
        if (step == IntroStep.step2)
        {
            if (boy.Animation.CurrAnimData != gameAnimatorData.CA_Intro_BoyPose2)
            {
                if (djTalkAnim != null)
                {
                    StopCoroutine(djTalkAnim);
                }
                // Any earlier talk coroutine is stopped so that only one controls the boy at a
                // time.
                djTalkAnim = StartCoroutine(PlayDJTalkAnim(animData));
            }
        }
        else if (step == IntroStep.step3)
        {
            StartCoroutine(PlayDjPose(animData));
        }
    }

    private IEnumerator PlayDJTalkAnim(CCAnimationData animData)
    {
        boy.Animation.Play(animData);
        microphoneAnim.Play("intro_pose2");
        yield return new WaitForSeconds(3.7f);
        boy.Animation.Play(gameAnimatorData.CA_Intro_BoyPose1_loop);
        // After 3.7 s of talking, the boy and the microphone settle into pose 1, with the
        // microphone clip set to loop.
        microphoneAnim.GetClip("intro_pose1").wrapMode = WrapMode.Loop;
        microphoneAnim.Play("intro_pose1");

    }

    private IEnumerator PlayDjPose(CCAnimationData animData)
    {

        boy.Animation.Play(animData);
        microphoneAnim.Play("intro_pose3");
        yield return new WaitForSeconds(1.9f);
        // Sets the clip back to playing once, undoing the loop mode from PlayDJTalkAnim, so each
        // random pick below plays it a single time.
        microphoneAnim.GetClip("intro_pose1").wrapMode = WrapMode.Once;

        while (true)
        {
            // The upper bound is exclusive, so the result is 0, 1 or 2. For example, 1 plays pose
            // 1 and waits 2 s. Every branch yields, so the endless loop never stalls a frame.
            int random = UnityEngine.Random.Range(0, 3);
            if (random == 0)
            {
                boy.Animation.Play(gameAnimatorData.CA_Intro_BoyPose2);
                microphoneAnim.Stop();
                microphoneAnim.Play("intro_pose2");
                yield return new WaitForSeconds(3.067f);
            }
            else if (random == 1)
            {
                boy.Animation.Play(gameAnimatorData.CA_Intro_BoyPose1);

                microphoneAnim.Stop();
                microphoneAnim.Play("intro_pose1");
                yield return new WaitForSeconds(2);
            }
            else if (random == 2)
            {
                boy.Animation.Play(gameAnimatorData.CA_Intro_BoyPose3);
                microphoneAnim.Stop();
                microphoneAnim.Play("intro_pose3");
                yield return new WaitForSeconds(1.9f);

            }

        }
    }

    private TallenorRoleEntity ballet;
    private TallenorRoleEntity hiphop;
    private TallenorRoleEntity boy;
    private GameObject microphone;
    private Animation microphoneAnim;
    /// <summary>
    /// All three roles start hidden until ShowIntro reveals them. Capsule colliders are added to
    /// the two dancers here so the tap raycast can hit them.
    /// </summary>
    private void CharacterInit()
    {
        ballet = CreateOrGetMainRole(GameRoleID.Ballet);
        hiphop = CreateOrGetMainRole(GameRoleID.HipHop);

        boy = roleControl.CreateTempRole("boy", "DJ");

        ballet.gameObject.SetActive(false);
        hiphop.gameObject.SetActive(false);
        boy.gameObject.SetActive(false);

        boy.Dress.AddDressItem(new List<string>() { "boy_hair_002_001", "boy_top_001_001", "boy_jackets_005_001", "boy_bottom_004_001", "boy_shoes_003_001" });

        boy.transform.localPosition = new Vector3(0, 0, -0.615f);

        GlobalData.ChangeHair(hiphop);
        ballet.transform.localPosition = new Vector3(2.37f, 0, -0.08f);
        ballet.transform.localEulerAngles = new Vector3(0, -23.6f, 0);
        // cleanCharacter destroys these intro-only colliders again.
        var collider = ballet.gameObject.AddComponent<CapsuleCollider>();
        collider.center = new Vector3(0.23f, 0.6f, 0);
        collider.radius = 0.25f;
        collider.height = 1.2f;

        hiphop.transform.localPosition = new Vector3(-2.37f, 0, 0.06f);
        hiphop.transform.localEulerAngles = new Vector3(0, 23.6f, 0);
        collider = hiphop.gameObject.AddComponent<CapsuleCollider>();
        collider.center = new Vector3(0.23f, 0.6f, 0);
        collider.radius = 0.25f;
        collider.height = 1.2f;

        ballet.Animation.SetAnimatorController("BalletIntroAnim");
        ballet.Animation.SetAnimationData(new GameIntroBalletAnimData());

        hiphop.Animation.SetAnimatorController("HiphopIntroAnim");
        hiphop.Animation.SetAnimationData(new GameIntroHiphopAnimData());

        boy.Animation.SetAnimatorController("BoyIntroAnim");

        // The microphone is parented to the boy; ShowIntro reads its Animation component.
        microphone = TallenorLoad.InstantiateOrCreate("microphone", boy.transform);
    }

    /// <summary>
    /// The role's position and rotation are reset on every call. The face, eye, skin and hair setup
    /// runs only the first time a role ID is added to GlobalData.LoadedRole.
    /// </summary>
    protected TallenorRoleEntity CreateOrGetMainRole(GameRoleID pRoleID)
    {
        string roleName = GlobalData.m_RoleBaseInfoDic[pRoleID];
        TallenorRoleEntity role = roleControl.GetOrCreateMainRole(roleName, roleName);
        role.transform.localPosition = Vector3.zero;
        role.transform.localEulerAngles = Vector3.zero;
        if (!GlobalData.LoadedRole.Contains(pRoleID))
        {
            GlobalData.LoadedRole.Add(pRoleID);
            GameRoleDB roleInfo = GlobalData.roleInfos(pRoleID);
            homeData.SetEyeBall(role, roleInfo.eyeball);
            homeData.SetEyeBrow(role, roleInfo.eyebrow);
            homeData.SetEyeSize(role, roleInfo.eyesize);
            homeData.SetFaceSize(role, roleInfo.facesize);
            homeData.SetMouthSize(role, roleInfo.mouthsize);
            homeData.SetNoseSize(role, roleInfo.nosesie);
            homeData.SetSkinColor(role, roleInfo.skincolor);
            HairColorData.Instance.SetHairMaterial(role, GlobalData.roleInfos(pRoleID).hairColorIndex);
        }
        return role;
    }

    private void OnTapGesture(TapGesture tapGesture)
    {
        // The ray comes from the intro camera at the pointer position. A hit counts only if the
        // collider's own object carries TallenorRoleEntity.
        Ray pRay = m_IntroCamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit pHitInfo;
        if (Physics.Raycast(pRay, out pHitInfo))
        {
            // Stored in a field because cleanCharacter later uses it to decide which dancer stays
            // visible.
            tempRole = pHitInfo.collider.transform.GetComponent<TallenorRoleEntity>();
            if (tempRole != null)
            {
                // Unsubscribing on the first hit keeps a second tap from starting another
                // SelectSuccess.
                tapSignal.RemoveListener(OnTapGesture);
                if (tempRole == ballet)
                {
                    GlobalData.curRole = GameRoleID.Ballet;
                    if (!hasPlayedIntro)
                    {
                        TallenorFlurry.LogEvent("FirstTimeFlow_4a_Ballerina_Selected");
                    }
                }
                else
                {
                    // Any role entity that is not the ballet dancer counts as the hip-hop choice.
                    GlobalData.curRole = GameRoleID.HipHop;
                    if (!hasPlayedIntro)
                    {
                        TallenorFlurry.LogEvent("FirstTimeFlow_4b_HipHop_Selected");
                    }
                }
                StartCoroutine(SelectSuccess(tempRole));
            }
        }
    }
    TallenorRoleEntity tempRole;
    /// <summary>
    /// On a first run this saves the intro key with the value 1. It then plays the selection sounds
    /// and pose, shows a particle for 3 s, destroys it and enters the map scene.
    /// </summary>
    private IEnumerator SelectSuccess(TallenorRoleEntity pRole)
    {
        if (!hasPlayedIntro)
        {
            recordStateModel.SetData(IntroEnterKey, 1);
            TallenorFlurry.LogEvent("FirstTimeFlow_2_First_Intro_Completed");
        }



        StopTip();
        TallenorAudio.StopSound();
        TallenorAudio.PlaySound(TallenorAudioID.Button_Click_01, false);
        TallenorAudio.PlaySound(TallenorAudioID.Intro_Alright, false);
        if (GlobalData.curRole == GameRoleID.Ballet)
        {
            ballet.Animation.Play(gameAnimatorData.CA_Intro_BalletPose);
        }
        else
        {
            hiphop.Animation.Play(gameAnimatorData.CA_Intro_HiphopPose);
        }
        GameObject suitPar = TallenorLoad.InstantiateOrCreate("Particle_suit", pRole.transform, TallenorLoad.TransStayOption.Local);
        suitPar.transform.localPosition = new Vector3(0.27f, 0.514f, 0.0f);
        yield return new WaitForSeconds(3);
        Destroy(suitPar);
        TallenorMainController.EnterScene(TallenorSceneID.Map);

    }

    /// <summary>
    /// Returns early if either dancer was never created. Otherwise it strips the colliders, resets
    /// positions, destroys the foot effects and hides the dancer that was not chosen. It uses the
    /// tapped role if there is one, else GlobalData.curRole; for example, a tap on the ballet
    /// dancer hides the hip-hop dancer.
    /// </summary>
    protected override void cleanCharacter()
    {
        if (ballet == null || hiphop == null)
        {
            return;
        }
        var collider = ballet.GetComponent<CapsuleCollider>();
        Destroy(collider);
        collider = hiphop.GetComponent<CapsuleCollider>();
        Destroy(collider);

        ballet.transform.localPosition = Vector3.zero;
        hiphop.transform.localPosition = Vector3.zero;
        Destroy(balleteFootEffect);
        Destroy(hiphopFootEffect);

        if (tempRole != null)
        {
            if (tempRole == ballet)
            {
                hiphop.gameObject.SetActive(false);
            }
            else
            {
                ballet.gameObject.SetActive(false);
            }
        }
        else
        {
            if (GlobalData.curRole == GameRoleID.Ballet)
            {
                hiphop.gameObject.SetActive(false);
            }
            else
            {
                ballet.gameObject.SetActive(false);
            }
        }

        base.cleanCharacter();
    }

    /// <summary>
    /// Created by ShowIntro under each dancer and destroyed in cleanCharacter.
    /// </summary>
    private GameObject balleteFootEffect;
    private GameObject hiphopFootEffect;



}
