/*
 * Fills the thermometer handle from 0.1 to 0.8 over three seconds, and the coroutine ends when the
 * fill does.
 */
using System.Collections;
using TabTale;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
	public class GameClinicInstanceTemperatureAnimation : GameView
	{
		public Image m_Handle;

		private float tTime = 3f;

		public IEnumerator PlayAnim()
		{
			LeanTween.value(m_Handle.gameObject, delegate(float t)
			{
				m_Handle.fillAmount = t;
			}, 0.1f, 0.8f, tTime);
			yield return new WaitForSeconds(tTime);
		}
	}
}
