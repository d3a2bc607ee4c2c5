/*
 * Holds the data for one crew member. allCloths starts empty, hair colour index defaults to 1 and
 * skin colour index to 0.
 */
using System.Collections.Generic;
using UnityEngine;
using ZenmeNia;

namespace Game
{
	public class GameCrewRoleDataModel
	{
		public CrewBone crewBone;
		public List<string> allCloths = new List<string>();
		public int hairColorIndex = 1, skinColorIndex = 0;
		
		public TallenorRoleEntity roleEntity;
		
		public GameMapCrewAnimationData animData;
	}
}
