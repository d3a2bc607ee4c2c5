using strange.extensions.signal.impl;
using ZenmeNia;

/// <summary>
/// Erase this category's makeup: sent on each move of the clear tool over the category's region.
/// </summary>
public class MakeupClearSignal : Signal<TallenorMakeupCategory>
{
}
