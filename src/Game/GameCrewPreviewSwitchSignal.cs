/*
 * Carries the selected preview index, which each GameCrewPointView compares with its own.
 */
using strange.extensions.signal.impl;

namespace Game
{
	public class GameCrewPreviewSwitchSignal : Signal <int>
	{
		
	}
}
