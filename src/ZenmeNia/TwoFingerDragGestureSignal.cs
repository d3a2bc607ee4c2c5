using strange.extensions.signal.impl;

namespace ZenmeNia
{
	/// <summary>
	/// A two-finger drag on the scene, relayed app-wide from GameFingerGestureControl.
	/// </summary>
	public class TwoFingerDragGestureSignal : Signal<DragGesture>
	{
	}
}
