using strange.extensions.signal.impl;

namespace ZenmeNia
{
	/// <summary>
	/// A pinch on the scene, relayed app-wide from GameFingerGestureControl.
	/// </summary>
	public class PinchGestureSignal : Signal<PinchGesture>
	{
	}
}
