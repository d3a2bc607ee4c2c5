/*
 * Shows the global fan tally between the ballet and hip-hop roles. Start first shows or hides the
 * view by role, then UpdateUI reads both roles' fan counts from the injected GameGlobalData,
 * writes the numbers, crowns the leader, fills two bars by share and slides the VS marker to where
 * the bars meet. GameDanceResultFansControl calls UpdateUI again after a score change.
 */
using UnityEngine;
using UnityEngine.UI;
using Game;

namespace Game
{
    public class GameDanceGlobalResultsControl : TabTale.GameView
    {
        [Inject]
        public GameGlobalData globalData { get; set; }

        [SerializeField]
        private Text m_BalletScore;
        [SerializeField]
        private Text m_HipHopScore;
        [SerializeField]
        private GameObject m_BalletCrown;
        [SerializeField]
        private GameObject m_HiphopCrown;
        [SerializeField]
        private Image m_BalletImage;
        [SerializeField]
        private Image m_HiphopImage;
        [SerializeField]
        private Image m_VSImage;

        public Transform m_PlayerScore;
        public Transform m_BattlerScore;

        /// <summary>
        /// The role this view belongs to; it decides visibility in RoleChange and which share
        /// positions the VS marker.
        /// </summary>
        [SerializeField]
        private GameRoleID m_RoleID = GameRoleID.Ballet;

        public ParticleSystem m_PlayerParticle;
        public ParticleSystem m_BattleParticle;

        protected override void AddListeners()
        {
            base.AddListeners();
        }

        protected override void RemoveListeners()
        {
            base.RemoveListeners();
        }

        private void RoleChange()
        {
            if(m_RoleID != globalData.curRole)
            {
                // A hidden view is collapsed to zero scale while its GameObject stays active.
                transform.localScale = Vector3.zero;
            }
            else
            {
                transform.localScale = Vector3.one;
            }
        }

        protected override void Start()
        {
            base.Start();

            RoleChange();
            UpdateUI();
        }

        public void UpdateUI()
        {
            GameRoleDB bID = globalData.roleInfos(GameRoleID.Ballet);
            GameRoleDB hID = globalData.roleInfos(GameRoleID.HipHop);

            float balletNum = bID.fans;
            float hipHopNum = hID.fans;


            m_BalletScore.text = balletNum.ToString();
            m_HipHopScore.text = hipHopNum.ToString();

            // On a tie balletWin is false, so the hip-hop crown is the one shown.
            bool balletWin = balletNum > hipHopNum;

            m_BalletCrown.SetActive(balletWin);
            m_HiphopCrown.SetActive(!balletWin);

            float balletP = 0;
            float hipHopP = 0;
            // Equal counts, both zero included, get an even split, which also keeps 0/0 out of the
            // division below.
            if (balletNum == hipHopNum)
            {
                balletP = 0.5f;
                hipHopP = 0.5f;
            }
            else
            {
                balletP = balletNum / (balletNum + hipHopNum);
                hipHopP = hipHopNum / (balletNum + hipHopNum);
            }
           

            m_BalletImage.fillAmount = balletP;
            m_HiphopImage.fillAmount = hipHopP;

            // For shares from 0 to 1 the marker x runs from -175 to 215; e.g. 30 ballet fans
            // against 10 gives 0.75 and x = 117.5.
            float left = -175 + 390 * balletP;
            if (this.m_RoleID == GameRoleID.HipHop)
            {
                left = -175 + 390 * hipHopP;
            }
            m_VSImage.transform.SetLocal_X(left);
        }

    }
}
