/*
 * Two button subclasses for the dance scene. GameDanceShowSkillButton switches between a star and
 * a gray star icon and forwards press and click to the base only while enabled.
 * GameDanceNextButton's Show plays a sound, an elastic pop-in followed by a looping pulse,
 * particles and an optional tip. Hide stops those tweens, and InShow makes repeated Show or Hide
 * calls do nothing.
 */
using TabTale;
using UnityEngine;
using ZenmeNia;
using UnityEngine.UI;

namespace Game
{
	/// <summary>
	/// 分数显示按钮
	/// </summary>
	public class GameDanceShowSkillButton : TallenorUINormalButton
	{
		private bool m_Enable;

		[SerializeField]
		private Image m_Icon;

		public void ChangeButtonStatus(bool enable)
		{
			m_Enable = enable;

			if(m_Enable)
			{
				TallenorSprite.SetSprite(m_Icon, "star", false);
			}
			else
			{
				TallenorSprite.SetSprite(m_Icon, "star_gray", false);
			}
		}

		protected override void OnButtonPress (bool press)
		{
			if(m_Enable)
			{
				base.OnButtonPress (press);
			}
		}

		protected override void OnClick ()
		{
			if(m_Enable)
			{
				base.OnClick ();
			}
		}
	}

	public class GameDanceNextButton : TallenorUINormalButton
	{
		[HideInInspector]
		public bool InShow;

		[SerializeField]
		private ParticleSystem m_ParticleSystem;

		[SerializeField]
		private GameObject m_Tip;

		/// <summary>
		/// int.MaxValue marks "no tween recorded"; the stored IDs let a restart or stop cancel the
		/// running tweens.
		/// </summary>
		private int m_loopID = int.MaxValue;
		private int m_scaleID = int.MaxValue;

		protected override void OnClick ()
		{
			base.OnClick ();
			// Any click also hides the tip.
			HideTip ();
		}

		private void PlayPingpong()
		{
			// Scale starts at zero so the elastic tween grows the button from nothing; earlier
			// tweens are cancelled so restarts do not stack.
			transform.localScale = Vector3.zero;

			if (m_loopID != int.MaxValue)
			{
				LeanTween.cancel(gameObject, m_loopID);
			}
			if(m_scaleID != int.MaxValue)
			{
				LeanTween.cancel(gameObject, m_scaleID);
			}
			m_scaleID = LeanTween.scale(gameObject, Vector3.one, 0.8f).setEase(LeanTweenType.easeOutElastic).setOnComplete(()=>{
				// The endless 1.0–1.1 pulse starts only after the pop-in completes, and its ID
				// replaces the placeholder.
				m_loopID = LeanTween.scale (gameObject, Vector3.one*1.1f, 1f).setLoopPingPong ().uniqueId;
			}).uniqueId;
			m_ParticleSystem.Play();
		}

		private void StopPingpong()
		{
			// Restores full scale so a later Show or a visible state does not keep a mid-pulse
			// size.
			transform.localScale = Vector3.one;

			if (m_loopID != int.MaxValue)
			{
				LeanTween.cancel(gameObject, m_loopID);
			}
			if(m_scaleID != int.MaxValue)
			{
				LeanTween.cancel(gameObject, m_scaleID);
			}
		}

		public void Show()
		{
			if (InShow) return;
			InShow = true;
			gameObject.SetActive(true);
			TallenorAudio.PlaySound (TallenorAudioID.Dance_CoinsBling);
			PlayPingpong();
			ShowTip ();
		}

		public void ShowTip()
		{
			if (m_Tip != null) {
				m_Tip.SetActive (true);
			}
		}

		public void HideTip()
		{
			if (m_Tip != null) {
				m_Tip.SetActive (false);
			}
		}

		public void Hide()
		{
			if (!InShow) return;
			InShow = false;
			StopPingpong();
			gameObject.SetActive(false);
		}
	}
}
