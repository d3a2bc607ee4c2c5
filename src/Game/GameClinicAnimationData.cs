/*
 * Fills the clinic patient's basic and pose clip lists with the same two standby clips, so the
 * patient only ever switches between those two.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// The clinic patient's standby clips.
    /// </summary>
    public class GameClinicAnimationData : GameSceneRoleAnimatorDataBase
    {
        protected override void Init()
        {
            m_basicData = new List<CCAnimationData>()
            {
                GameAnimatorData.CA_Hospital_stabdby01,
                GameAnimatorData.CA_Hospital_stabdby02
            };

            // Same two instances as the basic list, so a pose pick yields a standby clip too.
            m_PoseData = new List<CCAnimationData>()
            {
                GameAnimatorData.CA_Hospital_stabdby01,
                GameAnimatorData.CA_Hospital_stabdby02
            };
        }
    }
}
