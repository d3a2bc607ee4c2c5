using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

namespace ZenmeNia
{
	/// <summary>
	/// A button inside a TallenorScrollControl list. A drag along the list's direction scrolls the
	/// list (the events are passed on to it); a drag across pulls the item (m_DragTrans) out under
	/// the list's drag root, where it follows the finger (OnStartDarg, then OnCCDragMove) and on
	/// release springs back to its place (ScrollMoveBack, then OnMoveBackFinish) or is inserted
	/// again. The direction is decided once per drag by the first movement (GetMoveType).
	/// </summary>
	public class TallenorScrollDragButton : TallenorUINormalButton, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		/// <summary>
		/// Pixels the finger must move before the drag direction is decided.
		/// </summary>
		private const float MoveTypeThreshold = 5f;

		/// <summary>
		/// The part that leaves the list when dragged out; null means this object.
		/// </summary>
		[SerializeField]
		protected Transform m_DragTrans = null;

		/// <summary>
		/// False: every drag only scrolls the list.
		/// </summary>
		[SerializeField]
		protected bool m_EnableMove = true;

		/// <summary>
		/// False: a pulled-out item does not follow the finger (and always goes back).
		/// </summary>
		[SerializeField]
		protected bool m_EnableSetPos = true;

		/// <summary>
		/// The direction that pulls the item out; None means across the list's scroll direction.
		/// </summary>
		[SerializeField]
		protected DragMoveType m_DefaultDragType = DragMoveType.None;

		/// <summary>
		/// True: a released item always goes back to the list.
		/// </summary>
		[SerializeField]
		protected bool m_AutoBack = true;

		/// <summary>
		/// Seconds the item takes to slide back.
		/// </summary>
		[SerializeField]
		protected float m_MoveBackTime = 0.2f;

		protected bool m_InDrag = false;

		protected TallenorScrollControl m_ScrollView = null;

		protected int startSiblingIndex = 0;

		protected DragMoveType CurMoveType = DragMoveType.None;

		protected Vector2 DragStartPos = Vector2.zero;

		private Transform m_DragStartParent = null;

		private Vector3 m_DragStartLocalPos = Vector3.zero;

		private bool m_MovingBack = false;

		protected bool AutoBack
		{
			get
			{
				return m_AutoBack;
			}
		}

		protected override void Awake()
		{
			if (m_DragTrans == null)
			{
				m_DragTrans = transform;
			}
			base.Awake();
		}

		protected override void Start()
		{
			base.Start();
			FindScrollView();
		}

		/// <summary>
		/// No click while the item slides back.
		/// </summary>
		protected override bool IsTouchEnabled
		{
			get
			{
				if (m_MovingBack)
				{
					return false;
				}
				return base.IsTouchEnabled;
			}
		}

		public virtual void OnBeginDrag(PointerEventData eventData)
		{
			if (m_InDrag || m_MovingBack || eventData == null)
			{
				return;
			}
			TallenorMainController controller = ZenmeNia.TallenorMainController.Instance;
			if (controller != null && !controller.TouchEnable)
			{
				return;
			}
			if (m_DragTrans == null)
			{
				m_DragTrans = transform;
			}
			FindScrollView();

			m_InDrag = true;
			CurMoveType = DragMoveType.None;
			DragStartPos = eventData.position;
			startSiblingIndex = m_DragTrans.GetSiblingIndex();
			m_DragStartParent = m_DragTrans.parent;
			m_DragStartLocalPos = m_DragTrans.localPosition;
			if (m_DefaultDragType == DragMoveType.None)
			{
				DragMoveType scrollType = m_ScrollView != null ? m_ScrollView.DragType : DragMoveType.Vertical;
				m_DefaultDragType = scrollType == DragMoveType.Horizontal ? DragMoveType.Vertical : DragMoveType.Horizontal;
			}
		}

		public virtual void OnDrag(PointerEventData eventData)
		{
			OnCCDragMove(eventData);
		}

		public virtual void OnEndDrag(PointerEventData eventData)
		{
			OnCCDragEnd(eventData);
		}

		/// <summary>
		/// The first movement decides: along the list scrolls it, across lifts the item onto the
		/// drag root (OnStartDarg); later movements scroll the list or move the item.
		/// </summary>
		protected virtual void OnCCDragMove(PointerEventData eventData)
		{
			if (!m_InDrag || eventData == null)
			{
				return;
			}

			if (!m_EnableMove)
			{
				if (m_ScrollView != null)
				{
					if (CurMoveType == DragMoveType.None)
					{
						CurMoveType = m_ScrollView.DragType;
						OnButtonPress(false);
						m_ScrollView.OnDragStart(eventData);
					}
					m_ScrollView.OnDrag(eventData);
				}
				return;
			}

			if (CurMoveType == DragMoveType.None)
			{
				CurMoveType = GetMoveType(DragStartPos, eventData.position);

				if (m_ScrollView != null && CurMoveType == m_ScrollView.DragType)
				{
					OnButtonPress(false);
					m_ScrollView.OnDragStart(eventData);
				}
				else if (CurMoveType == m_DefaultDragType)
				{
					if (m_ScrollView != null)
					{
						m_DragTrans.SetParent(m_ScrollView.DragRootObj.transform);
					}
					m_DragTrans.SetAsLastSibling();
					OnStartDarg();
				}
			}
			else if (CurMoveType == m_DefaultDragType)
			{
				if (m_EnableSetPos)
				{
					m_DragTrans.position = CCTool.GetScreenToUIWorldPos(eventData.position);
				}
			}
			else if (m_ScrollView != null)
			{
				m_ScrollView.OnDrag(eventData);
			}
		}

