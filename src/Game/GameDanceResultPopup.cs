/*
 * Plays a results animation once the popup has finished showing. Three bars fill and the fan count
 * and score count up; then the level labels are set and one or two trophies pop in. All values are
 * random draws, not read from game state.
 */
using UnityEngine;
using System.Collections;
using ZenmeNia;
using UnityEngine.UI;
namespace Game 
{
	public class GameDanceResultPopup : TallenorGenericPopupBase
	{
		[SerializeField]
		private Image m_StyleImage;				//候补
		[SerializeField]
		private Text m_StyleLV;					//候补
		[SerializeField]
		private Image m_FitnessImage;			//候补
		[SerializeField]
		private Text m_FitnessLV;				//候补
		[SerializeField]
		private Image m_HiphopImage;			//候补
		[SerializeField]
		private Text m_HiphopLV;				//候补
		[SerializeField]
		private Text m_FansNum;					//候补
		[SerializeField]
		private Text m_ScoreNum;				//候补
		[SerializeField]
		private GameObject[] m_Trophies;

		protected override void Init(){
			base.Init();
		}
		protected override void OnShowFinished(){
			base.OnShowFinished ();
			StartCoroutine(ShowEffect());
		}

		IEnumerator ShowEffect()
		{
			// Each tween runs 0.5 s from 0 to its own random target, and all five start together.
			// The wait below lets them finish before the labels change.
			LeanTween.value(gameObject, (float value) =>
				{
					m_StyleImage.fillAmount = value;
				},
				0,
				Random.Range(0, 1f),
				0.5f
				);
			LeanTween.value(gameObject, (float value) =>
				{
					m_FitnessImage.fillAmount = value;
				},
				0,
				Random.Range(0, 1f),
				0.5f
			);
			LeanTween.value(gameObject, (float value) =>
				{
					m_HiphopImage.fillAmount = value;
				},
				0,
				Random.Range(0, 1f),
				0.5f
				);
			LeanTween.value(gameObject, (float value) =>
				{
					m_FansNum.text = value.ToString();
				},
				0,
				Random.Range(0, 10000),
				0.5f
				);
			LeanTween.value(gameObject, (float value) =>
				{
					m_ScoreNum.text = "+" + value.ToString();
				},
				0,
				Random.Range(0, 1000),
				0.5f
				);
			yield return new WaitForSeconds (0.5f);
			m_StyleLV.text = "LV.5";
			m_FitnessLV.text = "LV.5";
			m_HiphopLV.text = "LV.5";
			// The bound Random.Range(1, 3) is drawn again on every loop check and returns 1 or 2.
			// The first trophy therefore always appears, and a second only if the next draw is 2,
			// so m_Trophies needs at least two entries.
			for (int i = 0; i < Random.Range (1, 3); i++) {
				m_Trophies [i].transform.localScale = Vector3.zero;
				m_Trophies [i].SetActive (true);
				LeanTween.scale (m_Trophies [i], Vector3.one, 0.5f);
				yield return new WaitForSeconds (0.5f);
			}


		}
	}
}
