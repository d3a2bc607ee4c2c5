using UnityEngine;
using System;
using strange.extensions.signal.impl;

namespace ZenmeNia
{
	/// <summary>
	/// Shares one recognizer per gesture kind among many listeners. Each kind keeps a count of Add
	/// calls. The recognizer component is added on the first Add and destroyed once the count drops
	/// below one.
	/// </summary>
	public class GameFingerGestureControl : TabTale.GameView {

		// Tap gesture
		TapRecognizer tapRecognizer;
		Signal<TapGesture> tapGestureSignal;
		/// <summary>
		/// Number of AddTapListener calls not yet matched by a Remove. The recognizer and its
		/// callback exist only while this is above zero.
		/// </summary>
		private int tapRefCount = 0;

		// Drag gesture
		DragRecognizer dragRecognizer;
		Signal<DragGesture> dragGestureSignal;
		private int dragRefCount = 0;

		// Drag two finger gesture
		DragRecognizer twoFingerDragRecognizer;
		Signal<DragGesture> twoFingerDragGestureSignal;
		private int twoFingerDragRefCount = 0;

		// Pinch gesture
		PinchRecognizer pinchRecognizer;
		/// <summary>
		/// These signals are public, but they are null before the first Add of their kind and again
		/// after the last Remove.
		/// </summary>
		public Signal<PinchGesture> pinchGestureSignal;
		private int pinchRefCount = 0;

		// Swipe Gesture
		SwipeRecognizer swipeRecognizer;
		public Signal<SwipeGesture> swipeGestureSignal;
		private int swipeRefCount = 0;

		//Down gesture
		FingerDownDetector fingeDown;
		public Signal<FingerDownEvent> downEventSignal;
		private int downRefCount = 0;

		//Up gesture
		FingerUpDetector fingeUp;
		public Signal<FingerUpEvent> upEventSignal;
		private int upRefCount = 0;

		protected override void OnRegister()
		{
			base.OnRegister();
		}

		protected override void OnUnRegister()
		{
			base.OnUnRegister();
		}


		/// <summary>
		/// to receive the tap gesture
		/// </summary>
		/// <param name="pGesture">callback function</param>
		public void AddTapListener(System.Action<TapGesture> pGesture)
		{
			// Only the first listener builds a fresh signal and a new recognizer component. Later
			// callers join that signal.
			if (tapRefCount < 1) { //if there are 1 or more lisence, use the existing  one.
				tapGestureSignal = new Signal<TapGesture> ();
				tapRecognizer = gameObject.AddComponent<TapRecognizer>();
				tapRecognizer.UseSendMessage = false; //defalt configure
				tapRecognizer.IsExclusive = true;
				tapRecognizer.OnGesture += OnSceneTap;//add call back of finger recognizer 
			}
			// The count rises on every call, even when the same callback was added before, so each
			// Add must be matched by exactly one Remove.
			tapRefCount++;
			tapGestureSignal.AddListener (pGesture);
		}

		/// <summary>
		/// unsubscribe tap gesture if the caller do not need it anymore
		/// </summary>
		/// <param name="pGesture">callback function</param>
		public void RemoveTapListener(System.Action<TapGesture> pGesture)
		{
			// Must follow a matching AddTapListener, because the signal is null until the first
			// Add.
			tapGestureSignal.RemoveListener (pGesture);
			tapRefCount--;
			// At zero the recognizer is unhooked and destroyed. The next Add sees a count below
			// one and replaces the signal anyway.
			if (tapRefCount < 1 && tapRecognizer != null) { //only one lisence, destroy the gesture signal
				tapRecognizer.OnGesture -= OnSceneTap;
				GameObject.Destroy (tapRecognizer);
			}
		}

		/// <summary>
		/// Relays the recognizer's callback to every listener registered on the signal.
		/// </summary>
		private void OnSceneTap (TapGesture tapGesture)
		{
			tapGestureSignal.Dispatch (tapGesture);
		}


		/// <summary>
		/// to receive the drag gesture
		/// </summary>
		/// <param name="pGesture">callback function</param>
		public void AddDragListener(System.Action<DragGesture> pGesture)
		{
			if (dragRefCount < 1) { //if there are 1 or more lisence, use the existing  one.
				dragGestureSignal = new Signal<DragGesture> ();
				dragRecognizer = gameObject.AddComponent<DragRecognizer>();
				dragRecognizer.RequiredFingerCount = 1; //defalt configure
				dragRecognizer.UseSendMessage = false; //defalt configure
				dragRecognizer.IsExclusive = true;
				dragRecognizer.OnGesture += OnSceneDrag;//add call back of finger recognizer 
			}
			dragRefCount++;
			dragGestureSignal.AddListener (pGesture);
		}

