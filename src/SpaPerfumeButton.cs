/*
 * Perfume spray tool: while it is dragged, a progress bar fills at 0.4 per second and the perfume
 * particle follows m_ParticlePos. The bar resets at each drag start, so one continuous drag of 2.5
 * s is needed. Reaching full plays a face effect once. Releasing when full plays the perfume
 * animation and dispatches the category after Perfume.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ZenmeNia;

public class SpaPerfumeButton : SpaDragButton {

	[SerializeField] private Image m_Progress;
	[SerializeField] private Transform m_ParticlePos;
	[SerializeField] private GameObject m_Shadow;
	[SerializeField] private SpaCategory m_category;

	private float m_Amount;

	protected override void OnCCDragStart (PointerEventData eventData) {
		base.OnCCDragStart (eventData);
		if (m_Shadow != null) {
			m_Shadow.SetActive (false);
		}
		SpaData.CharacterControl.SetEyeOpenEnable (false);
		SpaData.CharacterControl.FaceToCamera ();
		SpaData.Instance.canDrag = false;

		m_Amount = 0f;
		m_Progress.fillAmount = m_Amount;
		m_Progress.gameObject.SetActive (true);
		ZenmeNia.TallenorAudio.PlayOnTarget (gameObject, Game.TallenorAudioID.Spa_Perfume, true);
	}

	protected override void OnCCDragMove(PointerEventData eventData) {
		base.OnCCDragMove(eventData);
	}

	protected override void OnCCDragEnd(PointerEventData eventData) {
		base.OnCCDragEnd(eventData);
		if(m_Shadow != null) {
			m_Shadow.SetActive(true);
		}
		m_Progress.gameObject.SetActive (false);
		SpaData.Particle.HidePerfume ();
		SpaData.CharacterControl.SetEyeOpenEnable (true);
		SpaData.Instance.canDrag = true;
		// Exact comparison works because Update clamps m_Amount to exactly 1f.
		if (m_Amount == 1f) {
			SpaData.CharacterControl.spaAnimtion.Play (Game.GameData.Instance.CA_Face_Perfume);
			m_NextSingal.Dispatch (SpaCategory.Perfume.GetNext());
		}
		ZenmeNia.TallenorAudio.StopOnTarget (gameObject);
	}

	private void Update() {
		if (!InDrag) {
			return;
		}
		UpdateParticle ();
		var oldAmount = m_Amount;
		m_Amount += Time.deltaTime * 0.4f;
		m_Amount = Mathf.Clamp (m_Amount, 0f, 1f);
		m_Progress.fillAmount = m_Amount;
		// Fires only on the frame the bar becomes full, not on every later frame of the same drag.
		if (oldAmount < 1f && m_Amount == 1f) {
			SpaData.CharacterControl.PlayFaceEffect ();
		}
	}

	private void UpdateParticle() {
		Vector3 pos = CCTool.GetUIToScreenPos (m_ParticlePos.position);
		SpaData.Particle.ShowPerfume (pos);
	}
}
