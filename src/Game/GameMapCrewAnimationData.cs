/*
 * Supplies the idle and pose clips for one crew member on the map, chosen by side and bone type.
 * The constructor stores the side and bone, fetches the shared GameAnimatorData, then calls Init.
 * Init reads its clips from GameAnimatorData, so that order must stay. Init fills one idle clip
 * and two pose clips. GetNextAnimData then returns idle on most calls and a random pose each time
 * a countdown runs out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
	public class GameMapCrewAnimationData : GameSceneRoleAnimatorDataBase
	{
		public MapCrewPosition crewPosition = MapCrewPosition.LEFT;
		public CrewBone crewBone = CrewBone.Boy;
		
		/// <summary>
		/// Counts the idle calls left before the next pose; it counts down only while IdlePose is
		/// true.
		/// </summary>
		private int basicLoopTime;
		public GameMapCrewAnimationData(MapCrewPosition pPos, CrewBone pBone)
		{
			crewPosition = pPos;
			crewBone = pBone;
			
			GameAnimatorData = ZenmeNia.TallenorRoot.GetInstance<GameAnimatorData>();
			
			Init();
		}
		
		public bool IdlePose{ get; set;} 
		
		public CCAnimationData idleAnim{get{return m_basicData[0];}}
		public CCAnimationData poseAnim{get{int index = GetRandomIndex();return m_PoseData[index];}}
		
		protected override void Init ()
		{
			// The int Range excludes its upper bound, so the first countdown is 2 to 4.
			basicLoopTime = UnityEngine.Random.Range(2, 5);
			
			m_basicData = new List<CCAnimationData>();
			m_PoseData = new List<CCAnimationData>();
			
			if (crewPosition == MapCrewPosition.LEFT)
			{
				switch (crewBone) {
				case CrewBone.Ballet:
					m_basicData.Add (GameAnimatorData.crew_ballet_idle_left);
					m_PoseData.Add (GameAnimatorData.crew_ballet_pose_left_001);
					m_PoseData.Add (GameAnimatorData.crew_ballet_pose_left_002);
					break;
					
				case CrewBone.HipHop:
					m_basicData.Add (GameAnimatorData.crew_hiphop_idle_left);
					m_PoseData.Add (GameAnimatorData.crew_hiphop_pose_left_001);
					m_PoseData.Add (GameAnimatorData.crew_hiphop_pose_left_002);
					break;
				case CrewBone.Boy:
					m_basicData.Add (GameAnimatorData.crew_boy_idle_left);
					m_PoseData.Add (GameAnimatorData.crew_boy_pose_left_001);
					m_PoseData.Add (GameAnimatorData.crew_boy_pose_left_002);
					break;
				// Any other bone leaves both lists empty.
				default:
					break;
				}
			}
			else
			{
				switch (crewBone) {
				case CrewBone.Ballet:
					m_basicData.Add (GameAnimatorData.crew_ballet_idle_right);
					m_PoseData.Add (GameAnimatorData.crew_ballet_pose_right_001);
					m_PoseData.Add (GameAnimatorData.crew_ballet_pose_right_002);
					break;
					
				case CrewBone.HipHop:
					m_basicData.Add (GameAnimatorData.crew_hiphop_idle_right);
					m_PoseData.Add (GameAnimatorData.crew_hiphop_pose_right_001);
					m_PoseData.Add (GameAnimatorData.crew_hiphop_pose_right_002);
					break;
				case CrewBone.Boy:
					m_basicData.Add (GameAnimatorData.crew_boy_idle_right);
					m_PoseData.Add (GameAnimatorData.crew_boy_pose_right_001);
					m_PoseData.Add (GameAnimatorData.crew_boy_pose_right_002);
					break;
				default:
					break;
				}
			}
		}
		
		
		public override CCAnimationData GetNextAnimData ()
		{
			// With a countdown of 3, the first two calls return idle and the third returns a pose
			// and restarts the count.
			if (IdlePose)
			{
				basicLoopTime --;
				
				if (basicLoopTime <= 0)
				{
					// A restarted countdown is 2 to 7, longer than the first one.
					basicLoopTime = UnityEngine.Random.Range(2, 8);
					return m_PoseData[UnityEngine.Random.Range(0, m_PoseData.Count)];
				}
				else
				{
					return m_basicData[0];
				}
			}
			else
			{
				return m_basicData[0];
			}
		}
	}
}
