/*
 * Lockable state data whose state name is "GameItemState" and whose Create factory returns a new
 * instance of this same type.
 */
using UnityEngine;
using ZenmeNia;

namespace Game
{
    public class GameItemStateData : TallenorLockableStateData
    {

        public override string GetStateName()
        {
            return "GameItemState";
        }

        public override TallenorLockableStateData Create()
        {
            return new GameItemStateData();
        }
    }
}