		/// <summary>
		/// unsubscribe drag gesture if the caller do not need it anymore
		/// </summary>
		/// <param name="pGesture">callback function</param>
		public void RemoveDragListener(System.Action<DragGesture> pGesture)
		{
			dragGestureSignal.RemoveListener (pGesture);
			dragRefCount--;
			// Dropping the signal as well means the next AddDragListener starts with a new signal
			// and a new recognizer.
			if (dragRefCount < 1) {
				if (dragRecognizer != null) { //only one lisence, destroy the gesture signal
					dragRecognizer.OnGesture -= OnSceneDrag;
					GameObject.Destroy (dragRecognizer);
				}
				dragGestureSignal = null;
			}
		}

		private void OnSceneDrag (DragGesture dragGesture)
		{
			dragGestureSignal.Dispatch (dragGesture);
		}

		/// <summary>
		/// Uses the same counting as the one-finger drag, but on a second DragRecognizer that needs
		/// two fingers. The two drag kinds are added, counted and removed independently.
		/// </summary>
		public void AddTwoFingerDragListener(System.Action<DragGesture> pGesture)
		{
			if (twoFingerDragRefCount < 1) { //if there are 1 or more lisence, use the existing  one.
				twoFingerDragGestureSignal = new Signal<DragGesture> ();
				twoFingerDragRecognizer = gameObject.AddComponent<DragRecognizer>();
				twoFingerDragRecognizer.RequiredFingerCount = 2; //defalt configure
				twoFingerDragRecognizer.UseSendMessage = false; //defalt configure
				twoFingerDragRecognizer.IsExclusive = true;
				twoFingerDragRecognizer.OnGesture += OnSceneTwoFingerDrag;//add call back of finger recognizer 
			}
			twoFingerDragRefCount++;
			twoFingerDragGestureSignal.AddListener (pGesture);
		}

		public void RemoveTwoFingerDragListener(System.Action<DragGesture> pGesture)
		{
			twoFingerDragRefCount--;
			twoFingerDragGestureSignal.RemoveListener (pGesture);
			if (twoFingerDragRefCount < 1) {
				if (twoFingerDragRecognizer != null) { //only one lisence, destroy the gesture signal
					twoFingerDragRecognizer.OnGesture -= OnSceneTwoFingerDrag;
					GameObject.Destroy (twoFingerDragRecognizer);
				}
				twoFingerDragGestureSignal = null;
			}
		}

		private void OnSceneTwoFingerDrag (DragGesture dragGesture)
		{
			twoFingerDragGestureSignal.Dispatch (dragGesture);
		}

		/// <summary>
		/// to receive the pinch gesture
		/// </summary>
		/// <param name="pGesture">callback function</param>
		public void AddPinchListener(System.Action<PinchGesture> pGesture)
		{
			if (pinchRefCount < 1) { //if there are 1 or more lisence, use the existing  one.
				pinchGestureSignal = new Signal<PinchGesture> ();
				pinchRecognizer = gameObject.AddComponent<PinchRecognizer>();
				pinchRecognizer.UseSendMessage = false; //defalt configure
				pinchRecognizer.IsExclusive = true;
				pinchRecognizer.OnGesture += OnScenePinch;//add call back of finger recognizer 
				pinchGestureSignal = new Signal<PinchGesture> ();
			}
			pinchRefCount++;
			pinchGestureSignal.AddListener (pGesture);
		}

		/// <summary>
		/// unsubscribe pinch gesture if the caller do not need it anymore
		/// </summary>
		/// <param name="pGesture">callback function</param>
		public void RemovePinchListener(System.Action<PinchGesture> pGesture)
		{
			pinchRefCount--;
			pinchGestureSignal.RemoveListener (pGesture);
			if (pinchRefCount < 1) {
				if (pinchRecognizer != null) { //only one lisence, destroy the gesture signal
					pinchRecognizer.OnGesture -= OnScenePinch;
					GameObject.Destroy (pinchRecognizer);
				}
				pinchGestureSignal = null;
			}
		}

		private void OnScenePinch (PinchGesture pinchGesture)
		{
			pinchGestureSignal.Dispatch (pinchGesture);
		}

