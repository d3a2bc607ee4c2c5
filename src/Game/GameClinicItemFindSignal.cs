/*
 * Signal raised when a dragged tool reaches a sick item with the same id.
 */
using strange.extensions.signal.impl;
using ZenmeNia;

namespace Game
{
	public class GameClinicItemFindSignal : Signal<GameClinicItemId, GameClinicSickItemView, TallenorUIDragButton>
	{
	}
}
