using strange.extensions.signal.impl;

namespace ZenmeNia
{
	/// <summary>
	/// Asks the framework to remove the popup on top.
	/// </summary>
	public class TallenorRemovePopupSignal : Signal
	{
	}
}
