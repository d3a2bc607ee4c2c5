using UnityEngine;

namespace Game
{
	/// <summary>
	/// A button that a scene shows when its activity is finished (the Next button): it pops in
	/// with a scale tween.
	/// </summary>
	public class TallenorUITweenScaleButton : MonoBehaviour
	{
		[SerializeField]
		protected float m_TweenTime = 0.3f;

		public void ShowTweenButton()
		{
			gameObject.SetActive(true);
			transform.localScale = Vector3.zero;
			LeanTween.scale(gameObject, Vector3.one, m_TweenTime).setEase(LeanTweenType.easeOutBack);
		}

		/// <summary>
		/// Keeps the shown button pulsing, to draw the eye.
		/// </summary>
		public void PlayTweenScale()
		{
			LeanTween.scale(gameObject, Vector3.one * 1.1f, m_TweenTime).setEase(LeanTweenType.easeInOutQuad).setLoopPingPong();
		}
	}
}
