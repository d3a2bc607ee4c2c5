using System.Collections;
using Game;
using TabTale;
using UnityEngine;

namespace ZenmeNia
{
	/// <summary>
	/// Base of every scene manager. Its Start runs initScene, initCharacter and initUI (a
	/// subclass's Start finds them done after base.Start), a frame later OnLoadingFinished and
	/// PlayStart; leaving the scene runs
	/// PlayEnd, Clear and the clean steps in the opposite order. UI buttons of the scene come in as
	/// OnButtonClickWithButtonId or OnButtonClickWithButtonName.
	/// </summary>
	public abstract class TallenorGenericSceneBase : GameView, IBackButtonListener
	{
		public TallenorSceneID m_SceneID;

		[Inject]
		public GameGlobalData GlobalData { get; set; }
		[Inject]
		public TallenorUIButtonClickSignal uiButtonClickSignal { get; set; }

		[Inject]
		public IBackButtonService backButtonService { get; set; }

		protected TallenorMainController m_MainController;

		protected override void Awake()
		{
			m_MainController = TallenorMainController.Instance;
			base.Awake();
		}

		protected override void Start()
		{
			base.Start();
			m_MainController.SetCurScene(this);
			StartCoroutine(LoadScene());
		}

		/// <summary>
		/// The first scene is loaded by the engine, not entered, so it records its own id.
		/// </summary>
		private IEnumerator LoadScene()
		{
			m_MainController.TouchEnable = false;
			if (GlobalData.CurSceneID != m_SceneID)
			{
				GlobalData.FrontSceneID = GlobalData.CurSceneID;
				GlobalData.CurSceneID = m_SceneID;
			}
			initScene();
			initCharacter();
			initUI();
			yield return null;
			OnLoadingFinished();
			PlayStart();
			m_MainController.TouchEnable = true;
		}

		/// <summary>
		/// Runs the leave steps; the main controller calls it before the next scene loads.
		/// </summary>
		public void LeaveScene()
		{
			PlayEnd();
			Clear();
			cleanCharacter();
			cleanUI();
			cleanScene();
		}

		protected virtual void initScene()
		{
		}

		protected virtual void initCharacter()
		{
		}

		protected virtual void initUI()
		{
		}

		protected virtual void OnLoadingFinished()
		{
		}

		protected virtual void PlayStart()
		{
		}

		protected virtual void PlayEnd()
		{
		}

		public virtual void Clear()
		{
		}

		protected virtual void cleanCharacter()
		{
		}

		protected virtual void cleanUI()
		{
		}

		protected virtual void cleanScene()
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
		/// Answers the device back key; true when the scene handled it.
		/// </summary>
		protected virtual bool OnBackButtonPress()
		{
			return false;
		}

		/// <summary>
		/// While a popup is open its mask keeps the scene's own buttons from being pressed, and
		/// its id buttons (Common_Ok, Popup_Close...) are the popup's business; its named ones
		/// reach the scene too (the gym hears its difficulty popup's Easy, the map the profile
		/// card's switchrole).
		/// </summary>
		private void OnUIButtonClick(TallenorUINormalButton button)
		{
			if (TallenorMainController.isPopupShowing && (button.UseButtonID || button.GetComponentInParent<AppModalView>() == null))
			{
				return;
			}
			if (button.UseButtonID)
			{
				OnButtonClickWithButtonId(button, button.ButtonID);
			}
			else
			{
				OnButtonClickWithButtonName(button, button.name);
			}
		}

		protected virtual void OnButtonClickWithButtonId(TallenorUINormalButton button, TallenorUIButtonID buttonID)
		{
		}

		protected virtual void OnButtonClickWithButtonName(TallenorUINormalButton button, string buttonName)
		{
		}
	}
}
