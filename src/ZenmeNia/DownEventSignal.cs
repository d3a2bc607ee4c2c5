using strange.extensions.signal.impl;

namespace ZenmeNia
{
	/// <summary>
	/// A finger going down, relayed app-wide from GameFingerGestureControl.
	/// </summary>
	public class DownEventSignal : Signal<FingerDownEvent>
	{
	}
}
