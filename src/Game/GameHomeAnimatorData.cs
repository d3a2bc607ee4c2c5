/*
 * Supplies the home scene's role animation lists by overriding Init: one basic entry and two pose
 * entries, all set to the same Face_standby animation.
 */
using Game;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class GameHomeAnimatorData : GameSceneRoleAnimatorDataBase
    {
        protected override void Init()
        {
            m_basicData = new List<CCAnimationData>() { GameAnimatorData.Face_standby };
            m_PoseData = new List<CCAnimationData>() { GameAnimatorData.Face_standby, GameAnimatorData.Face_standby };
        }
    }
}
