/*
 * A skill slot in the dance selection UI that holds one skill's data and icon, can be locked
 * behind the Dancetime store purchase, and clears itself when dragged away. Start captures the
 * drag transform's positions and applies the lock state, and each store update signal reapplies
 * it. A drag moves m_DragTrans under m_DragParent; dropping near the start animates it back, while
 * dropping elsewhere removes the skill. After InitDanceSkillUI the slot ignores drags, clicks and
 * presses.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using System.Collections;
using UnityEngine.Events;
using ZenmeNia;


namespace Game
{
	public class GameDanceSelectSkillItemButton : TallenorUINormalButton, IBeginDragHandler, IDragHandler,  IEndDragHandler
	{
		[InjectAttribute]
		public TallenorStoreUpdateStateSignal storeUpdateStateSignal{get;set;}

		[SerializeField]
		private Image m_Icon;

		[SerializeField]
		private GameObject m_Lock;

		[SerializeField]
		private bool m_IsLock;

		[SerializeField]
		private GameObject m_Tip;

		[SerializeField]
		private GameDanceSelectDanceUIControl m_SelectDanceUIControl;

		[SerializeField]
		private Image m_FillImage;

		[SerializeField]
		private GameObject m_FillMask;

		private bool m_IsTip;

		private bool m_IsFill;

		private GameSkillsData m_SkillData;

		/// <summary>
		/// int.MaxValue marks that no fill tween has been started, so StopFillTip knows whether
		/// there is one to cancel.
		/// </summary>
		private int m_FillUniqueId = int.MaxValue;

		protected bool m_InDrag = false;

		[SerializeField]
		private bool m_EnableBackAnimation = false;

		[SerializeField]
		protected Transform m_DragTrans = null;

		protected Vector3 m_StartPos;
		protected Vector3 m_StartLocalPos;
		[SerializeField]
		private Transform m_DragParent = null;

		[SerializeField]
		private GameObject m_DeleteBtn = null;

		/// 保存拖放前状态的临时变量
		private bool m_TipStatus;

		protected override void Start()
		{
			base.Start();
			Init();
		}

		protected override void AddListeners()
		{
			base.AddListeners();

			storeUpdateStateSignal.AddListener(OnStoreUpdateState);
		}

		protected override void RemoveListeners()
		{
			base.RemoveListeners();

			storeUpdateStateSignal.RemoveListener(OnStoreUpdateState);

		}

		private void OnStoreUpdateState(){
			ChangeStatus();
		}

		public GameSkillsData SkillData{
			get{
				return m_SkillData;
			}
		}
        
		private void Init()
		{
			m_StartPos = m_DragTrans.position;
			m_StartLocalPos = m_DragTrans.localPosition;
			// Reads the getter, so unlike the IsFill setter this does not call
			// ShowPlayDanceButton.
			m_Icon.gameObject.SetActive(IsFill);
			m_Tip.SetActive(m_IsTip);
			ChangeStatus();
		}

		public void SetTipActive(bool isActive)
		{
			m_IsTip = isActive;
			m_Tip.gameObject.SetActive (m_IsTip);
		}

		[Inject]
		public TallenorStoreControl m_StoreControl{get;set;}

		private void ChangeStatus()
		{
			// Buying Dancetime unlocks the slot. Because the IsLock setter writes m_IsLock, once
			// unlocked here a later call without the purchase keeps it unlocked too.
			if (m_StoreControl.IsPurchased(TallenorStoreID.Dancetime)) {
				IsLock = false;
			}else{
				IsLock = m_IsLock;
			}
		}

		public bool IsFill
		{
			set
			{
				m_IsFill = value;
				m_Icon.gameObject.SetActive(IsFill);
				// Every change to the fill state asks the select control to refresh its play
				// button.
				m_SelectDanceUIControl.ShowPlayDanceButton ();
			}

			get
			{
				return m_IsFill;
			}
		}

		public bool IsLock{
			set{
				m_IsLock = value;
				m_FillMask.SetActive (m_IsLock);
				m_Lock.SetActive (m_IsLock);
			}
			get{
				return m_IsLock;
			}
		}

		public Vector3 GetIconPos()
		{
			return m_Icon.transform.position;
		}

		public void AddSkill(GameSkillsData skillData, Sprite sprite)
		{
			// A locked slot opens the mini store instead of taking the skill, leaving the slot's
			// data untouched.
			if (IsLock) {
				TallenorMainController.ShowMiniStorePopup (TallenorStoreID.Dancetime, TallenorMiniStoreOpenType.ItemClickMiniStore);
				return;
			}

			m_SkillData = skillData;
			m_Icon.sprite = sprite;
			IsFill = true;
		}

		public void RemoveSkill()
		{
			m_Icon.sprite = null;
			IsFill = false;
			m_SkillData = null;
		}

		public void OnBeginDrag (PointerEventData eventData)
		{
			if (m_IsDanceSkillUI) {
				return;
			}
			// Only the world start position is refreshed per drag; m_StartLocalPos keeps the value
			// taken in Init.
			m_StartPos = m_DragTrans.position;
			OnCCDragStart (eventData);
		}

		public void OnDrag (PointerEventData eventData)
		{
			if (m_IsDanceSkillUI) {
				return;
			}
			OnCCDragMove (eventData);
		}

		public void OnEndDrag (PointerEventData eventData)
		{
			if (m_IsDanceSkillUI) {
				return;
			}
			OnCCDragEnd (eventData);
		}

		private void OnCCDragStart(PointerEventData eventData)
		{
			if(m_InDrag)
				return;
			m_InDrag = true;
			OnButtonPress (false);
			// Setting parent keeps the world position, so the slot does not jump when moved under
			// m_DragParent.
			m_DragTrans.parent = m_DragParent;
			SaveDragStatus();
		}

		private void SaveDragStatus(){
			m_TipStatus = m_IsTip;
			m_Tip.SetActive (false);
			m_DeleteBtn.SetActive (false);
		}

		private void ResetDragStatus(){
			m_Tip.SetActive (m_TipStatus);
			m_DeleteBtn.SetActive (true);
		}

		private void OnCCDragMove(PointerEventData eventData){
			if (!m_InDrag)
				return;
			m_DragTrans.position = CCTool.GetScreenToUIWorldPos (eventData.position);
		}

		private void OnCCDragEnd(PointerEventData eventData)
		{
			StopDrag (eventData);
		}

		private void StopDrag(PointerEventData eventData)
		{
			if(!m_InDrag)
				return;
			// The 2 by 2 rect covers one unit either side of the start on x and y. With start (10,
			// 5), a drop at (10.5, 5.8) counts as no move and returns; a drop at (12, 5) removes
			// the skill.
			if (new Rect (m_StartPos.x - 1, m_StartPos.y - 1, 2, 2).Contains (m_DragTrans.position)) {
				StartCoroutine (IMoveBack ());
			} else {
				// This path snaps back at once and re-shows the delete button without calling
				// ResetDragStatus, so the tip keeps the hidden state set by SaveDragStatus.
				RemoveSkill ();
				m_DragTrans.parent = transform;
				m_DragTrans.localPosition = m_StartLocalPos;
				m_DeleteBtn.SetActive (true);
				m_InDrag = false;
			}		
		}

		private IEnumerator IMoveBack ()
		{
			// Touch is disabled only if it was enabled, and restored only in that case, so a state
			// already disabled elsewhere is left as it was.
			var _MainTouchEnable = TallenorMainController.Instance.TouchEnable;
			m_DragTrans.parent = transform;
			if(_MainTouchEnable)
				TallenorMainController.Instance.TouchEnable = false;

			if (m_EnableBackAnimation) {
				// Duration is distance over 30: a distance of 0.9 gives 0.03 seconds.
				var time = Vector3.Distance (m_DragTrans.position, m_StartPos) / 30f;
				CCAction.MoveLocal (m_DragTrans.gameObject, m_StartLocalPos, time, LeanTweenType.linear);
				yield return new WaitForSeconds (time);
			} else {
				m_DragTrans.localPosition = m_StartLocalPos;
			}
			if (_MainTouchEnable) {
				TallenorMainController.Instance.TouchEnable = true;
			}
			// m_InDrag stays true until here, so no new drag can start during the move back.
			OnMoveBackFinish ();

		}

		private void OnMoveBackFinish()
		{
			ResetDragStatus ();
			m_InDrag = false;
			OnButtonPress (false);
		}


		#region implemented abstract members of TallenorNormalButton

		protected override void OnClick ()
		{
			if (m_IsDanceSkillUI) {
				return;
			}
			if (IsLock) {
				TallenorMainController.ShowMiniStorePopup (TallenorStoreID.Dancetime, TallenorMiniStoreOpenType.ItemClickMiniStore);
			}
		}

		protected override void OnButtonPress (bool press)
		{
			if (m_IsDanceSkillUI) {
				return;
			}
			if (IsLock) {
				base.OnButtonPress (press);
			}
		}

		#endregion

		public void StartFillTip()
		{
			// Tweens fillAmount from 0 to 1 over the skill's m_AniTime, so m_SkillData must have
			// been set by AddSkill first; the stored id lets StopFillTip cancel it.
			m_FillUniqueId = LeanTween.value (this.gameObject, (float value) => {
				m_FillImage.fillAmount = value;
			}, 0, 1, m_SkillData.m_AniTime).uniqueId;
		}

		public void StopFillTip()
		{
			if (m_FillUniqueId != int.MaxValue) {
				LeanTween.cancel (this.gameObject, m_FillUniqueId);
			}
			m_FillImage.fillAmount = 0;
		}

		private bool m_IsDanceSkillUI;

		public void InitDanceSkillUI()
		{
			m_IsDanceSkillUI = true;
			m_DeleteBtn.SetActive (false);
			m_Tip.SetActive (false);
		}
			

	}



}
