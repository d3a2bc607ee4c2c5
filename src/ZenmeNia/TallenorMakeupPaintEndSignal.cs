using strange.extensions.signal.impl;

namespace ZenmeNia
{
	/// <summary>
	/// A makeup item went back to its list: the stroke of that category ended.
	/// </summary>
	public class TallenorMakeupPaintEndSignal : Signal<TallenorMakeupCategory>
	{
	}
}
