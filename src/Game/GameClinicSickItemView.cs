/*
 * Drives one tool's on-screen marker and hint. Each frame it tracks a world-space object by
 * projecting its position into UI space. When the tip signal names its tool and it is not
 * finished, it blinks a circle, bounces an arrow and places the shared hand. A false signal stops
 * the coroutines, cancels the tweens and hides everything.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TabTale;
using ZenmeNia;

namespace Game
{
	public class GameClinicSickItemView : GameView
	{
		[HideInInspector]
		public bool hadFinished;

		private Camera mUICamera;

		/// <summary>
		/// Matched against the signal's id, so only the view for that tool reacts.
		/// </summary>
		public GameClinicItemId itemId;

		public GameObject SpineObj;

		public Vector3 Offset;

		public Transform circleTrans;

		public Transform ArrowTrans;

		public Transform handTrans;

		public Vector3 ArrowTargetPos;

		public Vector3 targetHandPos;

		private Vector3 arrowInitPos;

		private Vector3 handInitPos;

		public float time;

		public Transform itemTrans;

		public bool isFingerMappingMultipleItem;

		[Inject]
		public GameClinicItemTipSignal tipSignal { get; set; }

		protected override void AddListeners()
		{
			base.AddListeners();
			tipSignal.AddListener(SetTipState);
		}

		protected override void RemoveListeners()
		{
			tipSignal.RemoveListener(SetTipState);
			base.RemoveListeners();
		}

		protected override void Start()
		{
			base.Start();
			mUICamera = TallenorMainController.UICamera;
		}

		private void Update()
		{
			if (SpineObj != null && mUICamera != null)
			{
				ResetSelfPosition();
			}
		}

		private void ResetSelfPosition()
		{
			// Converts the tracked object's world position to screen space with the main camera,
			// then back to world space with the UI camera, and finally adds Offset.
			Vector3 pScreenPos = Camera.main.WorldToScreenPoint(SpineObj.transform.position);
			pScreenPos.z = 0f;
			base.transform.position = mUICamera.ScreenToWorldPoint(pScreenPos) + Offset;
		}

		private void SetTipState(GameClinicItemId id, bool state)
		{
			if (hadFinished)
			{
				return;
			}
			if (id != itemId)
			{
				return;
			}
			if (state)
			{
				// The coroutines are started by name, which is what lets the StopCoroutine calls
				// by name below stop them. A second true without a false in between starts another
				// copy of each.
				if (circleTrans != null)
				{
					StartCoroutine("StartTip");
				}
				if (ArrowTrans != null)
				{
					// The arrow's current position is captured first, so every bounce and the
					// later reset return to it.
					arrowInitPos = ArrowTrans.localPosition;
					StartCoroutine("StartArrow");
				}
				if (handTrans != null)
				{
					// The hand goes to the tool's world position and then 90 local units below it.
					// This works only if the hand tip view assigned handTrans before this listener
					// ran.
					handTrans.position = itemTrans.position;
					handTrans.localPosition -= new Vector3(0f, 90f, 0f);
					handInitPos = handTrans.localPosition;
				}
			}
			else
			{
				if (circleTrans != null)
				{
					StopCoroutine("StartTip");
					circleTrans.gameObject.SetActive(false);
				}
				if (ArrowTrans != null)
				{
					StopCoroutine("StartArrow");
					LeanTween.cancel(ArrowTrans.gameObject);
					ArrowTrans.gameObject.SetActive(false);
					// Restores the arrow to where it stood when the tip began, undoing any partial
					// bounce.
					ArrowTrans.localPosition = arrowInitPos;
				}
				if (handTrans != null)
				{
					LeanTween.cancel(handTrans.gameObject);
					handTrans.gameObject.SetActive(false);
					handTrans.position = itemTrans.position;
					handInitPos = handTrans.localPosition;
				}
			}
		}

		/// <summary>
		/// Waits half of time, then shows the circle three times and hides it after each showing,
		/// each state lasting time. With time 0.4, the sequence runs 0.2 + 5 × 0.4 = 2.2 s.
		/// </summary>
		private IEnumerator StartTip()
		{
			if (circleTrans != null)
			{
				yield return new WaitForSeconds(time / 2f);
				circleTrans.gameObject.SetActive(true);
				yield return new WaitForSeconds(time);
				circleTrans.gameObject.SetActive(false);
				yield return new WaitForSeconds(time);
				circleTrans.gameObject.SetActive(true);
				yield return new WaitForSeconds(time);
				circleTrans.gameObject.SetActive(false);
				yield return new WaitForSeconds(time);
				circleTrans.gameObject.SetActive(true);
				yield return new WaitForSeconds(time);
				circleTrans.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Each of the three bounces takes 2 × time: it moves out over time and back over time, and
		/// hides the hand midway through the return.
		/// </summary>
		private IEnumerator StartArrow()
		{
			for (int i = 0; i < 3; i++)
			{
				ArrowTrans.localPosition = arrowInitPos;
				ArrowTrans.gameObject.SetActive(true);
				LeanTween.moveLocal(ArrowTrans.gameObject, ArrowTargetPos, time).setEase(LeanTweenType.linear);
				yield return new WaitForSeconds(time);
				LeanTween.moveLocal(ArrowTrans.gameObject, arrowInitPos, time).setEase(LeanTweenType.linear);
				yield return new WaitForSeconds(time / 2f);
				if (handTrans != null)
				{
					handTrans.gameObject.SetActive(false);
				}
				yield return new WaitForSeconds(time / 2f);
			}
			ArrowTrans.gameObject.SetActive(false);
		}
	}
}
