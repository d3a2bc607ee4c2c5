/*
 * Signal carrying one bool, used to start or stop the idle animation loop.
 */
using strange.extensions.signal.impl;
using UnityEngine;

namespace Game
{
	public class GameClinicIdleAnimLoopSignal : Signal<bool>
	{

	}
}
