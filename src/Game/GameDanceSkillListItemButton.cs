/*
 * Declares the signals that link the dance UI pieces, a video-record model that saves after every
 * change, and the draggable button for one dance move in the move list. The panel creates each
 * button through Create, which loads the prefab and sets up its icons, first-time hint and lock
 * state. A tap on an unlocked move dispatches the click signal with the panel's first empty slot.
 * A drag dropped on a slot dispatches it with that slot, and a locked move runs its lock state
 * control instead. Every list button listens to that same signal, so the move just sent starts its
 * fill countdown and all the others clear theirs.
 */
using System.Collections;
using System.Collections.Generic;
using ZenmeNia;
using UnityEngine.UI;
using TabTale;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Game
{
    /// <summary>
    /// Dispatched with the move button and the target slot; the slot is null when a tap finds every
    /// slot full, and the panel then ignores it.
    /// </summary>
    public class GameDanceSkillItemBtnClickSignal : strange.extensions.signal.impl.Signal<GameDanceSkillListItemButton, GameDanceSelectSkillItemButton> { }
    public class GameDanceEffectStageItemClickSignal : strange.extensions.signal.impl.Signal<GameDanceEffectStageItemButton> { }
    public class GameDanceEffectLightItemClickSignal : strange.extensions.signal.impl.Signal<GameDanceEffectLightItemButton> { }
    public class GameDanceEffectDanceItemClickSignal : strange.extensions.signal.impl.Signal<GameDanceEffectDanceItemButton> { }
    public class GameDanceEffectInteractiveItemCliskSignal : strange.extensions.signal.impl.Signal<GameDanceEffectInteractiveItemButton> { }
    public class GameTalkDialogCloseSignal : strange.extensions.signal.impl.Signal<DanceDialogType> { }

    /// <summary>
    /// Each setter, add and remove writes to the stored data and then calls Save, so every change
    /// is saved at once.
    /// </summary>
    public class GameVideoRecordModel : StateModel<GameVideoRecordData>
    {
        public List<string> PlayerBalletVideoList
        {
            get
            {
                return _data.playerBalletVideoList;
            }
            set
            {
                _data.playerBalletVideoList = value;
                Save();
            }
        }

        public List<string> PlayerHiphopVideoList
        {
            get
            {
                return _data.playerHiphopVideoList;
            }
            set
            {
                _data.playerHiphopVideoList = value;
                Save();
            }
        }

        public void AddPlayerBalletVideoData(string playerVideoData)
        {
            _data.playerBalletVideoList.Add(playerVideoData);
            Save();
        }

        /// <summary>
        /// RemoveAt throws on an index outside the list, and Save is then skipped.
        /// </summary>
        public void RemovePlayerBalletVideoData(int pIndex)
        {
            _data.playerBalletVideoList.RemoveAt(pIndex);
            Save();
        }

        public void AddPlayerHiphopVideoData(string playerVideoData)
        {
            _data.playerHiphopVideoList.Add(playerVideoData);
            Save();
        }

        public void RemovePlayerHiphopVideoData(int pIndex)
        {
            _data.playerHiphopVideoList.RemoveAt(pIndex);
            Save();
        }

        public List<string> BalletRankVideoList
        {
            get
            {
                return _data.balletRankVideoList;
            }
            set
            {
                _data.balletRankVideoList = value;
                Save();
            }
        }

        public List<string> HiphopRankVideoList
        {
            get
            {
                return _data.hiphopRankVideoList;
            }
            set
            {
                _data.hiphopRankVideoList = value;
                Save();
            }
        }
    }

    public class GameDanceSkillListItemButton : TallenorScrollDragButton
    {
        /// <summary>
        /// Prefab path that Create loads for each move button.
        /// </summary>
        private const string DanceSkillItemPrefabsPath = "SelectDance/Skill_ItemParent";

        [SerializeField]
        private Image m_Icon;
        [SerializeField]
        private Image m_DragIcon;

        [SerializeField]
        private Image m_IconTip;

        private GameSkillsData m_DanceSkillData;
        private GameDanceSelectDanceUIControl m_DanceSelectUIControl;
        /// <summary>
        /// Public because the panel reads its sprite when putting this move into a slot; Init sets
        /// it from the drag transform.
        /// </summary>
        public Image m_DragImage;
        [SerializeField]
        private GameObject m_Tip;

        #region Proterties

        [Inject]
        public GameGlobalData gameGlobalData { get; set; }

        [Inject]
        public GameDanceSkillItemBtnClickSignal danceSkillItemBtnClick { get; set; }

        /// <summary>
        /// InitInfo runs right after the prefab loads, so the skill data and panel are set before
        /// the button is used.
        /// </summary>
        public static GameDanceSkillListItemButton Create(GameDanceSelectDanceUIControl uiControl,GameSkillsData skillData, Transform parent)
        {
            GameDanceSkillListItemButton skillItem = ZenmeNia.TallenorLoad.Instantiate<GameDanceSkillListItemButton>(DanceSkillItemPrefabsPath, parent, TallenorLoad.TransStayOption.Non);

            skillItem.InitInfo(uiControl, skillData);
            return skillItem;
        }

        public GameSkillsData DanceSkillData
        {
            get
            {
                return m_DanceSkillData;
            }
        }

        #endregion

        protected override void AddListeners()
        {
            base.AddListeners();
            danceSkillItemBtnClick.AddListener(OnDanceSkillItemBtnClick);
        }

        protected override void RemoveListeners()
        {
            danceSkillItemBtnClick.RemoveListener(OnDanceSkillItemBtnClick);
            base.RemoveListeners();
        }

        /// <summary>
        /// Every list button receives each dispatch: all stop their countdown and hide the
        /// first-time hint. Only the button whose move index matches the sent move restarts its
        /// countdown, even when no slot was found.
        /// </summary>
        private void OnDanceSkillItemBtnClick(GameDanceSkillListItemButton button, GameDanceSelectSkillItemButton selectButton)
        {
            StopFillTip();

            if (m_Tip != null)
            {
                m_Tip.SetActive(false);
            }

            if (button.DanceSkillData.m_Index == DanceSkillData.m_Index)
            {
                StartFillTip();
            }
        }

        private void InitInfo(GameDanceSelectDanceUIControl uiControl, GameSkillsData skillData)
        {
            m_DanceSkillData = skillData;
            m_DanceSelectUIControl = uiControl;
            // The name is also the lock item id in InitStateControl, so it must be set before
            // Init; a Ballet move with index 4 becomes "Dance Moves Ballerina_DanceSkill_005".
            name = string.Format("{0}_{1}_{2:D3}", TallenorRoot.GetInstance<GameGlobalData>().curRole == GameRoleID.Ballet ? "Dance Moves Ballerina" : "Dance Moves HipHop", "DanceSkill", m_DanceSkillData.m_Index + 1);

            Init();
        }

        private void Init()
        {
            TallenorSprite.SetSprite(m_Icon, m_DanceSkillData.m_IconPath);
            m_Icon.SetNativeSize();

            TallenorSprite.SetSprite(m_DragIcon, m_DanceSkillData.m_IconPath);
            m_DragIcon.SetNativeSize();

            // Zero fill hides the countdown overlay until a click starts it.
            m_IconTip.fillAmount = 0;

            m_DragImage = m_DragTrans.GetComponent<Image>();

            // The hint shows only on the first move, and only while EnterDanceTime is still zero.
            if (gameGlobalData.recordStateModel.EnterDanceTime == 0 && m_DanceSkillData.m_Index == 0)
            {
                m_Tip.SetActive(true);
            }

            InitStateControl();
        }

        /// <summary>
        /// While the first-time flow is unfinished, logs which move was picked and its lock state
        /// before acting. For example, a locked non-RV move with index 2 logs "2_iap locked", and a
        /// GetFree move with no rewarded video ready stays "2_free".
        /// </summary>
        protected override void OnClick()
        {
            if (!gameGlobalData.FirstTimeFlowFinished)
            {
                Dictionary<string, object> danceMovesParams = new Dictionary<string, object>();
                string danceMoveState = "free";

                // The unbraced switch is the body of this null check, so a button with no state
                // control logs "free".
                if (m_ButtonState != null)
                switch (m_ButtonState.CurLabelState)
                {
                    case TallenorLockableStateControl.LabelState.Lock:

                        if (m_DanceSkillData.m_LockType == TallenorLockType.RV)
                        {
                            danceMoveState = "rv unavailable";
                        }
                        else
                        {
                            danceMoveState = "iap locked";
                        }

                        break;
                    case TallenorLockableStateControl.LabelState.GetFree:

                        if (TallenorMainController.AdsControl.RVReady == true)
                        {
                            danceMoveState = "rv available";
                        }

                        break;
                }

                danceMovesParams.Add("Move", DanceSkillData.m_Index + "_" + danceMoveState);

                if (gameGlobalData.curRole == GameRoleID.Ballet)
                {
                    TallenorFlurry.LogEvent("FirstTimeFlow_9a_DanceMove_Selected_Ballerina", danceMovesParams);
                }
                else
                {
                    TallenorFlurry.LogEvent("FirstTimeFlow_9b_DanceMove_Selected_HipHop", danceMovesParams);
                }
            }

            // An unpurchased move hands the tap to its state control; otherwise the move is sent
            // toward the first empty slot.
            if (m_ButtonState != null && !m_ButtonState.IsPurchased)
            {
                m_ButtonState.Work();
            }
            else
            {
                danceSkillItemBtnClick.Dispatch(this, m_DanceSelectUIControl.GetLastSelectSkill());
            }
        }

        protected override void OnStartDarg()
        {
            if (!gameGlobalData.FirstTimeFlowFinished)
            {
                Dictionary<string, object> danceMovesParams = new Dictionary<string, object>();
                // Uses a different format from OnClick, for example "<2>_<Lock>", or "<2>_<>" with
                // no state control.
                danceMovesParams.Add("Move", "<" + DanceSkillData.m_Index + ">" + "_" + "<" + (m_ButtonState != null ? m_ButtonState.CurLabelState.ToString() : string.Empty)+">");

                if (gameGlobalData.curRole == GameRoleID.Ballet)
                {
                    TallenorFlurry.LogEvent("FirstTimeFlow_9a_DanceMove_Selected_Ballerina", danceMovesParams);
                }
                else
                {
                    TallenorFlurry.LogEvent("FirstTimeFlow_9b_DanceMove_Selected_HipHop", danceMovesParams);
                }
            }

            // A locked move ends the drag at once. Calling the base drag end skips this class's
            // override, which would read a position from the null event data.
            if (m_ButtonState != null && !m_ButtonState.IsPurchased)
            {
                m_ButtonState.Work();
                base.OnCCDragEnd(null);
                return;
            }

            base.OnStartDarg();
        }

        /// <summary>
        /// Decides on the first move whether the gesture scrolls the list or drags the move, and
        /// keeps that choice until the drag ends.
        /// </summary>
        protected override void OnCCDragMove(UnityEngine.EventSystems.PointerEventData eventData)
        {
            if (!m_InDrag)
            {
                return;
            }

            if (!m_EnableMove && m_ScrollView != null)
            {
                m_ScrollView.OnDrag(eventData);
                return;
            }

            // GetMoveType compares the drag start with the pointer; the scroll direction passes
            // the gesture to the scroll view and releases the button press, while the default
            // direction lifts the icon out of the list.
            if (CurMoveType == DragMoveType.None)
            {
                CurMoveType = GetMoveType(this.DragStartPos, eventData.position);

                if (CurMoveType == m_ScrollView.DragType)
                {
                    OnButtonPress(false);
                    if (m_ScrollView != null)
                    {
                        m_ScrollView.OnDragStart(eventData);
                    }
                }
                else if (CurMoveType == m_DefaultDragType)
                {
                    m_DragTrans.SetSiblingIndex(1000);
                    m_DragTrans.SetParent(m_ScrollView.DragRootObj.transform);

                    // Lifting goes through OnStartDarg, so a locked move is cancelled here and its
                    // state control runs.
                    OnStartDarg();
                }
            }
            else
            {
                if (CurMoveType == m_DefaultDragType)
                {
                    if (m_EnableSetPos)
                    {
                        m_DragTrans.position = CCTool.GetScreenToUIWorldPos(eventData.position);
                    }
                }
                else
                {
                    // Restores the icon's original sibling position while the gesture scrolls.
                    m_DragTrans.SetSiblingIndex(this.startSiblingIndex);
                    if (m_ScrollView != null)
                    {
                        m_ScrollView.OnDrag(eventData);
                    }
                }
            }
        }

        /// <summary>
        /// A drop on a slot dispatches the move to that slot; a drop anywhere else returns the icon
        /// at once.
        /// </summary>
        protected override void OnCCDragEnd(UnityEngine.EventSystems.PointerEventData eventData)
        {
            GameDanceSelectSkillItemButton hitButton = m_DanceSelectUIControl.GetTouchSelectSkillItem(eventData.position);
            if (hitButton != null)
            {
                danceSkillItemBtnClick.Dispatch(this, hitButton);

                StartCoroutine(WaitFlyImage(eventData));
            }
            else
            {
                base.OnCCDragEnd(eventData);
            }
        }

        /// <summary>
        /// Waits 0.2 seconds before the base drag end returns the icon, so it stays put briefly
        /// after landing on a slot.
        /// </summary>
        IEnumerator WaitFlyImage(PointerEventData eventData)
        {
            yield return new WaitForSeconds(0.2f);
            base.OnCCDragEnd(eventData);
        }

        /// <summary>
        /// Resets the icon's scale once it has returned to the list.
        /// </summary>
        protected override void OnMoveBackFinish()
        {
            base.OnMoveBackFinish();
            m_DragTrans.localScale = Vector3.one;
        }

        /// <summary>
        /// int.MaxValue means no countdown has started, so StopFillTip has nothing to cancel.
        /// </summary>
        private int m_FillUniqueId = int.MaxValue;

        /// <summary>
        /// Drains the overlay from full to empty over the move's animation time; with m_AniTime 2
        /// it is half full after 1 second. The id is kept so StopFillTip can cancel it.
        /// </summary>
        private void StartFillTip()
        {
            m_FillUniqueId = LeanTween.value(gameObject, (float value) =>
            {
                m_IconTip.fillAmount = value;
            }, 1, 0, m_DanceSkillData.m_AniTime).uniqueId;
        }

        /// <summary>
        /// Cancels the last started countdown on this object and clears the overlay.
        /// </summary>
        public void StopFillTip()
        {
            if (m_FillUniqueId != int.MaxValue)
            {
                LeanTween.cancel(gameObject, m_FillUniqueId);
            }
            m_IconTip.fillAmount = 0;
        }        

        #region - 菜单按钮状态控制 -

        /// <summary>
        /// Null when the prefab has no GameButtonStateControl child; the move then behaves as
        /// unlocked for both tap and drag.
        /// </summary>
        protected GameButtonStateControl m_ButtonState;

        [Inject]
        public TallenorDressStateModel dressStateModel { get; set; }

        /// <summary>
        /// Describes the move as a lockable store item (id from the object name, product Allmoves,
        /// lock type from the skill). The state control's release callback is set to OnClick, so a
        /// release goes through the same tap handling.
        /// </summary>
        private void InitStateControl()
        {
            m_ButtonState = base.GetComponentInChildren<GameButtonStateControl>();
            if (m_ButtonState == null)
            {
                return;
            }

            TallenorLockableItemData itemData = new TallenorLockableItemData();
            itemData.itemId = base.name;
            itemData.storeProductId = TallenorStoreID.Allmoves;
            itemData.lockType = m_DanceSkillData.m_LockType;

            m_ButtonState.InitState(itemData, dressStateModel);
            m_ButtonState.OnReleased = this.OnClick;
        }
        #endregion
    }
}
