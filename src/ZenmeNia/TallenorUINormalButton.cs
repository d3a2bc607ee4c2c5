using TabTale;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ZenmeNia
{
	/// <summary>
	/// The framework's UI button. A press shows the press feedback (sprite and scale), a click calls
	/// OnClick, whose base dispatches the shared TallenorUIButtonClickSignal with this button, so
	/// scenes and popups hear it by ButtonID (UseButtonID) or by name. Nothing reacts while
	/// IsTouchEnabled is false (TallenorMainController.Instance.TouchEnable off) or handleClick is
	/// false.
	/// </summary>
	public class TallenorUINormalButton : GameView, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
	{
		[SerializeField]
		protected TallenorUIButtonID m_ButtonID = TallenorUIButtonID.None;

		[SerializeField]
		protected bool m_UseButtonID = false;

		/// <summary>
		/// Key that listeners match; empty means the object's name.
		/// </summary>
		[SerializeField]
		protected string m_ButtonKey = string.Empty;

		/// <summary>
		/// Shown on the button's Image while pressed; null keeps the normal sprite.
		/// </summary>
		[SerializeField]
		protected Sprite m_PressSprite = null;

		/// <summary>
		/// Scale factor while pressed; 1 leaves the scale alone.
		/// </summary>
		[SerializeField]
		protected float m_PressScale = 1f;

		private bool m_HandleClick = true;

		private bool m_IsPressed = false;

		/// <summary>
		/// True while the press feedback is applied, so a release without a press changes nothing.
		/// </summary>
		private bool m_PressShown = false;

		private Sprite m_NormalSprite = null;

		private Vector3 m_NormalScale = Vector3.one;

		[Inject]
		public TallenorUIButtonClickSignal uiButtonClickSignal { get; set; }

		public TallenorUIButtonID ButtonID
		{
			get
			{
				return m_ButtonID;
			}
			set
			{
				m_ButtonID = value;
			}
		}

		public bool UseButtonID
		{
			get
			{
				return m_UseButtonID;
			}
			set
			{
				m_UseButtonID = value;
			}
		}

		public string ButtonKey
		{
			get
			{
				return string.IsNullOrEmpty(m_ButtonKey) ? name : m_ButtonKey;
			}
			set
			{
				m_ButtonKey = value;
			}
		}

		/// <summary>
		/// False blocks clicks on this button only (e.g. while the map switches the dancer).
		/// </summary>
		public bool handleClick
		{
			get
			{
				return m_HandleClick;
			}
			set
			{
				m_HandleClick = value;
			}
		}

		/// <summary>
		/// False while the framework has turned touch off; subclasses add their own conditions.
		/// </summary>
		protected virtual bool IsTouchEnabled
		{
			get
			{
				TallenorMainController controller = ZenmeNia.TallenorMainController.Instance;
				return controller == null || controller.TouchEnable;
			}
		}

		public virtual void OnPointerDown(PointerEventData eventData)
		{
			if (!IsTouchEnabled)
			{
				return;
			}
			m_IsPressed = true;
			OnButtonPress(true);
		}

		public virtual void OnPointerUp(PointerEventData eventData)
		{
			if (!m_IsPressed)
			{
				return;
			}
			m_IsPressed = false;
			OnButtonPress(false);
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (!m_HandleClick || !IsTouchEnabled)
			{
				return;
			}
			OnClick();
		}

		/// <summary>
		/// Dispatches the shared click signal with this button. Overrides that skip the base call
		/// handle the click themselves and are not heard by scenes.
		/// </summary>
		protected virtual void OnClick()
		{
			if (uiButtonClickSignal != null)
			{
				uiButtonClickSignal.Dispatch(this);
			}
		}

		/// <summary>
		/// Press feedback: the press sprite and scale on press, the normal ones on release.
		/// </summary>
		protected virtual void OnButtonPress(bool press)
		{
			if (press == m_PressShown)
			{
				return;
			}
			m_PressShown = press;
			Image image = GetComponent<Image>();
			if (press)
			{
				if (m_PressSprite != null && image != null)
				{
					m_NormalSprite = image.sprite;
					image.sprite = m_PressSprite;
				}
				if (m_PressScale != 1f)
				{
					m_NormalScale = transform.localScale;
					transform.localScale = m_NormalScale * m_PressScale;
				}
			}
			else
			{
				if (m_PressSprite != null && image != null && image.sprite == m_PressSprite)
				{
					image.sprite = m_NormalSprite;
				}
				if (m_PressScale != 1f)
				{
					transform.localScale = m_NormalScale;
				}
			}
		}
	}
}
