using strange.extensions.signal.impl;

namespace ZenmeNia
{
	/// <summary>
	/// A tap anywhere on the scene, relayed app-wide from GameFingerGestureControl.
	/// </summary>
	public class TapGestureSignal : Signal<TapGesture>
	{
	}
}
