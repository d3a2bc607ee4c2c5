using Game;
using TabTale;
using UnityEngine;

namespace ZenmeNia
{
	/// <summary>
	/// Base of every popup opened by TallenorMainController.ShowPopup. On Start it runs Init, then
	/// ShowPopup (m_ScaleParent scales in over mNormalAniTime) and OnShowFinished. Its own buttons
	/// come in as OnButtonClickWithButtonId or OnButtonClickWithButtonName; the device back key
	/// closes it. CloseBtnClick scales it out, then ClosePopup removes it and dispatches
	/// TallenorPopupClosedSignal with m_PopupKey. A popup with no script of its own uses it as is.
	/// </summary>
	public class TallenorGenericPopupBase : GameView, IBackButtonListener
	{
		public GameObject m_ScaleParent;

		/// <summary>
		/// The key listeners match when the popup has closed.
		/// </summary>
		public string m_PopupKey = string.Empty;

		protected float mNormalAniTime = 0.3f;

		private bool m_Closing = false;

		[Inject]
		public TallenorUIButtonClickSignal uiButtonClickSignal { get; set; }

		[Inject]
		public TallenorPopupClosedSignal popupClosedSignal { get; set; }

		[Inject]
		public IBackButtonService backButtonService { get; set; }

		protected override void Start()
		{
			base.Start();
			Init();
			ShowPopup();
		}

		protected virtual void Init()
		{
		}

		protected virtual void ShowPopup()
		{
			m_ScaleParent.transform.localScale = Vector3.zero;
			LeanTween.scale(m_ScaleParent, Vector3.one, mNormalAniTime).setIgnoreTimeScale(true).setOnComplete(OnShowFinished);
		}

		protected virtual void OnShowFinished()
		{
		}

		/// <summary>
		/// Starts closing; a second call while closing does nothing.
		/// </summary>
		protected virtual void CloseBtnClick()
		{
			if (m_Closing)
			{
				return;
			}
			m_Closing = true;
			LeanTween.cancel(m_ScaleParent);
			LeanTween.scale(m_ScaleParent, Vector3.zero, mNormalAniTime).setIgnoreTimeScale(true).setOnComplete(ClosePopup);
		}

		protected virtual void ClosePopup()
		{
			Clean();
			AppModalView modalView = GetComponent<AppModalView>();
			if (modalView != null)
			{
				modalView.Close();
			}
			else
			{
				Destroy(gameObject);
			}
			popupClosedSignal.Dispatch(m_PopupKey);
		}

		protected virtual void Clean()
		{
		}

		protected override void AddListeners()
		{
			base.AddListeners();
			uiButtonClickSignal.AddListener(OnUIButtonClick);
			backButtonService.AddListener(this);
		}

		protected override void RemoveListeners()
		{
			uiButtonClickSignal.RemoveListener(OnUIButtonClick);
			backButtonService.RemoveListener(this);
			base.RemoveListeners();
		}

		public bool HandleBackButtonPress()
		{
			return OnBackButtonPress();
		}

		/// <summary>
		/// Closes the popup; true, the press is handled.
		/// </summary>
		protected virtual bool OnBackButtonPress()
		{
			CloseBtnClick();
			return true;
		}

		/// <summary>
		/// Only the popup's own buttons, and none while it closes.
		/// </summary>
		protected virtual void OnUIButtonClick(TallenorUINormalButton button)
		{
			if (m_Closing || !button.transform.IsChildOf(transform))
			{
				return;
			}
			if (button.UseButtonID)
			{
				OnButtonClickWithButtonId(button.ButtonID);
			}
			else
			{
				OnButtonClickWithButtonName(button.name);
			}
		}

		/// <summary>
		/// Popup_Close closes the popup.
		/// </summary>
		protected virtual void OnButtonClickWithButtonId(TallenorUIButtonID buttonID)
		{
			if (buttonID == TallenorUIButtonID.Popup_Close)
			{
				CloseBtnClick();
			}
		}

		protected virtual void OnButtonClickWithButtonName(string buttonName)
		{
		}
	}
}
