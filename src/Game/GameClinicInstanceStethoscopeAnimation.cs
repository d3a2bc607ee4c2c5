/*
 * Plays the stethoscope reading. It slides in the heartbeat panel, sweeps a wave three times while
 * popping in one heart per sweep, then slides the panel back out. Each phase is awaited, so
 * callers can yield on PlayAnim.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TabTale;

namespace Game
{
	public class GameClinicInstanceStethoscopeAnimation : GameView
	{
		[Inject]
		public SoundManager soundManager { get; set; }

		public GameObject heartBeatParentObj;

		public Image waveImg;

		public GameObject[] hearts;

		public float speed;

		public IEnumerator PlayAnim()
		{
			LeanTween.moveLocalX(heartBeatParentObj, 400f, 0.5f);
			waveImg.fillAmount = 0f;
			yield return new WaitForSeconds(0.5f);
			int pHeartBeatingNum = 0;
			// hearts must hold at least three entries, one per beat.
			while (pHeartBeatingNum < 3)
			{
				while (waveImg.fillAmount < 1f)
				{
					// speed must be positive or the sweep never reaches 1. With speed 2, each
					// sweep takes about half a second.
					waveImg.fillAmount += Time.deltaTime * speed;
					// The zero-scale check starts the pop only once per heart, because after the
					// first frame the tween has already grown it past zero.
					if (waveImg.fillAmount >= 0.9f && hearts[pHeartBeatingNum].transform.localScale.x == 0f)
					{
						LeanTween.scale(hearts[pHeartBeatingNum], Vector3.one, 0.03f);
					}
					yield return new WaitForEndOfFrame();
				}
				waveImg.fillAmount = 0f;
				pHeartBeatingNum++;
				ZenmeNia.TallenorAudio.PlaySound("sound_effect/doctor_04", false);
			}
			LeanTween.moveLocalX(heartBeatParentObj, 0f, 0.5f);
			yield return new WaitForSeconds(0.5f);
		}
	}
}
