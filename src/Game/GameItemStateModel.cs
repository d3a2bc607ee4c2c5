/*
 * Lockable state model typed to GameItemStateData, which GameCrewLockControl passes to InitState.
 */
using UnityEngine;
using ZenmeNia;

namespace Game
{
	public class GameItemStateModel : TallenorLockableStateModel<GameItemStateData>
	{
	}
}
