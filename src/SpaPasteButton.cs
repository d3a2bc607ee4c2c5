/*
 * Draggable patch with a three-state cycle. In Paste state, releasing it flies it to the nearest
 * cucumber position from SpaData, reparents it beside the plant control and raises
 * onPasteFinished. PrepareRemove switches to Remove state and starts blinking the icon. The next
 * release stops the blink, flies the patch into the given tray slot and raises onRemoveFinished.
 * Freeze, set at the start of both moves, ignores all pointer input.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ZenmeNia;

public class SpaPasteButton : MonoBehaviour,IPointerDownHandler,IPointerUpHandler,IDragHandler {

	private enum Status {
		Paste,
		Remove,
		Freeze
	}

	private Status m_Status;

	public Action<SpaPasteButton> onPasteFinished;
	public Action<SpaPasteButton> onRemoveFinished;

	[SerializeField] private float m_TargetScale = 1f;
	[SerializeField] private float m_TrayScale = 0.6f;
	[SerializeField] private float m_DragScale = 1.1f;
	[SerializeField] private float m_AutoMoveSpeed = 1f;

	[SerializeField] private Image m_IconImage;
	private SpaPlantControl m_PlantControl;
	private Transform m_OriginParent;
	private Transform m_TrayPosTrans;

	private Coroutine m_WaitCoroutine;

	private void Start () {
		m_Status = Status.Paste;
		m_OriginParent = transform.parent;
		m_PlantControl = GetComponentInParent<SpaPlantControl> ();
	}

	public void OnPointerDown(PointerEventData eventData) {
		if (!CanTouch) {
			return;
		}
		transform.localScale = Vector3.one * m_DragScale;
		SpaData.CharacterControl.SetEyeOpenEnable (false);
		SpaData.CharacterControl.FaceToCamera ();
		SpaData.Instance.canDrag = false;
		SpaData.Instance.isPasteMask = true;
	}

	public void OnPointerUp(PointerEventData eventData) {
		if (!CanTouch) {
			return;
		}
		switch (m_Status) {
		case Status.Paste:
			StartCoroutine (Paste ());
			break;
		case Status.Remove:
			StartCoroutine (Remove ());
			break;
		}
	}

	public void OnDrag(PointerEventData eventData) {
		if (!CanTouch) {
			return;
		}
		transform.position = CCTool.GetScreenToUIWorldPos (eventData.position);

	}

	private bool CanTouch {
		get {
			return m_Status != Status.Freeze;
		}
	}

	private IEnumerator MoveIconTo(Vector3 pos){
		LeanTween.cancel(gameObject);
		// 300 local units at speed 1 give 0.3 s; the wait matches the tween length.
		float moveTime = Vector3.Distance(transform.localPosition, pos) * 0.001f / m_AutoMoveSpeed;
		LeanTween.moveLocal (gameObject, pos, moveTime).setEase (LeanTweenType.easeInOutQuad);
		yield return new WaitForSeconds(moveTime);
	}

	private IEnumerator Paste() {
		// Stays frozen after pasting until PrepareRemove sets Remove state.
		m_Status = Status.Freeze;
		// Reparenting back to the original parent first means the nearest-position lookup and the
		// tween both work in that parent's local coordinates.
		transform.SetParent (m_OriginParent);
		Vector3 pos =  SpaData.Instance.GetCucumberNearPos (transform.localPosition);
		yield return StartCoroutine (MoveIconTo (pos));
		transform.SetParent (m_PlantControl.transform.parent);
		transform.localScale = Vector3.one * m_TargetScale;
		TallenorAudio.PlaySound (Game.TallenorAudioID.Button_Click_01,false);
		if (onPasteFinished != null) {
			onPasteFinished (this);
		}
	}

	private IEnumerator Remove() {
		
		// Stopping the blink and re-enabling the image keeps the icon from being left hidden
		// mid-blink.
		if (m_Status == Status.Remove && m_WaitCoroutine != null) {
			StopCoroutine (m_WaitCoroutine);
			m_WaitCoroutine = null;
			m_IconImage.enabled = true;
		}
		// After this, only PrepareRemove changes the state again.
		m_Status = Status.Freeze;

		transform.SetParent (m_TrayPosTrans);
		yield return StartCoroutine (MoveIconTo (Vector3.zero));
		transform.localScale = Vector3.one * m_TrayScale;
		if (onRemoveFinished != null) {
			onRemoveFinished (this);
		}
	}

	public void PrepareRemove(Transform posTrans) {
		m_TrayPosTrans = posTrans;
		m_Status = Status.Remove;
		m_WaitCoroutine = StartCoroutine (PromptForRemove ());
	}

	private IEnumerator PromptForRemove () {
		// The first toggle is delayed by 0.5 s; after that the image toggles every 0.5 s until
		// Remove stops it.
		yield return new WaitForSeconds (0.5f);
		while (true) {
			m_IconImage.enabled = !m_IconImage.enabled;
			yield return new WaitForSeconds (0.5f);
		}
	}
}
