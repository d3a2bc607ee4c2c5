/*
 * Signal carrying the id of the clinic item that has just finished.
 */
using strange.extensions.signal.impl;

namespace Game
{
	public class GameClinicItemFinishSignal : Signal<GameClinicItemId>
	{

	}
}
