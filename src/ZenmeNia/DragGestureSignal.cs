using strange.extensions.signal.impl;

namespace ZenmeNia
{
	/// <summary>
	/// A one-finger drag on the scene, relayed app-wide from GameFingerGestureControl.
	/// </summary>
	public class DragGestureSignal : Signal<DragGesture>
	{
	}
}
