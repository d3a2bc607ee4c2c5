/*
 * Runs the gym training scene: a rhythm note game drives a role-specific workout animation, and
 * the score it earns advances a process bar. After loading, a grade popup opens. Closing the popup
 * with key "SelectDifficulty" starts ShowNoteGame, which waits for the How To Play popup to close,
 * shows a countdown and then starts the note buttons and the role's animation phases. Two injected
 * signals feed the game. TShowSendScoreSignal updates score, combo and perfect in GameGYMData and
 * counts consecutive misses into AnimBreak. GymSendClickSuccessSignal spawns flying stars that
 * raise mCurScore, which gates each animation phase. When the process bar reports finished, a
 * mentor dialog plays and the next scene is entered.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZenmeNia;
using UnityEngine.UI;
using TabTale;

/// <summary>
/// T show send score signal.
/// </summary>
public class TShowSendScoreSignal : strange.extensions.signal.impl.Signal<DanceButtonType,int>{}
/// <summary>
/// Gym send click success signal.
/// </summary>
public class GymSendClickSuccessSignal : strange.extensions.signal.impl.Signal<Transform>{}
/// <summary>
/// T show camera effect signal.
/// </summary>
public class TShowCameraEffectSignal : strange.extensions.signal.impl.Signal{ }

namespace Game
{
    /// <summary>
    /// State is split in two: score, combo and perfect counts live in the injected GameGYMData,
    /// while mCurScore, the star total that decides when each animation phase ends, is held only
    /// here.
    /// </summary>
    public class GameGYMSceneManage : GameGenericSceneBase
    {
        /// <summary>
        /// The Miss button count.
        /// </summary>
        const int MissButtonCount = 3;

        /// <summary>
        /// When set to anything but None, this overrides GlobalData.curRole in initCharacter, so
        /// the scene always uses this role.
        /// </summary>
        [SerializeField]
        private GameRoleID m_RoleID;
        /// <summary>
        /// The rope is hidden in initUI and shown only during jump phases; its clips rope_001,
        /// rope_002 and rope_003 are the rope's start, loop and stop.
        /// </summary>
        [SerializeField]
        private Animation m_RopeAnimation;
        /// <summary>
        /// World-space target that every drop star flies toward.
        /// </summary>
        [SerializeField]
        private Transform m_StarEndPos;
        /// <summary>
        /// Provides StarTempRoot as the parent for spawned stars and receives each star's value
        /// when the star arrives.
        /// </summary>
        [SerializeField]
        private GameProcessBarManager processManager;
        
        /// <summary>
        /// Gets or sets the process finish signal.
        /// </summary>
        /// <value>The process finish signal.</value>
        [Inject]
        public ProcessBarFinishedSignal processFinishSignal { get; set; }
        /// <summary>
        /// Gets or sets the global data.
        /// </summary>
        /// <value>The global data.</value>
        [Inject]
        public GameGlobalData globalData { get; set; }
        /// <summary>
        /// Gets or sets the t show send score signal.
        /// </summary>
        /// <value>The t show send score signal.</value>
        [Inject]
        public TShowSendScoreSignal mTShowSendScoreSignal { get; set; }
        /// <summary>
        /// Gets or sets the m_ click success signal.
        /// </summary>
        /// <value>The m_ click success signal.</value>
        [Inject]
        public GymSendClickSuccessSignal m_ClickSuccessSignal { get; set; }
        /// <summary>
        /// Gets or sets the game GY mdata.
        /// </summary>
        /// <value>The game GY mdata.</value>
        [Inject]
        public GameGYMData gameGYMData { get; set; }

        /// <summary>
        /// The m_ animation data.
        /// </summary>
        private GameGYMAnimatorData mAnimationData;
        /// <summary>
        /// The m_ role animation.
        /// </summary>
        private CCCharacterAnimation mRoleAnimation;
        /// <summary>
        /// The m_ current miss number.
        /// </summary>
        private int m_CurMissNum;

        /// <summary>
        /// The m_ combo text.
        /// </summary>
        [SerializeField]
        private Text m_ComboTxt;
        /// <summary>
        /// The m_ score text.
        /// </summary>
        [SerializeField]
        private Text m_ScoreTxt;
        /// <summary>
        /// The m_ perfect text.
        /// </summary>
        [SerializeField]
        private Text m_PerfectTxt;

        /// <summary>
        /// The m_ time count.
        /// </summary>
        [SerializeField]
        private GameObject m_TimeCount;

        /// <summary>
        /// The m_ current score.
        /// </summary>
        private int mCurScore;
        /// <summary>
        /// The difeculty level.
        /// </summary>
        private int tHardLevel = 1;
        /// <summary>
        /// The name of the girl helmet dress item.
        /// </summary>
        private string mGirlHelmet = string.Empty;
        /// <summary>
        /// The name of the sprite.
        /// </summary>
        private string spriteName = string.Empty;

        /// <summary>
        /// Its ShowWalkButton coroutine produces the note buttons for the whole game, until
        /// StopGame stops it.
        /// </summary>
        [SerializeField]
        private GameNoteMiniGameControl m_NoteMiniGameControl;

        /// <summary>
        /// Handle to the running note-button coroutine, kept so StopGame can stop it; it is null
        /// before the game starts and after the game stops.
        /// </summary>
        private Coroutine m_WalkButtonCoroutine;

        /// <summary>
        /// Whether the how to play popup is showing.
        /// </summary>
        private bool HowToPlayShowing;

        /// <summary>
        /// init UI
        /// </summary>
        protected override void initUI ()
        {
            base.initUI ();
            Input.multiTouchEnabled = true;
            // Shows whatever values GameGYMData already holds, so counts from an earlier run of
            // the same data object appear here too.
            m_ScoreTxt.text = gameGYMData.CurScore.ToString();
			m_ComboTxt.text = gameGYMData.CurCombo.ToString();
			m_PerfectTxt.text = gameGYMData.CurPerfect.ToString();
            // Stays hidden until HipHopJump or BalletJump turns it on.
            m_RopeAnimation.gameObject.SetActive(false);
        }

        /// <summary>
        /// cleans the UI.
        /// </summary>
        protected override void cleanUI ()
        {
            // Undoes the multi-touch switch made in initUI before the base cleanup runs.
            Input.multiTouchEnabled = false;
            base.cleanUI ();
        }

        /// <summary>
        /// Adds the listeners.
        /// </summary>
        protected override void AddListeners()
        {
            base.AddListeners();
            // The close key tells OnPopupClose whether to start the game or end the How To Play
            // wait.
            popupCloseSignal.AddListener(OnPopupClose);
            mTShowSendScoreSignal.AddListener(OnClickGameButton);
            m_ClickSuccessSignal.AddListener(CreateDropStar);
            processFinishSignal.AddListener(OnSceneProcressFinished);
        }
        /// <summary>
        /// Removes the listeners.
        /// </summary>
        protected override void RemoveListeners()
        {
            // Each listener added in AddListeners is removed here; a listener left bound would
            // keep calling into this scene after it is cleaned up.
            popupCloseSignal.RemoveListener(OnPopupClose);
            mTShowSendScoreSignal.RemoveListener(OnClickGameButton);
            m_ClickSuccessSignal.RemoveListener(CreateDropStar);
            processFinishSignal.RemoveListener(OnSceneProcressFinished);
            base.RemoveListeners();
        }

        /// <summary>
        /// Maps difficulty button names to tHardLevel: Easy is 1, Medium is 2, Hard is 3. Any other
        /// name goes to the base handler. tHardLevel also sets how many points each star gives in
        /// CreateDropStar.
        /// </summary>
        protected override void OnButtonClickWithButtonName (TallenorUINormalButton button, string pButtonName)
        {
            switch (pButtonName)
            {
                case "Easy":
                    tHardLevel = 1;
                    break;
                case "Medium":
                    tHardLevel = 2;
                    break;
                case "Hard":
                    tHardLevel = 3;
                    break;
                default:
                    base.OnButtonClickWithButtonName(button, pButtonName);
                    break;
            }
            // Runs for every button, not only difficulty buttons, so the current tHardLevel (1 if
            // never changed) is written to globalData again each time.
            globalData.GymHardLevel = tHardLevel;
        }

        /// <summary>
        /// inits the character.
        /// </summary>
        protected override void initCharacter ()
        {
            if (m_RoleID != GameRoleID.None)
            {
                // Must come before base.initCharacter so the base sets up the overriding role.
                GlobalData.curRole = m_RoleID;
            }
            base.initCharacter ();
            roleControl.CurRole.gameObject.SetActive(true);
            mRoleAnimation = m_CurRole.Animation;

            // The HipHop role hides its hair and hair decoration and wears helmet_hair plus one
            // random helmet. Random.Range(1, 5) on ints gives 1 to 4, so the name is
            // girl_helmet_001 to girl_helmet_004.
            if (GlobalData.curRole == GameRoleID.HipHop)
            {
                mRoleAnimation.SetAnimatorController("gym_hiphop_animator");
                mAnimationData = new GameGYMHipHopAnimatorData();
                mRoleAnimation.SetAnimationData(mAnimationData);

                // Turned off before the dress changes and turned back on last in cleanCharacter,
                // after the hair categories are restored.
                m_CurRole.Dress.IsRecordActive = false;
                m_CurRole.Dress.SetDressItemsActiveByCategory("hairdeco", false);
                m_CurRole.Dress.SetDressItemsActiveByCategory("hair", false);
                m_CurRole.Dress.AddDressItem("helmet_hair", null);
                mGirlHelmet = string.Format("girl_helmet_{0:D3}", Random.Range(1, 5));
                Debug.LogError(mGirlHelmet);
                // mGirlHelmet keeps this name so cleanCharacter can remove the same helmet.
                m_CurRole.Dress.AddDressItem(mGirlHelmet, null);
            }
            else
            {
                mRoleAnimation.SetAnimatorController("gym_ballet_animator");
                mAnimationData = new GameGYMBalletAnimatorData();
                mRoleAnimation.SetAnimationData(mAnimationData);
            }
            // IdleAnim from the role's animation data is the starting clip. The phase coroutines
            // later switch clips by GYMState and AnimBreak on the same data object.
            mRoleAnimation.SetAutoSwithEnable(true);
            mRoleAnimation.Play(mAnimationData.IdleAnim);

            // Paired with the false dispatch at the start of cleanCharacter.
            TallenorSignals.DressClothStateSignal.Dispatch(true);
        }

        protected override void PlayEnd ()
        {
            // Clears the difficulty stored globally before the base end-of-play logic runs.
            gameGlobalData.GymHardLevel = 0;
            base.PlayEnd ();
        }

        /// <summary>
        /// cleans the character.
        /// </summary>
        protected override void cleanCharacter ()
        {
            TallenorSignals.DressClothStateSignal.Dispatch(false);

            // Reverses the HipHop dress changes from initCharacter in the opposite order.
            if (GlobalData.curRole == GameRoleID.HipHop)
            {
                m_CurRole.Dress.RemoveDressItem("helmet_hair", null);
                m_CurRole.Dress.RemoveDressItem(mGirlHelmet, null);
                m_CurRole.Dress.SetDressItemsActiveByCategory("hairdeco", true);
                m_CurRole.Dress.SetDressItemsActiveByCategory("hair", true);
                m_CurRole.Dress.IsRecordActive = true;
            }

            base.cleanCharacter ();
        }

        /// <summary>
        /// Raises the loading finished event.
        /// </summary>
        protected override void OnLoadingFinished()
        {
            base.OnLoadingFinished ();
            // The player picks a grade here. The game itself starts only when a popup closes with
            // key "SelectDifficulty".
            TallenorMainController.ShowPopup("GYMSelectGradePrefab", TabTale.IModalMaskType.NonMasked, TallenorAudioID.None);
        }
		protected override void Start ()
		{	
            base.Start();
			// Picks the star sprite by role. Roles other than Ballet and HipHop leave spriteName
			// empty.
			SetIconSprite ();
		}

        protected override void OnPopupClose(string key)
        {
            if (key == "SelectDifficulty")
            {
                // Starts the whole game flow: How To Play, countdown, note buttons, then animation
                // phases.
                InitGYMGame();
            }
            else if (key == "HowToPlay")
            {
                // Ends the per-frame wait loop in ShowNoteGame.
                HowToPlayShowing = false;
            }
        }

        /// <summary>
        /// Sets the icon sprite.
        /// </summary>
        private void SetIconSprite ()
        {
			if (globalData.curRole == GameRoleID.Ballet) {
				spriteName = "star_ballet";
			} else if (globalData.curRole == GameRoleID.HipHop) {
				spriteName = "star_hiphop";
			}
		}

        /// <summary>
        /// Create Drop Star.
        /// </summary>
        void CreateDropStar (Transform transform)
        {
            // Spawns a star at the clicked button's position under the process bar's star root,
            // scaled to 1.2.
            var newStar = TallenorLoad.InstantiateOrCreate("processbar_movestar",processManager.StarTempRoot.transform,TallenorLoad.TransStayOption.Non);
            newStar.SetActive(true);
            newStar.transform.localScale = Vector3.one * 1.2f;
            newStar.transform.position = transform.position;
            
            var moveStar = newStar.GetComponentInChildren<GameMoveStar>();
            moveStar.SetSprite(spriteName);
            // Star points by difficulty. Easy always gives 3. Medium gives Random.Range(2, 4),
            // which is 2 or 3. Hard gives Random.Range(1, 3), which is 1 or 2. For example, ending
            // the HipHop jump phase at 33 takes exactly 11 stars on Easy and 17 to 33 stars on
            // Hard.
            int tScore = 3;
            if (tHardLevel == 2)
            {
                tScore = Random.Range(2, 4);
            }
            else if (tHardLevel == 3)
            {
                tScore = Random.Range(1, 3);
            }
            // mCurScore rises at once, when the star spawns. The process bar only gains the value
            // when the star reaches m_StarEndPos, so animation phases can end before the bar
            // catches up.
            mCurScore += tScore;
            moveStar.initGym(newStar.transform.position,m_StarEndPos,tScore);

            // Runs when the star finishes its flight and passes the value the star reports to the
            // process bar.
            moveStar.EndMoveEvent = (value=>{
                
                processManager.AddStatusValue(value);
                
            });
        }

        /// <summary>
        /// Raises the click game button event.
        /// </summary>
        private void OnClickGameButton(DanceButtonType buttonType,int score)
        {
            // A score of 0 counts as a miss. Misses are counted in a row: any hit resets the
            // counter. The third miss in a row sets AnimBreak and resets the counter, so misses
            // one to three trigger one break and a fourth miss starts counting again from 1.
            if (score == 0)
            {
                m_CurMissNum ++ ;
                if (m_CurMissNum == MissButtonCount)
                {
                    m_CurMissNum = 0;
                    // AnimBreak is read by the rope and phase coroutines. Each of them plays a
                    // fail animation and then sets it back to false.
                    mAnimationData.AnimBreak = true;
                }
                // Any miss resets the combo to 0.
                gameGYMData.CurCombo = 0;
                m_ComboTxt.text = gameGYMData.CurCombo.ToString();
            }
            else 
            {
                m_CurMissNum = 0;
                // Any nonzero score adds to the total and extends the combo.
                gameGYMData.CurScore += score;
                m_ScoreTxt.text = gameGYMData.CurScore.ToString();
                gameGYMData.CurCombo++;
                m_ComboTxt.text = gameGYMData.CurCombo.ToString();
                // A hit counts as perfect only when its score equals
                // GameGlobalData.CoinPerPerfect.
                if (score == GameGlobalData.CoinPerPerfect)
                {
                    gameGYMData.CurPerfect++;
                    m_PerfectTxt.text = gameGYMData.CurPerfect.ToString();
                }
            }
        }

        #region Note MiniGame
        void InitGYMGame ()
        {
            StartCoroutine(ShowNoteGame());
        }

        IEnumerator ShowNoteGame ()
        {
            // Set before the popup is shown so the wait loop below cannot end early; only
            // OnPopupClose with key "HowToPlay" clears it.
            HowToPlayShowing = true;
			TallenorMainController.ShowPopup("Panel_HowToPlay",TabTale.IModalMaskType.NonMasked, TallenorAudioID.None);
            while (HowToPlayShowing)
            {
                yield return new WaitForEndOfFrame();
            }

            m_TimeCount.SetActive(true);
            // A fixed 3.5-second wait after the countdown object is shown, before any note
            // appears.
            yield return new WaitForSeconds(3.5f);

            m_WalkButtonCoroutine = StartCoroutine(m_NoteMiniGameControl.ShowWalkButton());
            // Only HipHop and Ballet have a phase sequence. For other roles the note buttons run,
            // but StopGame is never reached.
            if (GlobalData.curRole == GameRoleID.HipHop)
            {
                StartCoroutine(PlayHiphopAnimation());
            }
            else if (GlobalData.curRole == GameRoleID.Ballet)
            {
                StartCoroutine(PlayBalletAnimation());
            }
        }

        void StopGame ()
        {
            // Marks the run as used, stops the note buttons and records one more gym completion.
            globalData.FitnessRVUsed = true;
            if (m_WalkButtonCoroutine != null) 
            {
                StopCoroutine(m_WalkButtonCoroutine);
                m_WalkButtonCoroutine = null;
            }

            GameCenterData.Instance.AddGymCompleteTimes();
        }

        /// <summary>
        /// Phases run one after another. Their thresholds apply to the same cumulative mCurScore:
        /// jump until 33, rotate until 66, balance until 100.
        /// </summary>
        IEnumerator PlayHiphopAnimation()
        {
            yield return StartCoroutine(HipHopJump());

            yield return StartCoroutine(HipHopRotate());

            yield return StartCoroutine(HipHopBalance());

            StopGame();

            // The win animation plays after the note buttons have already stopped.
            yield return mRoleAnimation.StartPlay(gameAnimatorData.gym_hiphop_win);
        }

        /// <summary>
        /// Hip hop rope jump.
        /// </summary>
        IEnumerator HipHopJump ()
        {
            mRoleAnimation.Play(gameAnimatorData.gym_hiphop_zhuanshen);
            mAnimationData.GYMState = GYMState.Jump;
            m_RopeAnimation.gameObject.SetActive(true);
            yield return StartCoroutine(StartPlayRope());

            // The score is checked once per rope swing, so the phase ends after the first full
            // swing that finishes with mCurScore at 33 or above.
            while (mCurScore < 33)
            {
                // JumpAnim may return null; the role then keeps its current clip for this swing.
                CCAnimationData tAnimData = mAnimationData.JumpAnim();
                if (tAnimData != null)
                {
                    mRoleAnimation.Play(tAnimData);
                }
                yield return StartCoroutine(PlayRope());
            }
            m_RopeAnimation.gameObject.SetActive(false);
            mRoleAnimation.Play(gameAnimatorData.gym_hiphop_zhuanshen);
            mAnimationData.GYMState = GYMState.None;
        }

        /// <summary>
        /// Hip hop rotate.
        /// </summary>
        IEnumerator HipHopRotate ()
        {
            // Each spin cycle checks AnimBreak twice, after rotate_002 and after rotate_004. A
            // break plays rotate_006 and then rotate_001 and clears the flag. Without a break, the
            // cycle goes on to rotate_003 through rotate_005 with the spin sound.
            mAnimationData.GYMState = GYMState.Rotate;

            yield return mRoleAnimation.StartPlay(gameAnimatorData.gym_hiphop_rotate_001);

            while (mCurScore < 66)
            {
                yield return mRoleAnimation.StartPlay(gameAnimatorData.gym_hiphop_rotate_002);
                if (mAnimationData.AnimBreak)
                {
                    yield return mRoleAnimation.StartPlay(gameAnimatorData.gym_hiphop_rotate_006);
                    yield return mRoleAnimation.StartPlay(gameAnimatorData.gym_hiphop_rotate_001);
                    mAnimationData.AnimBreak = false;
                }
                else
                {
                    ZenmeNia.TallenorAudio.PlaySound("sound_effect/gym_rotate", false);
                    yield return mRoleAnimation.StartPlay(gameAnimatorData.gym_hiphop_rotate_003);
                    yield return mRoleAnimation.StartPlay(gameAnimatorData.gym_hiphop_rotate_004);
                    if (mAnimationData.AnimBreak)
                    {
                        yield return mRoleAnimation.StartPlay(gameAnimatorData.gym_hiphop_rotate_006);
                        yield return mRoleAnimation.StartPlay(gameAnimatorData.gym_hiphop_rotate_001);
                        mAnimationData.AnimBreak = false;
                    }
                    else
                    {
                        yield return mRoleAnimation.StartPlay(gameAnimatorData.gym_hiphop_rotate_005);
                    }
                }
            }
            // Uses Play, not StartPlay, so the exit clip is started without waiting for it to
            // finish.
            mRoleAnimation.Play(gameAnimatorData.gym_hiphop_rotate_006);
            mAnimationData.GYMState = GYMState.None;
        }

        /// <summary>
        /// Hip hop balance.
        /// </summary>
        IEnumerator HipHopBalance ()
        {
            mAnimationData.GYMState = GYMState.Balance;

            yield return mRoleAnimation.StartPlay(gameAnimatorData.gym_hiphop_balance_001);

            while (mCurScore < 100)
            {
                // m_CurMissNum is 0 right after any hit, so balance_002 plays while the player is
                // hitting and balance_003 plays after one or two misses in a row.
                if (m_CurMissNum == 0)
                {
                    yield return mRoleAnimation.StartPlay(gameAnimatorData.gym_hiphop_balance_002);
                }
                else
                {
                    yield return mRoleAnimation.StartPlay(gameAnimatorData.gym_hiphop_balance_003);
                }
                // A third miss in a row sets AnimBreak: the role plays balance_004, goes back to
                // balance_001 and clears the flag.
                if (mAnimationData.AnimBreak)
                {
                    yield return mRoleAnimation.StartPlay(gameAnimatorData.gym_hiphop_balance_004);
                    yield return mRoleAnimation.StartPlay(gameAnimatorData.gym_hiphop_balance_001);
                    mAnimationData.AnimBreak = false;
                }
            }
            mAnimationData.GYMState = GYMState.None;
        }

        /// <summary>
        /// Ballet has two phases: jump until mCurScore reaches 50, then rotate until it reaches
        /// 100, then StopGame.
        /// </summary>
        IEnumerator PlayBalletAnimation()
        {
            yield return StartCoroutine(BalletJump());

            yield return StartCoroutine(BalletRotate());

            StopGame();
        }

        IEnumerator BalletJump ()
        {
            mAnimationData.GYMState = GYMState.Jump;
            m_RopeAnimation.gameObject.SetActive(true);
            yield return StartCoroutine(StartPlayRope());
            // Ballet uses 50 as its jump threshold, compared with 33 for HipHop.
            while (mCurScore < 50)
            {
                CCAnimationData tAnimData = mAnimationData.JumpAnim();
                if (tAnimData != null)
                {
                    mRoleAnimation.Play(tAnimData);
                }
                yield return StartCoroutine(PlayRope());
            }
            m_RopeAnimation.gameObject.SetActive(false);
            mAnimationData.GYMState = GYMState.None;
        }

        /// <summary>
        /// Balles the rotate.
        /// </summary>
        IEnumerator BalletRotate ()
        {
            mAnimationData.GYMState = GYMState.Rotate;
            
            yield return mRoleAnimation.StartPlay(gameAnimatorData.gym_ballet_rotate001);

            while (mCurScore < 100)
            {
                // Each spin checks AnimBreak once. A break plays rotate_error and then rotate001.
                // Otherwise the spin sound plays with rotate002.
                if (mAnimationData.AnimBreak)
                {
                    yield return mRoleAnimation.StartPlay(gameAnimatorData.gym_ballet_rotate_error);
                    yield return mRoleAnimation.StartPlay(gameAnimatorData.gym_ballet_rotate001);
                    mAnimationData.AnimBreak = false;
                }
                else 
                {
                    ZenmeNia.TallenorAudio.PlaySound("sound_effect/gym_rotate", false);
                    yield return mRoleAnimation.StartPlay(gameAnimatorData.gym_ballet_rotate002);
                }
            }
            // Awaited, so GYMState stays Rotate until the closing clip ends.
            yield return mRoleAnimation.StartPlay(gameAnimatorData.gym_ballet_rotate003);
            mAnimationData.GYMState = GYMState.None;
        }

        /// <summary>
        /// Balles the balance.
        /// </summary>
        IEnumerator BalletBalance ()
        {
            mAnimationData.GYMState = GYMState.Balance;

            yield return mRoleAnimation.StartPlay(gameAnimatorData.gym_ballet_balance_001);
            
            while (mCurScore < 100)
            {
                // A break plays balance_003 and then returns to balance_001. Otherwise balance_002
                // loops.
                if (mAnimationData.AnimBreak)
                {
                    yield return mRoleAnimation.StartPlay(gameAnimatorData.gym_ballet_balance_003);
                    yield return mRoleAnimation.StartPlay(gameAnimatorData.gym_ballet_balance_001);
                    mAnimationData.AnimBreak = false;
                }
                else
                {
                    yield return mRoleAnimation.StartPlay(gameAnimatorData.gym_ballet_balance_002);
                }
            }

            yield return mRoleAnimation.StartPlay(gameAnimatorData.gym_ballet_balance_003);
            mAnimationData.GYMState = GYMState.None;
        }

        /// <summary>
        /// Starts the play rope.
        /// </summary>
        IEnumerator StartPlayRope()
        {
            string tAnimName = "rope_001";
            m_RopeAnimation.Play(tAnimName);
            // Waits exactly one clip length, so a caller that yields on this resumes when the rope
            // is in its looping start position.
            yield return new WaitForSeconds(m_RopeAnimation[tAnimName].clip.length);
        }

        /// <summary>
        /// Plaies the rope.
        /// </summary>
        /// <returns>The rope.</returns>
        IEnumerator PlayRope()
        {
            string tAnimName = "rope_002";
            m_RopeAnimation.Play(tAnimName);
            // Each swing lasts the clip length plus 0.05 s. AnimBreak is checked at 40% of that
            // time. For example, a 1.0 s clip gives tTime 1.05, a check at 0.42 s and, without a
            // break, a further 0.63 s wait.
            float tTime = m_RopeAnimation[tAnimName].clip.length + 0.05f;
            yield return new WaitForSeconds(tTime * 0.4f);
            // On a break, the role plays its fall animation, the rope stops (rope_003) and
            // restarts (rope_001), and only then is the flag cleared.
            if (mAnimationData.AnimBreak)
            {
                mRoleAnimation.Play(mAnimationData.JumpFallAnim());
                yield return StartCoroutine(EndPlayRope());
                yield return StartCoroutine(StartPlayRope());
                mAnimationData.AnimBreak = false;
            }
            else
            {
                ZenmeNia.TallenorAudio.PlaySound("sound_effect/gym_rope", false);
                yield return new WaitForSeconds(tTime * 0.6f);
            }
        }

        IEnumerator EndPlayRope()
        {
            string tAnimName = "rope_003";
            m_RopeAnimation.Play(tAnimName);
            // Waits one clip length so the restart does not cut off the stop clip.
            yield return new WaitForSeconds(m_RopeAnimation[tAnimName].clip.length);
        }
        #endregion

        /// <summary>
        /// Raises the scene procress finished event.
        /// </summary>
        void OnSceneProcressFinished ()
        {
            // Fired by the process bar once it fills; the dialog runs as a coroutine so it can
            // wait for the player.
            StartCoroutine(ShowDialog());
        }

        /// <summary>
        /// Show end dialog.
        /// </summary>
        IEnumerator ShowDialog ()
        {
            string head = string.Empty;
            string[] texts = new string[]{};
            texts = GetGYMFinishDialog();

            // The mentor portrait follows the role. Roles other than Ballet and HipHop keep an
            // empty head.
            if (gameGlobalData.curRole == GameRoleID.Ballet)
            {
                head = "Mentor_ballet";
            }
            else if (gameGlobalData.curRole == GameRoleID.HipHop)
            {
                head = "Mentor_hiphop";
            }
            TallenorStoryDialogDataModel tMentorWelcome = TallenorStoryDialogDB.GeneralRight(head, texts);
            // The dialog has no buttons and does not close by itself, so the coroutine below
            // resumes only when the dialog manager ends it.
            tMentorWelcome.buttonEnable = false;
            tMentorWelcome.tipEnable = true;
            tMentorWelcome.hasMask = true;
            tMentorWelcome.backEvent = true;
            tMentorWelcome.autoClose = false;
            yield return StartCoroutine(TallenorStoryDialogManager.Instance.ShowDialog(tMentorWelcome, null));

            // The next scene is entered only after the dialog finishes, and only if one is set.
            if (m_NextSceneID != TallenorSceneID.None)
            {
                TallenorMainController.EnterScene(m_NextSceneID);
            }
        }

        /// <summary>
        /// Gets the GY mfinish dialog.
        /// </summary>
        /// <returns>The GY mfinish dialog.</returns>
        private string[] GetGYMFinishDialog()
        {
            int tSum = 0;

            // A role that already has the maximum number of stars always gets the dance text. Any
            // other role gets one of three texts picked at random.
            tSum = globalData.roleInfos(globalData.curRole).curStarNum;
            if (tSum == globalData.getMaxStar)
            {
                return new string[]{"txt_traning_to_dance"};
            }

            // Random.Range(0, 3) on ints returns 0, 1 or 2, one for each case below.
            int tRandom = UnityEngine.Random.Range(0,3);
            switch (tRandom)
            {
            case 0 :
                return new string[]{"txt_traning_to_clinic"};
            case 1 :
                return new string[]{"txt_traning_to_spa"};
            case 2 :
                return new string[]{"txt_traning_to_hairsalon"};
            }
            return new string[]{" "};
        }
    }
}
