/*
 * Holds one team slot's data. index starts at -1, and GameCrewLockControl assigns a lock type only
 * to slots with index above 0.
 */
using UnityEngine;

namespace Game
{
	public class GameCrewRoleTeamDataModel
	{
		public bool isLock = false;
		public GameRoleID crewTeam;
		public GameCrewRoleDataModel[] roles;
		
		public int index = -1;
		
		public GameCrewRoleTeamDataModel()
		{
		
		}
	}
}
