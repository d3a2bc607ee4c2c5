/*
 * Nose strip tool that takes two drags. The first release marks it in use, invokes OnDragEnd and
 * tweens it onto the face at EndPos, then reports OnMoveEnd(this, true). PrepareRemove then fills
 * a progress bar, blocking drags until it is full, and afterwards blinks the icon until the next
 * drag starts. The second release plays the face effect and switches the animation. It then moves
 * the strip back under the given root and reports OnMoveEnd(this, false).
 */
using System.Collections;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ZenmeNia;

public class SpaNosestripButton : SpaDragButton {

	private bool InUsing;
	private Coroutine m_WaitCoroutine;

	[SerializeField] private GameObject m_Shadow;
	[SerializeField] private Image m_ProcessImage;
	[SerializeField] private SpaCategory m_category;

	private float m_Amount;

	/// <summary>
	/// Both callbacks start as empty lambdas, so invoking them with no subscriber does nothing
	/// instead of throwing.
	/// </summary>
	public Action OnDragEnd = () => { };
	public Action<SpaNosestripButton,bool> OnMoveEnd = (button, inUsing) => { };

	private Vector3 EndPos = new Vector3 (-44f, 337f, 0f);

	private float GetProcessBarValue {
		get {
			return m_ProcessImage.gameObject.activeSelf ? m_ProcessImage.fillAmount : 0;
		}
	}

	private bool canDrag = true;
	[SerializeField] private float speed = 1f;
	private float processSpeed = 0.6f;

	protected override void OnCCDragStart (PointerEventData eventData) {
		if (!canDrag) {
			return;
		}
		base.OnCCDragStart (eventData);
		if (m_Shadow != null) {
			m_Shadow.gameObject.SetActive (false);
		}
		SpaData.CharacterControl.FaceToCamera ();
		SpaData.CharacterControl.SetEyeOpenEnable (false);
		SpaData.Instance.canDrag = false;
		if (m_WaitCoroutine != null) {
			StopCoroutine (m_WaitCoroutine);
		}
		m_Icon.gameObject.SetActive (true);
		if (InUsing) {
			TallenorAudio.PlaySound (Game.TallenorAudioID.Spa_NosestripDown, false);
		}
	}

	protected override void OnCCDragMove(PointerEventData eventData) {
		if (!canDrag) {
			return;
		}
		base.OnCCDragMove (eventData);
		// Overwrites the base's startLocalPos with the current position on every move.
		startLocalPos = transform.localPosition;
	}

	protected override void OnCCDragEnd(PointerEventData eventData) {
		if (!canDrag) {
			return;
		}
		base.OnCCDragEnd (eventData);
		if (InUsing) {
			StartCoroutine (Remove ());
		} else {
			InUsing = true;
			OnDragEnd ();
			StartCoroutine (PasteOn ());
		}
	}

	private IEnumerator WaitForRemve(){
		m_ProcessImage.gameObject.SetActive (true);
		canDrag = false;
		// Fill starts from the bar's current fillAmount and rises by processSpeed per second; from
		// 0 at 0.6 it takes about 1.7 s.
		while (GetProcessBarValue < 1) {
			var pAmount = GetProcessBarValue + Time.deltaTime * processSpeed;
			pAmount = Mathf.Clamp (pAmount, 0, 1);
			SetProcessBarValue (pAmount);
			yield return new WaitForEndOfFrame ();
		}
		canDrag = true;
		m_ProcessImage.gameObject.SetActive (false);
		// Blinks the icon every 0.5 s without end; OnCCDragStart stops this coroutine and
		// reactivates the icon.
		while (true) {
			bool active = m_Icon.gameObject.activeSelf;
			m_Icon.gameObject.SetActive (!active);
			yield return new WaitForSeconds (0.5f);
		}
	}

	private IEnumerator MoveTo(Vector3 pos, Vector3 scale){
		LeanTween.cancel(gameObject);
		// Duration scales with distance: 500 local units at speed 1 give 0.5 s. The wait below
		// matches it, so callers resume when the tween ends.
		float moveTime = Vector3.Distance(transform.localPosition, pos) * 0.001f / speed;
		LeanTween.moveLocal(gameObject, pos, moveTime).setEase(LeanTweenType.easeOutQuad);
		LeanTween.scale (gameObject, scale, moveTime).setEase(LeanTweenType.easeOutQuad);
		yield return new WaitForSeconds(moveTime);
	}

	private IEnumerator PasteOn() {
		TallenorAudio.PlaySound (Game.TallenorAudioID.Spa_NosestripUp, false);
		transform.SetParent (m_PlantControl.transform.parent);
		yield return StartCoroutine (MoveTo (EndPos, Vector3.one));
		OnMoveEnd (this,true);
	}

	private IEnumerator Remove() {
		SpaData.CharacterControl.PlayFaceEffect ();
		SpaData.CharacterControl.SetEyeOpenEnable (true);
		SpaData.CharacterControl.spaAnimtion.SwitchAnimation ();
		transform.SetParent (m_DragRoot);
		transform.localScale = Vector3.one * 0.5f;
		yield return StartCoroutine (MoveTo (Vector3.zero, Vector3.one * 0.9f));
		OnMoveEnd (this,false);
	}

	public void PrepareRemove(Transform posTrans) {
		m_DragRoot = posTrans;
		m_WaitCoroutine = StartCoroutine (WaitForRemve ());
	}

	private void SetProcessBarValue (float pValue) {
		m_ProcessImage.fillAmount = pValue;
	}
}
