using strange.extensions.signal.impl;

namespace Game
{
	/// <summary>
	/// Sent when a tool drag begins.
	/// </summary>
	public class GameClinicItemStartSignal : Signal<GameClinicItemId>
	{
	}
}
