/*
 * Supplies the spa character's animation choices: the basic list and the two pose entries all hold
 * the face-standby clip. Setting OnlyPlayIdle draws from the basic list instead of the base
 * class's selection.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class GameSpaAnimationData : GameSceneRoleAnimatorDataBase
    {
        public bool OnlyPlayIdle = false;

        protected override void Init()
        {
            m_basicData = new List<CCAnimationData> { GameAnimatorData.Face_standby };
            m_PoseData = new List<CCAnimationData> { GameAnimatorData.Face_standby, GameAnimatorData.Face_standby };
        }

        public override CCAnimationData GetNextAnimData()
        {
            if (OnlyPlayIdle)
            {
                // Random.Range with int arguments excludes the upper bound, so the index runs 0 to
                // Count - 1. With one entry it is always 0.
                var index = UnityEngine.Random.Range(0, m_basicData.Count);
                return m_basicData[index];
            }
            return base.GetNextAnimData();
        }
    }
}
