using TabTale;
using UnityEngine;
using UnityEngine.EventSystems;
using ZenmeNia;

namespace Game
{
	/// <summary>
	/// A tool that follows the finger while dragged and goes back to where it stood when let go
	/// (tweened when BackAnimation is on, else at once). Only one tool is dragged at a time
	/// (m_CurDrag); nothing starts while the main controller's touch is off.
	/// </summary>
	public class CCDragButton : GameView, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		public static CCDragButton m_CurDrag;

		protected Vector3 startLocalPos;

		private bool m_InDrag = false;

		public bool BackAnimation { get; set; }

		public bool InDrag
		{
			get { return m_InDrag; }
		}

		/// <summary>
		/// Frees the one-tool lock, as when the tools are swapped.
		/// </summary>
		public static void Clear()
		{
			m_CurDrag = null;
		}

		protected override void Start()
		{
			base.Start();
			startLocalPos = transform.localPosition;
		}

		protected override void OnDestroy()
		{
			if (m_CurDrag == this)
			{
				m_CurDrag = null;
			}
			base.OnDestroy();
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			if (TallenorMainController.Instance.TouchEnable && (m_CurDrag == null || m_CurDrag == this))
			{
				OnButtonPress(true);
			}
		}

		public void OnPointerUp(PointerEventData eventData)
		{
			OnButtonPress(false);
		}

		public void OnBeginDrag(PointerEventData eventData)
		{
			if (!m_InDrag && m_CurDrag == null && TallenorMainController.Instance.TouchEnable)
			{
				OnCCDragStart(eventData);
			}
		}

		public void OnDrag(PointerEventData eventData)
		{
			if (m_InDrag)
			{
				OnCCDragMove(eventData);
			}
		}

		public void OnEndDrag(PointerEventData eventData)
		{
			if (m_InDrag)
			{
				OnCCDragEnd(eventData);
			}
		}

		protected virtual void OnButtonPress(bool press)
		{
		}

		protected virtual void OnCCDragStart(PointerEventData eventData)
		{
			m_InDrag = true;
			m_CurDrag = this;
			LeanTween.cancel(gameObject);
		}

		protected virtual void OnCCDragMove(PointerEventData eventData)
		{
			transform.position = CCTool.GetScreenToUIWorldPos(eventData.position);
		}

		protected virtual void OnCCDragEnd(PointerEventData eventData)
		{
			m_InDrag = false;
			if (m_CurDrag == this)
			{
				m_CurDrag = null;
			}
			if (BackAnimation)
			{
				LeanTween.moveLocal(gameObject, startLocalPos, 0.2f);
			}
			else
			{
				transform.localPosition = startLocalPos;
			}
		}
	}
}