		/// <summary>
		/// Ends the drag: a scrolling drag is handed to the list; a pulled-out item goes back (or
		/// is inserted again). Called with null to cancel a drag at once.
		/// </summary>
		protected virtual void OnCCDragEnd(PointerEventData eventData)
		{
			if (!m_InDrag)
			{
				return;
			}

			if (m_DragTrans.parent == m_DragStartParent)
			{
				m_DragTrans.SetSiblingIndex(startSiblingIndex);
			}

			if (!m_EnableMove)
			{
				if (m_ScrollView != null)
				{
					m_ScrollView.OnDragEnd(eventData);
				}
			}
			else if (CurMoveType == m_DefaultDragType || CurMoveType == DragMoveType.None)
			{
				if (AutoBack || EnableBack() || !m_EnableSetPos)
				{
					if (m_ScrollView == null || !m_ScrollView.Enable_Insert_Action)
					{
						StartCoroutine(ScrollMoveBack(eventData));
					}
					else
					{
						m_ScrollView.Insert(gameObject, startSiblingIndex);
						m_ScrollView.UpdateGrid(true);
					}
				}
				else if (m_ScrollView != null)
				{
					m_ScrollView.UpdateGrid(true);
				}
			}
			else if (m_ScrollView != null)
			{
				m_ScrollView.OnDragEnd(eventData);
			}

			InitStatus();

			if (m_ScrollView != null)
			{
				m_ScrollView.InDrag = false;
			}
		}

		/// <summary>
		/// Called when the item leaves the list.
		/// </summary>
		protected virtual void OnStartDarg()
		{
			if (m_ScrollView != null)
			{
				m_ScrollView.InDrag = true;
			}
		}

		/// <summary>
		/// Called when the item is back in its place.
		/// </summary>
		protected virtual void OnMoveBackFinish()
		{
			OnButtonPress(false);
		}

		/// <summary>
		/// Whether a released item goes back even when AutoBack is off.
		/// </summary>
		protected virtual bool EnableBack()
		{
			return false;
		}

		/// <summary>
		/// Horizontal or Vertical by the larger movement, None while it stays under a few pixels.
		/// </summary>
		protected DragMoveType GetMoveType(Vector2 start, Vector2 now)
		{
			float dx = Mathf.Abs(now.x - start.x);
			float dy = Mathf.Abs(now.y - start.y);
			if (dx < MoveTypeThreshold && dy < MoveTypeThreshold)
			{
				return DragMoveType.None;
			}
			return dx >= dy ? DragMoveType.Horizontal : DragMoveType.Vertical;
		}

		/// <summary>
		/// Back to "not dragging".
		/// </summary>
		protected void InitStatus()
		{
			m_InDrag = false;
			CurMoveType = DragMoveType.None;
		}

		/// <summary>
		/// Slides the pulled-out item back to its place in the list (at once when the drag was
		/// cancelled or it never left), then OnMoveBackFinish. No click or drag meanwhile.
		/// </summary>
		protected IEnumerator ScrollMoveBack(PointerEventData eventData)
		{
			if (m_DragTrans == null)
			{
				yield break;
			}
			m_MovingBack = true;

			Transform parent = m_DragStartParent != null ? m_DragStartParent : m_DragTrans.parent;
			if (parent != null && m_DragTrans.parent != parent)
			{
				Vector3 target = parent.TransformPoint(m_DragStartLocalPos);
				if (eventData != null && m_MoveBackTime > 0f)
				{
					CCAction.Move(m_DragTrans.gameObject, target, m_MoveBackTime, LeanTweenType.easeOutQuad);
					yield return new WaitForSeconds(m_MoveBackTime);
					CCAction.Stop(m_DragTrans.gameObject);
				}
				m_DragTrans.SetParent(parent, false);
			}

			if (m_DragTrans != null)
			{
				m_DragTrans.localPosition = m_DragStartLocalPos;
				if (m_DragTrans.parent == parent)
				{
					m_DragTrans.SetSiblingIndex(startSiblingIndex);
				}
			}
			m_MovingBack = false;
			OnMoveBackFinish();
		}

		private void FindScrollView()
		{
			if (m_ScrollView == null)
			{
				m_ScrollView = GetComponentInParent<TallenorScrollControl>();
			}
		}
	}
}
