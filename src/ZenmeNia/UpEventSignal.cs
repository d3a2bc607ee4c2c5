using strange.extensions.signal.impl;

namespace ZenmeNia
{
	/// <summary>
	/// A finger lifting, relayed app-wide from GameFingerGestureControl.
	/// </summary>
	public class UpEventSignal : Signal<FingerUpEvent>
	{
	}
}
