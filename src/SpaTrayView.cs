/*
 * Slides the tray in and out with LeanTween. Show snaps to m_StartPos before moving to
 * m_TartetPos, Hide moves from wherever the tray is to m_EndPos, and the optional callback runs
 * after the move time.
 */
using System.Collections;
using System;
using UnityEngine;

public class SpaTrayView : MonoBehaviour {
	[SerializeField] private Vector3 m_StartPos;
	[SerializeField] private Vector3 m_EndPos;
	[SerializeField] private Vector3 m_TartetPos;

	[SerializeField] private Transform[] m_IconPosTranses;


	public void Show(Action endAction = null) {
		transform.localPosition = m_StartPos;
		StartCoroutine (MoveTo (m_TartetPos, endAction));
	}

	public void Hide(Action endAction = null) {
		StartCoroutine (MoveTo (m_EndPos, endAction));
	}
		
	private IEnumerator MoveTo(Vector3 pos, Action endAction){
		LeanTween.cancel (gameObject);
		// Half a second per 768 local units: 384 units take 0.25 s.
		float moveTime = 0.5f * Vector3.Distance(transform.localPosition, pos) / 768;
		LeanTween.moveLocal(gameObject, pos, moveTime).setEase(LeanTweenType.easeOutQuad);
		yield return new WaitForSeconds(moveTime);
		if(endAction != null){
			endAction.Invoke();
		}
	}

	public Transform GetIconPosTrans(int index) {
		if (index >= 0 && index < m_IconPosTranses.Length) {
			return m_IconPosTranses [index];
		}
		// Out-of-range indices return null instead of throwing.
		return null;
	}
}
