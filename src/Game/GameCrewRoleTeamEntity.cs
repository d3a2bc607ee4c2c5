/*
 * Groups one crew team's data, scene object, collider and lock control.
 */
using UnityEngine;

namespace Game
{
	public class GameCrewRoleTeamEntity
	{
		public GameCrewRoleTeamDataModel data;
		public UnityEngine.GameObject entity;
		public CapsuleCollider collider;
		public GameCrewLockControl stateCtrl;
		
		public GameCrewRoleTeamEntity()
		{
		
		}

	}
}
