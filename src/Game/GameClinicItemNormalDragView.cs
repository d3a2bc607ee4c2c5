/*
 * Drives one draggable clinic tool, chosen by itemId, through press, drag, hit detection and
 * return. On drag start it swaps the idle graphic for the drag graphic and moves the drag
 * transform under the nearest TallenorUIAnchor so it draws on top. It then dispatches the tip,
 * idle-loop and start signals. Each drag move places the drag transform at the pointer and
 * ray-casts from m_CollisionPoint to find a GameClinicSickItemView with the same id. StopDrag
 * restores the original parent and sibling index, and OnMoveBackFinish restores the visuals,
 * showing m_FinishObject once clinicData reports the item finished.
 */
using TabTale;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game
{
	public class GameClinicItemNormalDragView : ZenmeNia.TallenorUIDragButton
	{
		[Inject]
		public GameClinicData clinicData { get; set; }

		[Inject]
		public GameClinicItemTipSignal tipSingal { get; set; }

		[Inject]
		public GameClinicIdleAnimLoopSignal loopAnimSignal { get; set; }

		[Inject]
		public GameClinicItemFindSignal itemFindSignal { get; set; }

		[Inject]
		public GameClinicItemFinishSignal itemFinishSignal { get; set; }

		[Inject]
		public GameClinicItemStartSignal itemStartSignal { get; set; }

		#region view

		/// <summary>
		/// Selects the per-item visual rules below and must equal a sick item's itemId for a hit to
		/// count.
		/// </summary>
		public GameClinicItemId itemId;

		public GameObject mCompleteObj;

		#endregion

		protected override void AddListeners()
		{
			base.AddListeners();

			itemFinishSignal.AddListener(OnFinish);
		}

		protected override void RemoveListeners()
		{
			itemFinishSignal.RemoveListener(OnFinish);

			base.RemoveListeners();
		}

        [SerializeField]
        Vector3 offset;

        [SerializeField]
        Transform m_IdleTrans;

        [SerializeField]
        GameObject m_FinishObject;

        [SerializeField]
        Vector3 m_DragAngle;

        [SerializeField]
        GameObject m_BoneBg;


        Transform mDragOriginParent;
        int mDragOriginSiblingIndex;
        Transform mDragTargetPatent;

        Vector3 mDragOriginAngle;

        Vector3 mDragOriginScale;
        Vector3 mDragOriginPosition;        

        Vector3 mBoneBgOriginPosition;

        public GameObject dragObject
        {
            get
            {
                return m_DragTrans.gameObject;
            }
        }

        /// <summary>
        /// Origin parent, sibling index and angle are captured here, so they must be set before any
        /// drag for StopDrag and OnMoveBackFinish to restore them.
        /// </summary>
        protected override void Start()
		{
			base.Start();

			mDragOriginParent = m_DragTrans.parent;
			mDragOriginSiblingIndex = m_DragTrans.GetSiblingIndex();
			// Requires a TallenorUIAnchor on this object or an ancestor; it becomes the temporary
			// parent while dragging.
			mDragTargetPatent = transform.GetComponentInParent<ZenmeNia.TallenorUIAnchor>().transform;

			mDragOriginAngle = m_DragTrans.localEulerAngles;
			mDragOriginScale = m_DragTrans.localScale;

			if (m_FinishObject != null)
			{
				m_FinishObject.SetActive(false);
			}

			// Spray, Injector, Termomete, Stethoscope and Perspective start with the drag graphic
			// hidden behind the idle one; other ids such as Corron, Pill and IceBag keep it
			// visible.
			switch (itemId)
			{
				case GameClinicItemId.Spray:
					m_DragTrans.gameObject.SetActive(false);
					break;
				case GameClinicItemId.Injector:
					m_DragTrans.gameObject.SetActive(false);
					break;
				case GameClinicItemId.Termomete:
					m_DragTrans.gameObject.SetActive(false);
					break;
				case GameClinicItemId.Stethoscope:
					m_DragTrans.gameObject.SetActive(false);
					break;
				case GameClinicItemId.Perspective:
					m_DragTrans.gameObject.SetActive(false);
					break;
			}

			if (m_BoneBg != null)
			{
				// World position of the bone background, re-applied on every drag move and after
				// move-back so the tool's movement never displaces it.
				mBoneBgOriginPosition = m_BoneBg.transform.position;
			}

			
		}

		protected override void OnButtonPress (bool press)
		{
			base.OnButtonPress(press);

			if (press)
			{
				ZenmeNia.TallenorAudio.PlaySound(TallenorAudioID.Button_Click_01, false);
			}
		}

        /// <summary>
        /// When false, drag start, move and end all return early, including the end triggered by
        /// OnFinish.
        /// </summary>
        public bool canOperation = true;

		protected override void OnCCDragStart(PointerEventData eventData)
		{
            if(!canOperation)
            {
                return;
            }

			// A finished item can no longer be dragged.
			if (clinicData.ItemFinish(itemId))
			{
				return;
			}

            // The mask is raised before the in-drag check, so a repeated start while already
            // dragging still dispatches true.
            TallenorSignals.ClinicScenePanleMaskStateSingle.Dispatch(true);

			if (m_InDrag)
			{
				return;
			}

			base.OnCCDragStart(eventData);

			switch (itemId)
			{
				case GameClinicItemId.Spray:
					m_IdleTrans.gameObject.SetActive(false);
					m_DragTrans.gameObject.SetActive(true);
					break;
				case GameClinicItemId.Injector:
					m_IdleTrans.gameObject.SetActive(false);
					m_DragTrans.gameObject.SetActive(true);
					break;
				// Corron only rotates to m_DragAngle; it has no idle/drag graphic swap.
				case GameClinicItemId.Corron:
					m_DragTrans.localEulerAngles = m_DragAngle;
					break;
				case GameClinicItemId.Termomete:
					m_IdleTrans.gameObject.SetActive(false);
					m_DragTrans.gameObject.SetActive(true);
					m_DragTrans.localEulerAngles = m_DragAngle;
					break;
				case GameClinicItemId.Stethoscope:
					m_IdleTrans.gameObject.SetActive(false);
					m_DragTrans.gameObject.SetActive(true);
					break;
				case GameClinicItemId.Perspective:
					m_IdleTrans.gameObject.SetActive(false);
					m_DragTrans.gameObject.SetActive(true);
					break;
			}

			// Reparenting under the anchor and moving to last sibling draws the tool above the
			// rest of the panel; StopDrag undoes both.
			m_DragTrans.parent = mDragTargetPatent;
			m_DragTrans.SetAsLastSibling();

			tipSingal.Dispatch(itemId, true);
			loopAnimSignal.Dispatch(true);
			itemStartSignal.Dispatch(itemId);
		}

		protected override void OnCCDragMove(PointerEventData eventData)
		{
			if (!m_InDrag)
			{
				return;
			}

            if(!canOperation)
            {
                return;
            }

			base.OnCCDragMove(eventData);

			// Converts the pointer to UI world space before the offset is applied.
			m_DragTrans.position = CCTool.GetScreenToUIWorldPos(eventData.position);
            // TransformPoint(-offset) shifts by the offset in the tool's own rotated, scaled
            // space; with no rotation and unit scale, offset (0,50,0) puts the tool 50 units below
            // the pointer.
            m_DragTrans.position = m_DragTrans.TransformPoint(-offset);

            CheckCollision();

			if (m_BoneBg != null)
			{
				m_BoneBg.transform.position = mBoneBgOriginPosition;
			}
		}

		protected override void OnCCDragEnd(PointerEventData eventData)
		{
            if(!canOperation)
            {
                return;
            }

			base.OnCCDragEnd(eventData);

            TallenorSignals.ClinicScenePanleMaskStateSingle.Dispatch(false);
		}

		/// <summary>
		/// Pressed-sprite switching is suppressed while dragging.
		/// </summary>
		protected override void SwitchSpriteOnPress(bool press)
		{
			if (m_InDrag)
			{
				return;
			}

			base.SwitchSpriteOnPress(press);
		}

		protected override void StopDrag(PointerEventData eventData)
		{
			if (!m_InDrag)
			{
				return;
			}

			// Parent and sibling index are restored before the base stop, which then runs its own
			// return handling.
			m_DragTrans.parent = mDragOriginParent;
			m_DragTrans.SetSiblingIndex(mDragOriginSiblingIndex);

			base.StopDrag(eventData);
		}	

		protected override void OnMoveBackFinish ()
		{
			// Undoes the m_DragAngle rotation applied on drag start.
			m_DragTrans.localEulerAngles = mDragOriginAngle;

			switch (itemId)
			{
				case GameClinicItemId.Termomete:
				case GameClinicItemId.Stethoscope:
				case GameClinicItemId.Spray:
				case GameClinicItemId.Perspective:
					m_IdleTrans.gameObject.SetActive(true);
					m_DragTrans.gameObject.SetActive(false);
					break;

				case GameClinicItemId.Injector:
					// A finished Injector keeps its drag graphic showing instead of going back to
					// idle.
					if (!clinicData.ItemFinish(itemId))
					{
						m_IdleTrans.gameObject.SetActive(true);
						m_DragTrans.gameObject.SetActive(false);
					}
					break;
			}

			tipSingal.Dispatch(itemId, false);
			loopAnimSignal.Dispatch(false);

			base.OnMoveBackFinish();

			// Checked after the base move-back, so the finished look is applied on top of the
			// restored state; disabling press scale and sprite stops press feedback on a completed
			// item.
			if (clinicData.ItemFinish(itemId))
			{
				pressScale.Used = false;
				pressSprite.Used = false;

				if(m_FinishObject != null)
				{
					ZenmeNia.TallenorAudio.PlaySound("sound_effect/doctor_completed", false);

					m_FinishObject.SetActive(true);

					var particle = m_FinishObject.GetComponentInChildren<ParticleSystem> ();

					if (particle != null)
					{
						particle.Play();
					}
				}
			}

            if(m_BoneBg!=null)
            {
                m_BoneBg.transform.position = mBoneBgOriginPosition;
            }

            TallenorSignals.ClinicScenePanleMaskStateSingle.Dispatch(false);
		}

		#region condition

		[SerializeField]
		Transform m_CollisionPoint;

		RaycastHit[] mHits;
		GameClinicSickItemView mSickItemView;

		/// <summary>
		/// Casts a ray along z from -50 to 50 (length 100, exactly that span) through the collision
		/// point's x and y. Every hit with a matching itemId dispatches the find signal, so two
		/// matching colliders on the ray dispatch twice; mSickItemView is left holding the last
		/// hit's component.
		/// </summary>
		void CheckCollision()
		{
			Vector3 pos = m_CollisionPoint.position;
			Vector3 ray_start_pos = pos;
			Vector3 ray_end_pos = pos;

			ray_start_pos.z = -50;
			ray_end_pos.z = 50;

			mHits = Physics.RaycastAll(ray_start_pos, ray_end_pos - ray_start_pos, 100);

			mHits.ForEach(hit => 
			{
				mSickItemView = hit.transform.GetComponent<GameClinicSickItemView>();

				if (mSickItemView != null && mSickItemView.itemId == itemId)
				{
					tipSingal.Dispatch(itemId, false);
					itemFindSignal.Dispatch(itemId, mSickItemView, this);

					switch (itemId)
					{
						case GameClinicItemId.Pill:
						case GameClinicItemId.IceBag:
							// Pill and IceBag shrink to zero scale when they reach their target;
							// only IceBag's scale is restored in OnFinish.
							m_DragTrans.localScale = Vector3.zero;
							break;
					}
				}
			});
		}

		#endregion

		#region event

		/// <summary>
		/// Reacts only to this view's own item id, then ends the drag through the same path as a
		/// pointer release with a null event.
		/// </summary>
		void OnFinish(GameClinicItemId pID)
		{
			if (pID != itemId)
			{
				return;
			}

			switch(itemId)
			{
				case GameClinicItemId.IceBag:
					m_DragTrans.localScale = mDragOriginScale;
					break;
			}

			OnCCDragEnd(null);
		}

		#endregion
	}
}
