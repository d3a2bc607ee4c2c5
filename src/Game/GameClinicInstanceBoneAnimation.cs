/*
 * Plays the bone tool's effect. A looping sound runs on the object while it is enabled, and
 * PlayAnim blinks a marker three times.
 */
using System.Collections;
using UnityEngine;
using ZenmeNia;

namespace Game
{
	public class GameClinicInstanceBoneAnimation : MonoBehaviour
	{
		[SerializeField]
		private GameObject m_Point;

		public IEnumerator PlayAnim()
		{
			// Each pass shows the marker for 0.15 s and hides it for 0.15 s, with one sound per
			// pass, so the whole blink takes 0.9 s.
			for (int i = 0; i < 3; i++)
			{
				TallenorAudio.PlaySound("sound_effect/doctor_07", false);
				m_Point.SetActive(true);
				yield return new WaitForSeconds(0.15f);
				m_Point.SetActive(false);
				yield return new WaitForSeconds(0.15f);
			}
		}

		private void OnEnable()
		{
			TallenorAudio.PlayOnTarget(gameObject, "sound_effect/doctor_06", true);
		}

		private void OnDisable()
		{
			TallenorAudio.StopOnTarget(gameObject);
		}
	}
}
