/*
 * Shows the ballet-versus-hip-hop fan tally on the map: two score labels, a crown for the leader,
 * two fill bars that split one whole, and a VS marker placed along the bar. The view is hidden by
 * scaling it to zero whenever globalData.curRole differs from its own m_RoleID. RoleChange runs on
 * Start and on each role-change signal, while UpdateUI runs only on Start.
 */
using ZenmeNia;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class GameMapGlobalResultsControl : TabTale.GameView
    {
        [Inject]
        public GameGlobalData globalData { get; set; }
        [Inject]
        public GameCurrentRoleChangeSignal CurRoleChange { get; set; }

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
        [SerializeField]
        private GameRoleID m_RoleID = GameRoleID.Ballet;

        protected override void AddListeners()
        {
            base.AddListeners();
            CurRoleChange.AddListener(RoleChange);
        }

        protected override void RemoveListeners()
        {
            CurRoleChange.RemoveListener(RoleChange);
            base.RemoveListeners();
        }

        private void RoleChange()
        {
            if (m_RoleID != globalData.curRole)
            {
                this.transform.localScale = Vector3.zero;
            }
            else
            {
                this.transform.localScale = Vector3.one;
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
            GameRoleDB pBalletDB = globalData.roleInfos(GameRoleID.Ballet);
            GameRoleDB pHipHopDB = globalData.roleInfos(GameRoleID.HipHop);

            float pBalletFans = pBalletDB.fans;
            float pHipHopFans = pHipHopDB.fans;

            m_BalletScore.text = pBalletFans.ToString();
            m_HipHopScore.text = pHipHopFans.ToString();

            // A crown shows only for a strict lead; on a tie both crowns are hidden just below.
            bool pb = pBalletFans > pHipHopFans;
            m_BalletCrown.SetActive(pb);
            m_HiphopCrown.SetActive(!pb);
            if (pBalletFans == pHipHopFans)
            {
                m_BalletCrown.SetActive(false);
                m_HiphopCrown.SetActive(false);
            }

            float pBalletFillAmount;
            float pHipingFillamount;
            // Equal counts, including both zero, take the fixed 0.5 split, so two zero counts
            // never reach the division. Example: 30 and 10 fans give 0.75 and 0.25.
            if (pBalletFans == pHipHopFans)
            {
                pBalletFillAmount = 0.5f;
                pHipingFillamount = 0.5f;
            }
            else
            {
                pBalletFillAmount = pBalletFans / (pBalletFans + pHipHopFans);
                pHipingFillamount = pHipHopFans / (pBalletFans + pHipHopFans);
            }

            m_BalletImage.fillAmount = pBalletFillAmount;
            m_HiphopImage.fillAmount = pHipingFillamount;

            
            // The marker's local x runs from -175 at fill 0 to 215 at fill 1, following this
            // view's own role. Example: fill 0.75 gives -175 + 292.5 = 117.5, and a tie gives 20.
            float pRate = -175 + 390 * pBalletFillAmount;
            if (m_RoleID == GameRoleID.HipHop)
            {
                pRate = -175 + 390 * pHipingFillamount;
            }


            m_VSImage.transform.SetLocal_X(pRate);
            m_VSImage.GetComponentInChildren<ParticleSystem>().Play();
        }
    }
}
