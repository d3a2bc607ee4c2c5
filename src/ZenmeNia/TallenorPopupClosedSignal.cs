using strange.extensions.signal.impl;

namespace ZenmeNia
{
	/// <summary>
	/// Dispatched when a popup has closed, with the popup's key (e.g. "MiniStore", "MainStore",
	/// "SceneLock").
	/// </summary>
	public class TallenorPopupClosedSignal : Signal<string>
	{
	}
}
