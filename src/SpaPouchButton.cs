/*
 * Under-eye pouch tool: while dragged over the head collider, it paints the main paint kit at
 * every hit point and shows the pouch guide. Each hit near an unfinished target in SpaData's pouch
 * data marks that target. When all are marked, the pouch textures are erased, a face effect plays
 * and painting stops. Releasing restores the eyes and dragging, plays the standby loop animation
 * and hides the guide; once finished, it also dispatches the next signal with this button's
 * category.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using ZenmeNia;

public class SpaPouchButton : SpaDragButton {
	[SerializeField] private GameObject m_Shadow;
	[SerializeField] public Texture2D brushMask;
	[SerializeField] public Texture2D canvasMask;

	[SerializeField] private SpaCategory m_category;

	private Collider m_TargetCollider;
	private TallenorMakeupPaintKit m_MainMakeupKit;
	private bool m_Finished;

	protected override void Start () {
		base.Start ();
		m_TargetCollider = SpaData.CharacterControl.HeadCollider;
		// Target progress starts empty each time this button starts.
		SpaData.Instance.m_PouchData.Clear ();
		m_MainMakeupKit = SpaData.CharacterControl.MainPaintKit;
	}

	protected override void OnCCDragStart (PointerEventData eventData) {
		base.OnCCDragStart (eventData);

		if (m_Shadow != null) {
			m_Shadow.SetActive (false);
		}
		SpaData.CharacterControl.FaceToCamera ();
		SpaData.CharacterControl.SetEyeOpenEnable (false);
		SpaData.Instance.canDrag = false;
		SpaData.CharacterControl.ShowPouchGuide ();

		ZenmeNia.TallenorAudio.PlayOnTarget (gameObject, Game.TallenorAudioID.Spa_Pouch, true);
	}

	protected override void OnCCDragMove(PointerEventData eventData) {
		base.OnCCDragMove(eventData);
		if (!m_Finished) {
			Paint ();
		}
	}

	protected override void OnCCDragEnd(PointerEventData eventData) {
		base.OnCCDragEnd(eventData);
		SpaData.Instance.canDrag = true;
		SpaData.CharacterControl.SetEyeOpenEnable (true);
		SpaData.CharacterControl.spaAnimtion.Play (Game.GameData.Instance.CA_Spa_Standby_Loop);

		if (m_Shadow != null) {
			m_Shadow.SetActive(true);
		}

		if (m_Finished) {
			m_NextSingal.Dispatch (m_category);
		}
		ZenmeNia.TallenorAudio.StopOnTarget (gameObject);
		m_MainMakeupKit.PaintEnd ();
		SpaData.CharacterControl.HidePouchGuide ();
	}

	private void Paint() {
		Vector3 screenPos = CCTool.GetUIToScreenPos (m_Icon.transform.position);
		RaycastHit hit = CCCollider.GetColliderHit (m_TargetCollider, screenPos);
		if(hit.collider != null) {
			PaintPouch (hit.textureCoord);
		} else {
			// Off the head, PaintEnd is called just as on release.
			m_MainMakeupKit.PaintEnd ();
		}
	}

	private void PaintPouch(Vector2 pTargetPos) {
		SpaItemData data = SpaData.Instance.m_PouchData;
		bool hadFinished = data.IsAllFinished();
		if (hadFinished) {
			return;
		}

		// Painting happens at every hit, not only near targets, so the brush follows the drag.
		m_MainMakeupKit.Paint (pTargetPos);
		var numOfCircles = data.m_PosData.Count;
		for (int i = 0; i < numOfCircles; i++) {
			if (data.IsFinished(i)) {
				continue;
			}
			Vector2 point = SpaData.Instance.m_PouchData.m_PosData [i];
			// A squared UV distance under 0.0005 means within about 0.022 of a target; only the
			// first unfinished match is marked per hit.
			if (Vector2.SqrMagnitude (point - pTargetPos) < 0.0005f) {
				data.AddFinished (i);
				SpaData.CharacterControl.ShowPouchGuide ();
				if (!hadFinished && data.IsAllFinished ()) {
					m_Finished = true;
					SpaData.CharacterControl.EraseTextures (SpaCategory.Pouch);
					SpaData.CharacterControl.PlayFaceEffect ();
				}
				break;
			}
		}
	}
}
