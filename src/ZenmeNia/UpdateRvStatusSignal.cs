using strange.extensions.signal.impl;

namespace ZenmeNia
{
	/// <summary>
	/// Asks the lock labels to look again whether a rewarded video is ready.
	/// </summary>
	public class UpdateRvStatusSignal : Signal
	{
	}
}
