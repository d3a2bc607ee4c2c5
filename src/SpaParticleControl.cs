/*
 * Places particle effects at screen positions by converting them to world space through the Camera
 * on this object, and registers itself in SpaData on start. Pimple bursts use depth 3.2. Steam and
 * perfume use depth 1, are started only when not already running, and otherwise just follow the
 * given position.
 */
using UnityEngine;

public class SpaParticleControl : MonoBehaviour {

	[SerializeField] private ParticleSystem m_pimple;
	[SerializeField] private ParticleSystem m_Steam;
	[SerializeField] private ParticleSystem m_Perfume;

	private Camera m_Camera;
	private bool InShowSteam;

	private void Start () {
		SpaData.Instance.m_Particle = this;
		m_Camera = GetComponent<Camera> ();
	}

	public void ShowPimple(Vector3 screenPos) {
		Vector3 pos = screenPos;
		pos.z = 3.2f;
		m_pimple.transform.position = m_Camera.ScreenToWorldPoint (pos);
		m_pimple.Play ();
	}

	public void ShowSteam(Vector3 screenPos) {
		Vector3 pos = screenPos;
		pos.z = 1f;
		m_Steam.transform.position = m_Camera.ScreenToWorldPoint (pos);
		if (!InShowSteam) {
			InShowSteam = true;
			m_Steam.Play ();
		}
	}

	public void HideSteam() {
		m_Steam.Stop ();
		InShowSteam = false;
	}

	public void ShowPerfume(Vector3 screenPos) {
		Vector3 pos = screenPos;
		pos.z = 1f;
		m_Perfume.transform.position = m_Camera.ScreenToWorldPoint (pos);
		if (!m_Perfume.isPlaying) {
			m_Perfume.Play ();
		}
	}

	public void HidePerfume() {
		m_Perfume.Stop ();
	}
}
