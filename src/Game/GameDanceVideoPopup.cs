/*
 * Plays back a recorded dance clip in a popup and lets the player vote one, two or three. A
 * 15-second tween drives a time label and two fill bars. Init hooks the scene's GameRecordManage
 * events: RecordVideoPlay restarts the bar and RecordVideoFinish shows the replay button, and
 * Clean unhooks both. A vote closes the popup at once if the bar has already completed; otherwise
 * the popup closes when RecordVideoFinish next fires. AddVote lights as many vote objects as the
 * chosen number.
 */
using UnityEngine;
using System;
using ZenmeNia;
using UnityEngine.UI;

namespace Game
{
    public class GameDanceVideoPopup : TallenorGenericPopupBase
    {

        [SerializeField]
        GameObject[] m_Vote;
        [SerializeField]
        GameObject m_PlayBtn;
        [SerializeField]
        GameObject m_ReplayBtn;
        [SerializeField]
        Text m_VideoName;
        [SerializeField]
        Text m_VideoTime;
        [SerializeField]
        Image m_VideoBar;
        [SerializeField]
        Image m_VideoBar_01;
        [SerializeField]
        GameObject m_Tip;
        [SerializeField]
        RawImage m_RowImage;

        /// <summary>
        /// Set by any of the three vote buttons and never cleared; read both on a click (together
        /// with m_PlayFinish) and when the recording finishes.
        /// </summary>
        bool m_CanClosePop;
        /// <summary>
        /// True only after the 15-second tween completes; reset each time ShowVideoBar starts a new
        /// run.
        /// </summary>
        bool m_PlayFinish;
        GameRecordManage recordVideoManage;
        /// <summary>
        /// Zero until a vote is cast, so AddVote hides every vote object until then.
        /// </summary>
        int m_VoteNum;

        [Inject]
        public GameGlobalData GlobalData { get; set; }

        protected override void Init()
        {
            base.Init();
            // Requires a GameRecordManage in the scene, because the event subscriptions below
            // dereference it.
            recordVideoManage = FindObjectOfType<GameRecordManage>();
            m_PlayBtn.SetActive(false);
            m_ReplayBtn.SetActive(false);
            // The int overload of Random.Range excludes its max, so any index from 0 to Length - 1
            // can be picked for the name after the localized prefix.
            m_VideoName.text = GameLocalization.Get("txt_vote_clip_by") + GameRoleDB.GamePlayersName[UnityEngine.Random.Range(0, GameRoleDB.GamePlayersName.Length)];
            recordVideoManage.RecordVideoFinish += OnRecordVideoFinish;
            recordVideoManage.RecordVideoPlay += ShowVideoBar;
            // Starts the first bar run now; later runs come from RecordVideoPlay.
            ShowVideoBar();
        }

        private void ShowVideoBar()
        {
            m_PlayFinish = false;

            // The tween goes from 0 to 15 over 15 seconds, so the value equals the elapsed
            // seconds. At 7.4 s the label reads "00:07", m_VideoBar is at 7.4/15 ≈ 0.49 and
            // m_VideoBar_01 leads it by 0.1 at ≈ 0.59. Image clamps fillAmount to 1 near the end.
            LeanTween.value(gameObject, 0f, 15f, 15f).setOnUpdate((float percent) =>
            {
                m_VideoTime.text = string.Format("00:{0:D2}", (int)percent);
                m_VideoBar_01.fillAmount = percent / 15f + 0.1f;
                m_VideoBar.fillAmount = percent / 15f;
            }).setOnComplete(() =>
            {
                // Completion marks playback as done and shows m_Tip; any vote button hides m_Tip
                // again.
                m_PlayFinish = true;
                m_Tip.SetActive(true);
            });
        }

        protected override void Clean()
        {
            // Unsubscribing stops the scene's GameRecordManage from calling into this popup after
            // it is cleaned up.
            recordVideoManage.RecordVideoFinish -= OnRecordVideoFinish;
            recordVideoManage.RecordVideoPlay -= ShowVideoBar;
            if (m_RowImage != null)
            {
                m_RowImage.texture = null;
            }
            base.Clean();
        }

        private void OnRecordVideoFinish()
        {
            // Analytics run only during the first-time flow: Ballet logs the ballerina event, and
            // every other role logs the hip-hop event.
            if (!GlobalData.FirstTimeFlowFinished)
            {
                if (GlobalData.curRole == GameRoleID.Ballet)
                {
                    TallenorFlurry.LogEvent("FirstTimeFlow_14a_VotingVideo_Completed_Ballerina");
                }
                else
                {
                    TallenorFlurry.LogEvent("FirstTimeFlow_14b_VotingVideo_Completed_HipHop");
                }
            }
            m_ReplayBtn.SetActive(true);
            // A vote cast while the clip was playing closes the popup here, once playback ends.
            if (m_CanClosePop)
            {
                m_Tip.SetActive(false);
                CloseBtnClick();
            }
        }

        protected override void OnShowFinished()
        {
            base.OnShowFinished();
        }

        protected override void OnButtonClickWithButtonName(string buttonName)
        {
            base.OnButtonClickWithButtonName(buttonName);
            // The three vote cases differ only in the count they store; "VideoPlay" does nothing;
            // "VideoRePlay" hides its button and asks the manager to play the dance again.
            switch (buttonName)
            {
                case "DanceVote01":
                    m_VoteNum = 1;
                    m_Tip.SetActive(false);
                    m_CanClosePop = true;
                    break;
                case "DanceVote02":;
                    m_VoteNum = 2;
                    m_Tip.SetActive(false);
                    m_CanClosePop = true;
                    break;
                case "DanceVote03":;
                    m_VoteNum = 3;
                    m_Tip.SetActive(false);
                    m_CanClosePop = true;
                    break;
                case "VideoPlay":
                    break;
                case "VideoRePlay":
                    m_ReplayBtn.SetActive(false);
                    recordVideoManage.PlayDance();
                    break;
            }
            // Covers a vote made after the bar has completed, which closes the popup straight
            // away.
            if (m_CanClosePop && m_PlayFinish)
            {
                m_Tip.SetActive(false);
                CloseBtnClick();
            }
            // Runs after every button, vote or not, so the vote display always matches m_VoteNum.
            AddVote();
        }

        private void AddVote()
        {
            // With m_VoteNum 2 and three objects, indices 0 and 1 are shown and index 2 is hidden.
            for (int i = 0; i < m_Vote.Length; i++)
            {
                if (i < m_VoteNum)
                {
                    m_Vote[i].SetActive(true);
                }
                else
                {
                    m_Vote[i].SetActive(false);
                }
            }
        }
    }
}
