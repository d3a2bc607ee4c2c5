/*
 * Opens or closes a map door depending on whether the current role's cached stars have reached
 * getMaxStar or the Dancepack has been purchased. Init runs on Start and again whenever the
 * role-change, store-state or star-full signal fires. Each run shows exactly one of the open and
 * close buttons and tweens the door's Y rotation to match.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;

namespace Game
{
    public class GameMapDoorControl : TabTale.GameView
    {
        [SerializeField]
        private GameObject m_DoorOpenButton;

        [SerializeField]
        private GameObject m_DoorCloseButton;

        [SerializeField]
        private GameObject m_Door;

        [Inject]
        public GameCurrentRoleChangeSignal CurRoleChange { get; set; }

        [Inject]
        public GameGlobalData globalData { get; set; }
        [Inject]
        public TallenorStoreUpdateStateSignal updateStoreStateSingal { get; set; }

        protected override void AddListeners()
        {
            base.AddListeners();
            CurRoleChange.AddListener(Init);
            updateStoreStateSingal.AddListener(Init);
            TallenorSignals.MapCacheStarFullSignal.AddListener(Init);
        }

        protected override void RemoveListeners()
        {
            CurRoleChange.RemoveListener(Init);
            updateStoreStateSingal.RemoveListener(Init);
            TallenorSignals.MapCacheStarFullSignal.RemoveListener(Init);
            base.RemoveListeners();
        }
        
        void Start()
        {
            Init();
        }

        /// <summary>
        /// Open state: cacheStarNum &gt;= getMaxStar or the pack is bought. The door turns to -60
        /// over 1 with easeOutQuad; the closed state turns it back to 0.
        /// </summary>
        void Init()
        {
            int pMaxStar = globalData.getMaxStar;

            if (globalData.curRoleInfos.cacheStarNum >= pMaxStar|| TallenorStoreControl.Instance.IsPurchased(TallenorStoreID.Dancepack))
            {
                m_DoorOpenButton.SetActive(true);
                m_DoorCloseButton.SetActive(false);

                // Any tween still running on the door is cancelled first, so a signal arriving
                // mid-animation cannot leave two rotations competing.
                LeanTween.cancel(m_Door);
                CCAction.RotateToY(m_Door, -60, 1, LeanTweenType.easeOutQuad);
                
            }
            else
            {
                m_DoorOpenButton.SetActive(false);
                m_DoorCloseButton.SetActive(true);

                LeanTween.cancel(m_Door);
                CCAction.RotateToY(m_Door, 0, 1, LeanTweenType.easeOutQuad);
            }


        }
    }
}
