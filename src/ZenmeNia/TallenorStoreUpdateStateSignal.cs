using strange.extensions.signal.impl;

namespace ZenmeNia
{
	/// <summary>
	/// Dispatched after a purchase or restore changed what is bought; views re-read
	/// TallenorStoreControl.IsPurchased.
	/// </summary>
	public class TallenorStoreUpdateStateSignal : Signal
	{
	}
}