		/// <summary>
		/// to receive the swipe gesture event
		/// </summary>
		/// <param name="pGesture">callback function</param>
		public void AddSwipeListener(System.Action<SwipeGesture> pGesture)
		{
			if (swipeRefCount < 1) {
				swipeGestureSignal = new Signal<SwipeGesture> ();
				swipeRecognizer = gameObject.AddComponent<SwipeRecognizer>();
				swipeRecognizer.UseSendMessage = false; //defalt configure
				swipeRecognizer.IsExclusive = true;
				swipeRecognizer.OnGesture += OnSceneSwipe;//add call back of finger recognizer 
				swipeGestureSignal = new Signal<SwipeGesture> ();
			}
			swipeRefCount++;
			swipeGestureSignal.AddListener (pGesture);
		}

		/// <summary>
		/// unsubscribe swipe gesture if the caller do not need it anymore
		/// </summary>
		/// <param name="pGesture">callback function</param>
		public void RemoveSwipeListener(System.Action<SwipeGesture> pGesture)
		{
			swipeRefCount--;
			swipeGestureSignal.RemoveListener (pGesture);
			if (swipeRefCount < 1) {
				if (swipeRecognizer != null) { //only one lisence, destroy the gesture signal
					swipeRecognizer.OnGesture -= OnSceneSwipe;
					GameObject.Destroy (swipeRecognizer);
				}
				swipeGestureSignal = null;
			}
		}

		private void OnSceneSwipe (SwipeGesture swipeGesture)
		{
			swipeGestureSignal.Dispatch (swipeGesture);
		}

		/// <summary>
		/// to receive the Down gesture  event
		/// </summary>
		/// <param name="pGesture">callback function</param>
		public void AddDownListener(System.Action<FingerDownEvent> pGesture)
		{
			// Finger down and up use detectors, not gesture recognizers, so there is no
			// exclusivity or send-message setting to configure.
			if (downRefCount < 1) {
				downEventSignal = new Signal<FingerDownEvent> ();
				fingeDown = gameObject.AddComponent<FingerDownDetector>();
				fingeDown.OnFingerDown += OnSceneDown;//add call back of finger recognizer 
			}
			downRefCount++;
			downEventSignal.AddListener (pGesture);
		}

		/// <summary>
		/// unsubscribe Down gesture if the caller do not need it anymore
		/// </summary>
		/// <param name="pGesture">callback function</param>
		public void RemoveDownListener(System.Action<FingerDownEvent> pGesture)
		{
			downRefCount--;
			downEventSignal.RemoveListener (pGesture);
			if (downRefCount < 1) {
				if (fingeDown != null) { //only one lisence, destroy the gesture signal
					fingeDown.OnFingerDown -= OnSceneDown;
					GameObject.Destroy (fingeDown);
				}
				downEventSignal = null;
			}
		}

		/// <summary>
		/// Only reached while downRefCount is at least one, since the detector is unhooked when the
		/// count reaches zero.
		/// </summary>
		private void OnSceneDown (FingerDownEvent downEvent)
		{
			downEventSignal.Dispatch (downEvent);
		}

		/// <summary>
		/// to receive the Up gesture  event
		/// </summary>
		/// <param name="pGesture">callback function</param>
		public void AddUpListener(System.Action<FingerUpEvent> pGesture)
		{
			if (upRefCount < 1) {
				upEventSignal = new Signal<FingerUpEvent> ();
				fingeUp = gameObject.AddComponent<FingerUpDetector>();
				fingeUp.OnFingerUp += OnSceneUp;//add call back of finger recognizer 
			}
			upRefCount++;
			upEventSignal.AddListener (pGesture);
		}

		/// <summary>
		/// unsubscribe Up gesture if the caller do not need it anymore
		/// </summary>
		/// <param name="pGesture">callback function</param>
		public void RemoveUpListener(System.Action<FingerUpEvent> pGesture)
		{
			upRefCount--;
			upEventSignal.RemoveListener (pGesture);
			if (upRefCount < 1) {
				if (fingeUp != null) { //only one lisence, destroy the gesture signal
					fingeUp.OnFingerUp -= OnSceneUp;
					GameObject.Destroy (fingeUp);
				}
				upEventSignal = null;
			}
		}

		private void OnSceneUp (FingerUpEvent upEvent)
		{
			upEventSignal.Dispatch (upEvent);
		}
	}
}
