using strange.extensions.signal.impl;
using UnityEngine;

namespace ZenmeNia
{
	/// <summary>
	/// A makeup item's paint point moved: its screen position and the item's category.
	/// </summary>
	public class TallenorMakeupPaintSignal : Signal<Vector2, TallenorMakeupCategory>
	{
	}
}
