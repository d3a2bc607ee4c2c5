/*
 * Concealer tool: while dragged over the head collider, it paints the character's main paint kit
 * at the hit texture coordinate and plays a particle effect. Each hit is checked against the
 * target points in SpaData's concealer data. Once every point is marked, the concealer textures
 * are erased, a face effect plays and further painting stops. Releasing after that dispatches the
 * next signal with this button's category, and any release restores the eyes, dragging and the
 * shadow.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using ZenmeNia;

public class SpaConcealerButton : SpaDragButton {

	[SerializeField] private GameObject m_Shadow;
	[SerializeField] public Texture2D brushMask;
	[SerializeField] public Texture2D canvasMask;
	[SerializeField] private ParticleSystem m_Particle;
	[SerializeField] private SpaCategory m_category;

	private MeshCollider m_TargetCollider;
	private TallenorMakeupPaintKit m_MainMakeupKit;
	private bool m_Finished;

	protected override void Start () {
		base.Start ();
		m_TargetCollider = SpaData.CharacterControl.HeadCollider;
		// Target progress is reset whenever this button starts, so earlier concealer hits do not
		// count.
		SpaData.Instance.m_ConcealerData.Clear ();
		m_MainMakeupKit = SpaData.CharacterControl.MainPaintKit;
	}

	protected override void OnCCDragStart (PointerEventData eventData) {
		base.OnCCDragStart (eventData);

		if (m_Shadow != null) {
			m_Shadow.SetActive (false);
		}

		ZenmeNia.TallenorAudio.PlayOnTarget (gameObject, Game.TallenorAudioID.Spa_Concealer, true);
		SpaData.CharacterControl.FaceToCamera ();
		SpaData.CharacterControl.SetEyeOpenEnable (false);
		SpaData.Instance.canDrag = false;
	}

	protected override void OnCCDragMove(PointerEventData eventData) {
		base.OnCCDragMove(eventData);
		if (!m_Finished) {
			Paint ();
		}
	}

	protected override void OnCCDragEnd(PointerEventData eventData) {
		base.OnCCDragEnd(eventData);
		if(m_Shadow != null) {
			m_Shadow.SetActive(true);
		}

		if (m_Finished) {
			m_NextSingal.Dispatch (m_category);
		}
		if (m_Particle.isPlaying) {
			m_Particle.Stop ();
		}
		m_MainMakeupKit.PaintEnd ();
		ZenmeNia.TallenorAudio.StopOnTarget (gameObject);
		SpaData.CharacterControl.SetEyeOpenEnable (true);
		SpaData.Instance.canDrag = true;
	}

	private void Paint() {
		Vector3 screenPos = CCTool.GetUIToScreenPos (m_Icon.transform.position);
		RaycastHit hit = CCCollider.GetColliderHit (m_TargetCollider, screenPos);
		if(hit.collider != null) {
			m_MainMakeupKit.Paint (hit.textureCoord);
			CheckHitOverPos (hit.textureCoord);
			if (!m_Particle.isPlaying) {
				m_Particle.Play ();
			}
		} else {
			m_MainMakeupKit.PaintEnd ();
			m_Particle.Stop ();
		}
	}

	private void CheckHitOverPos(Vector2 pTargetPos) {
		SpaItemData data = SpaData.Instance.m_ConcealerData;
		bool hadFinished = data.IsAllFinished();
		if (hadFinished) {
			return;
		}
		var points = data.m_PosData;
		for (int i = 0; i < points.Count; i++) {
			// The test uses squared UV distance: 0.002f * 2 = 0.004, so a hit within about 0.063
			// of a point marks it; only the first matching point is marked per call.
			if (Vector2.SqrMagnitude (points [i] - pTargetPos) < 0.002f * 2) {
				data.AddFinished (i);
				if (!hadFinished && data.IsAllFinished ()) {
					m_Finished = true;
					SpaData.CharacterControl.EraseTextures (SpaCategory.Concealer);
					SpaData.CharacterControl.PlayFaceEffect ();
				}
				break;
			}
		}
	}
}
