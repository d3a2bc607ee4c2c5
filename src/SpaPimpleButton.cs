/*
 * Pimple treatment tool for two categories, PimpleSwab and Pimple, which share the pimple
 * positions from SpaData. Pressing the button sets up the character's main paint kit with this
 * category's layer, the mask pattern and a 32×32 brush. Dragging then raycasts the head; within
 * range of an untreated position, it paints that spot once, records it on the character control
 * and shows its effect. Completion needs seven swab and seven pimple records, and the next signal
 * is dispatched only by the drag that completes it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using ZenmeNia;

public class SpaPimpleButton : SpaDragButton {

	[SerializeField] private GameObject m_Shadow;
	[SerializeField] private SpaCategory m_category;
	[SerializeField] public Texture2D brushMask;
	[SerializeField] public Texture2D canvasMask;
	[SerializeField] public Game.GameAnimatorData animatorData;

	private MeshCollider m_TargetCollider;
	private TallenorMakeupPaintKit m_MainMakeupKit;
	private TallenorMakeupPattern m_Patten;

	private bool m_Finished;

	protected override void Start () {
        
        base.Start ();
		m_TargetCollider = SpaData.CharacterControl.HeadCollider;
		// The pattern is built once from canvasMask and handed to the paint kit on each button
		// press.
		m_Patten = new TallenorMakeupPattern (canvasMask, TallenorMakeupPattern.FillMode.BrushArea);
    }

    protected override void OnButtonPress(bool press)
    {
        base.OnButtonPress(press);
        
        if (press)
        {
            ZenmeNia.TallenorAudio.PlaySound(Game.TallenorAudioID.Button_Click_01, false);
            
            // Paint and the paint helpers use m_MainMakeupKit, which is assigned only here.
            InitMainMakeupKitData();
        }
    }

    private void InitMainMakeupKitData()
    {
        m_MainMakeupKit = SpaData.CharacterControl.MainPaintKit;
		m_MainMakeupKit.SetCurrentCanvasLayer(m_category.GetPaintLayer());
	    m_MainMakeupKit.CurrentPattern = m_Patten;
	    m_MainMakeupKit.CurrentBrush.Size = new Vector2(32, 32);
    }

    protected override void OnCCDragStart (PointerEventData eventData) {
		base.OnCCDragStart (eventData);
		m_Shadow.SetActive (false);
		// Completion state is captured at drag start so drag end can detect a change.
		m_Finished = IsFinished ();
		SpaData.CharacterControl.ShowPimpleGuide (m_category);
		SpaData.CharacterControl.FaceToCamera ();
		SpaData.Instance.canDrag = false;
	}

	protected override void OnCCDragMove(PointerEventData eventData) {
		base.OnCCDragMove(eventData);
		Paint ();
	}

	protected override void OnCCDragEnd(PointerEventData eventData) {
		base.OnCCDragEnd(eventData);
		m_Shadow.SetActive (true);
		SpaData.Instance.canDrag = true;
		if (!m_Finished && IsFinished ()) {
			// Dispatches SpaCategory.Pimple whichever of the two categories this button holds.
			m_NextSingal.Dispatch (SpaCategory.Pimple);
		}
		SpaData.CharacterControl.HidePimpleGuide ();
	}

	private void Paint() {
		Vector3 screenPos = CCTool.GetUIToScreenPos (m_Icon.transform.position);
		RaycastHit hit = CCCollider.GetColliderHit (m_TargetCollider, screenPos);
		if(hit.collider != null) {
			var previousFinished = IsFinished ();
			if (m_category == SpaCategory.PimpleSwab) {
				PaintSwab (hit.textureCoord, screenPos);
			}
			if (m_category == SpaCategory.Pimple) {
				PaintZhen (hit.textureCoord, screenPos);
			}
			// Checked before and after the stroke so the face effect plays only on the completing
			// hit.
			if (!previousFinished && IsFinished ()) {
				SpaData.CharacterControl.PlayFaceEffect ();
			}
		}
	}

	private void PaintZhen(Vector2 pTargetPos, Vector3 screenPos) {
		var numOfCircles = SpaData.Instance.m_PimplePos.Length;
		for (int i = 0; i < numOfCircles; i++) {
			if (SpaData.CharacterControl.ContainsPimpleZhen (i)) {
				continue;
			}
			Vector2 point = SpaData.Instance.m_PimplePos [i];
			// A squared UV distance under 0.001 means within about 0.032 of the point. The paint
			// is stamped at the stored point, not at the hit, and the loop stops at the first
			// match.
			if (Vector2.SqrMagnitude (point - pTargetPos) < 0.001f) {
				TallenorAudio.PlaySound (Game.TallenorAudioID.Spa_Pimple, false);
				m_MainMakeupKit.Paint (point);
		        m_MainMakeupKit.PaintEnd();
                SpaData.CharacterControl.AddPimple(i);
				SpaData.Instance.m_CharacterControl.spaAnimtion.Play (Game.GameData.Instance.CA_Face_Pain);
				SpaData.CharacterControl.ShowPimpleGuide (m_category);
				CheckSomePimpleFinish (i);
				break;
			}
		}
	}

    private void PaintSwab(Vector2 pTargetPos, Vector3 screenPos)
    {
		var numOfCircles = SpaData.Instance.m_PimplePos.Length;
		for (int i = 0; i < numOfCircles; i++) {
			// Indices the character control already reports as swabbed are skipped.
			if (SpaData.CharacterControl.ContainsPimpleSwab (i)) {
				continue;
			}
			Vector2 point = SpaData.Instance.m_PimplePos [i];
			if (Vector2.SqrMagnitude (point - pTargetPos) < 0.001f) {
				TallenorAudio.PlaySound (Game.TallenorAudioID.Spa_PimpleSwab, false);
				m_MainMakeupKit.Paint (point);
		        m_MainMakeupKit.PaintEnd();
		        SpaData.CharacterControl.AddPimpleSwab(i);
				SpaData.CharacterControl.ShowPimpleGuide (m_category);
				CheckSomePimpleFinish (i);
				break;
			}
		}
    }

	private void CheckSomePimpleFinish(int pIndex) {
		SpaData.CharacterControl.ShowEffect(pIndex);
	}

	private bool IsFinished() {
		if (SpaData.CharacterControl.m_PimpleSwabData.Count == 7 && SpaData.CharacterControl.m_PimpleData.Count == 7) {
			return true;
		}
		return false;
	}
}
