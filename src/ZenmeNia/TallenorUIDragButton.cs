using TabTale;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ZenmeNia
{
	/// <summary>
	/// A tool that the player drags out of its place (m_DragTrans follows the finger) and that
	/// slides back when let go. A press shows the press feedback (pressScale, pressSprite), each of
	/// which a subclass may switch off; nothing starts while the main controller's touch is off.
	/// </summary>
	public class TallenorUIDragButton : GameView, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		/// <summary>
		/// One kind of press feedback and whether it is still used.
		/// </summary>
		[System.Serializable]
		public class PressEffect
		{
			public bool Used = true;
		}

		/// <summary>
		/// The part that follows the finger; null means this object.
		/// </summary>
		[SerializeField]
		protected Transform m_DragTrans = null;

		[SerializeField]
		protected float m_PressScale = 1.1f;

		[SerializeField]
		protected Sprite m_PressSprite = null;

		[SerializeField]
		protected float m_MoveBackTime = 0.2f;

		public PressEffect pressScale = new PressEffect();

		public PressEffect pressSprite = new PressEffect();

		protected bool m_InDrag = false;

		private Vector3 m_StartLocalPos;
		private Vector3 m_NormalScale = Vector3.one;
		private Sprite m_NormalSprite = null;
		private bool m_PressShown = false;

		protected override void Awake()
		{
			if (m_DragTrans == null)
			{
				m_DragTrans = transform;
			}
			base.Awake();
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			if (TallenorMainController.Instance.TouchEnable)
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
			if (TallenorMainController.Instance.TouchEnable)
			{
				OnCCDragStart(eventData);
			}
		}

		public void OnDrag(PointerEventData eventData)
		{
			OnCCDragMove(eventData);
		}

		public void OnEndDrag(PointerEventData eventData)
		{
			OnCCDragEnd(eventData);
		}

		protected virtual void OnButtonPress(bool press)
		{
			SwitchSpriteOnPress(press);
		}

		/// <summary>
		/// Applies or removes the press feedback that is still used.
		/// </summary>
		protected virtual void SwitchSpriteOnPress(bool press)
		{
			if (press == m_PressShown)
			{
				return;
			}
			m_PressShown = press;
			Image image = m_DragTrans.GetComponent<Image>();
			if (press)
			{
				m_NormalScale = m_DragTrans.localScale;
				if (pressScale.Used)
				{
					m_DragTrans.localScale = m_NormalScale * m_PressScale;
				}
				if (pressSprite.Used && m_PressSprite != null && image != null)
				{
					m_NormalSprite = image.sprite;
					image.sprite = m_PressSprite;
				}
			}
			else
			{
				// A scale the game set meanwhile (a pill swallowed to 0) stays.
				if (pressScale.Used && m_DragTrans.localScale == m_NormalScale * m_PressScale)
				{
					m_DragTrans.localScale = m_NormalScale;
				}
				if (image != null && m_PressSprite != null && image.sprite == m_PressSprite)
				{
					image.sprite = m_NormalSprite;
					m_NormalSprite = null;
				}
			}
		}

		protected virtual void OnCCDragStart(PointerEventData eventData)
		{
			if (m_InDrag)
			{
				return;
			}
			m_InDrag = true;
			LeanTween.cancel(m_DragTrans.gameObject);
			m_StartLocalPos = m_DragTrans.localPosition;
		}

		protected virtual void OnCCDragMove(PointerEventData eventData)
		{
			if (m_InDrag && eventData != null)
			{
				m_DragTrans.position = CCTool.GetScreenToUIWorldPos(eventData.position);
			}
		}

		/// <summary>
		/// Called with null to end a drag from code.
		/// </summary>
		protected virtual void OnCCDragEnd(PointerEventData eventData)
		{
			StopDrag(eventData);
		}

		/// <summary>
		/// Slides the tool back to where the drag began (local to its parent by then), then
		/// OnMoveBackFinish.
		/// </summary>
		protected virtual void StopDrag(PointerEventData eventData)
		{
			if (!m_InDrag)
			{
				return;
			}
			m_InDrag = false;
			OnButtonPress(false);
			LeanTween.moveLocal(m_DragTrans.gameObject, m_StartLocalPos, m_MoveBackTime).setOnComplete(OnMoveBackFinish);
		}

		protected virtual void OnMoveBackFinish()
		{
		}
	}
}
