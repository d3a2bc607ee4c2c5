using strange.extensions.signal.impl;

namespace ZenmeNia
{
	/// <summary>
	/// A swipe on the scene, relayed app-wide from GameFingerGestureControl.
	/// </summary>
	public class SwipeGestureSignal : Signal<SwipeGesture>
	{
	}
}
