using strange.extensions.signal.impl;

namespace ZenmeNia
{
	/// <summary>
	/// Dispatched by every TallenorUINormalButton on click with the button itself; one app-wide
	/// instance, so listeners compare the sender or its ButtonKey.
	/// </summary>
	public class TallenorUIButtonClickSignal : Signal<TallenorUINormalButton>
	{
	}
}
