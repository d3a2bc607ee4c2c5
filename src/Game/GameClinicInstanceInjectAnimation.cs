/*
 * Animates the injector when the coroutine is started. The handle and plug slide down while the
 * liquid drains over two seconds, and then the object shrinks.
 */
using System.Collections;
using UnityEngine;
using TabTale;
using UnityEngine.UI;
using ZenmeNia;

namespace Game
{
	public class GameClinicInstanceInjectAnimation : GameView
	{
		public GameObject m_Handle;

		public GameObject m_Plug;

		public Image m_water;

		private float tTime = 2f;

		public IEnumerator PlayAnim()
		{
			TallenorAudio.PlaySound("sound_effect/doctor_01", false);
			LeanTween.moveLocalY(m_Handle, -8f, tTime);
			LeanTween.moveLocalY(m_Plug, -29.8f, tTime);
			// The liquid fill goes from 0.6 to 0.1 over the same two seconds as the handle and
			// plug moves, so the three motions end together.
			LeanTween.value(m_water.gameObject, delegate(float t)
			{
				m_water.fillAmount = t;
			}, 0.6f, 0.1f, tTime);
			yield return new WaitForSeconds(tTime);
			// The shrink to 0.7 scale is not waited on, so the coroutine finishes about 0.3 s
			// before the shrink does.
			LeanTween.scale(base.gameObject, Vector3.one * 0.7f, 0.3f);
		}
	}
}
