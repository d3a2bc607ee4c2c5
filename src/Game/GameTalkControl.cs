/*
 * Shows a speech dialog: a character slides up, then the bubble scales in, with touch input
 * disabled during each animation. Video dialogs show an OK button and a tip, and close when a
 * button keyed "Talk_ok" is clicked. Result dialogs hide the button, count down 3-2-1 in the
 * second text, then close themselves. Closing reverses both animations and dispatches the close
 * signal with the dialog type, so listeners know which dialog ended.
 */
namespace Game
{
	using TabTale;
	using ZenmeNia;
	using System.Collections;
	using UnityEngine;
	using UnityEngine.UI;

	public class GameTalkControl : GameView
	{
		[SerializeField]
		private GameObject m_People;

		[SerializeField]
		private GameObject m_TalkParent;
		[SerializeField]
		private Text m_Talk_01 ;
		[SerializeField]
		private Text m_Talk_02 ;

		[SerializeField]
		private GameObject m_BtnOkObj;
		[SerializeField]
		private GameObject m_Tip;
		private DanceDialogType m_CurDialogType ;

		[Inject]
		public GameTalkDialogCloseSignal talkDialogCloseSignal{ get; set; }

		[Inject]
		public TallenorUIButtonClickSignal uiButtonClickSignal { get; set; } 
	
		/// <summary>
		/// The click listener is added after the base listeners and removed before them, mirroring
		/// registration.
		/// </summary>
		protected override void AddListeners()
		{
			base.AddListeners();
			this.uiButtonClickSignal.AddListener (OnUIButtonClick);
		}

		protected override void RemoveListeners()
		{
			this.uiButtonClickSignal.RemoveListener (OnUIButtonClick);
			base.RemoveListeners();
		}

		/// <summary>
		/// Every UI button click arrives here; only the "Talk_ok" key closes the dialog.
		/// </summary>
		private void OnUIButtonClick(TallenorUINormalButton button)
		{
			if (button.ButtonKey == "Talk_ok") 
			{
				this.HideTalk ();
			}
		}

		public void ShowTalk(string text , DanceDialogType dialogType)
		{
			m_CurDialogType = dialogType;
			m_Talk_01.text = text ;
			// Dialog types other than these two leave the button, second text and tip as they
			// were.
			switch (dialogType)
			{
				case DanceDialogType.DanceDialog_DanceVideo :
					m_BtnOkObj.SetActive(true);
					m_Talk_02.gameObject.SetActive(false);
					m_Tip.gameObject.SetActive (true);
					break;
				case DanceDialogType.DanceDialog_DanceResult :
					m_BtnOkObj.SetActive(false);
					m_Talk_02.text = string.Empty ;
					m_Talk_02.gameObject.SetActive(true);
					m_Tip.gameObject.SetActive (false);
					break;
			}
			StartCoroutine(Show());
		}

		/// <summary>
		/// Touch is re-enabled only after both 0.5 s steps. The result countdown is started as a
		/// separate coroutine, so input returns while it runs.
		/// </summary>
		private IEnumerator Show()
		{
			TallenorMainController.Instance.TouchEnable = false;

			LeanTween.moveLocalY(m_People,160f,0.5f);

			yield return new WaitForSeconds(0.5f);

			TallenorAudio.PlaySound (TallenorAudioID.Button_Click_01, false);
			LeanTween.scale(m_TalkParent,Vector3.one,0.5f).setEase(LeanTweenType.easeOutBack);

			yield return new WaitForSeconds(0.5f);
			if (m_CurDialogType == DanceDialogType.DanceDialog_DanceResult) 
			{
				StartCoroutine (ShowTime ());
			}
			TallenorMainController.Instance.TouchEnable = true;
		}

		/// <summary>
		/// Each tick scales the number from 3x down to 1x over 0.5 s and holds for 1 s, so the
		/// dialog closes itself about 3 s after it appears.
		/// </summary>
		private IEnumerator ShowTime()
		{
			m_Talk_02.text = "3";
			m_Talk_02.transform.localScale = Vector3.one * 3f;
			LeanTween.scale (m_Talk_02.gameObject, Vector3.one, 0.5f).setEase (LeanTweenType.easeOutBack);
			TallenorAudio.PlaySound (TallenorAudioID.Gym_Count, false);
			yield return new WaitForSeconds(1f);

			m_Talk_02.text = "2";
			m_Talk_02.transform.localScale = Vector3.one * 3f;
			LeanTween.scale (m_Talk_02.gameObject, Vector3.one, 0.5f).setEase (LeanTweenType.easeOutBack);
			TallenorAudio.PlaySound (TallenorAudioID.Gym_Count, false);
			yield return new WaitForSeconds(1f);

			m_Talk_02.text = "1";
			m_Talk_02.transform.localScale = Vector3.one * 3f;
			LeanTween.scale (m_Talk_02.gameObject, Vector3.one, 0.5f).setEase (LeanTweenType.easeOutBack);
			TallenorAudio.PlaySound (TallenorAudioID.Gym_Count, false);
			yield return new WaitForSeconds(1f);
			this.HideTalk();
		}

		public void HideTalk()
		{
			StartCoroutine(Hide());
		}

		/// <summary>
		/// The close signal is dispatched only after the bubble has shrunk and the character has
		/// slid back down, and touch returns only after listeners have run.
		/// </summary>
		private IEnumerator Hide()
		{
			m_Tip.gameObject.SetActive (false);
			TallenorMainController.Instance.TouchEnable = false;
			LeanTween.scale(m_TalkParent,Vector3.zero,0.5f).setEase(LeanTweenType.easeInBack);

			yield return new WaitForSeconds(0.5f);
			LeanTween.moveLocalY(m_People,-160f,0.5f);

			yield return new WaitForSeconds(0.6f);
			this.talkDialogCloseSignal.Dispatch (m_CurDialogType);
			TallenorMainController.Instance.TouchEnable = true;
		}
	}
}
