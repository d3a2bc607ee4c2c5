/*
 * Chooses gym-scene animation clips for each dance style. The base class returns null for the
 * idle, jump and fall clips, and the hip-hop and ballet subclasses return fixed clips from
 * GameAnimatorData instead. Callers set GYMState and AnimBreak, then ask for a clip. Hip-hop picks
 * its next clip by GYMState, while ballet always returns idle. Both styles pick a jump clip at
 * random unless AnimBreak is set.
 */
using UnityEngine;

namespace Game
{
    public class GameGYMAnimatorData : GameSceneRoleAnimatorDataBase
    {
        /// <summary>
        /// Read only by the hip-hop GetNextAnimData; ballet ignores it.
        /// </summary>
        public GYMState GYMState { get; set; }

        /// <summary>
        /// When true, both subclass JumpAnim overrides return null instead of a clip; JumpFallAnim
        /// and GetNextAnimData ignore it.
        /// </summary>
        public bool AnimBreak;

        /// <summary>
        /// Null here; each subclass returns its own style's idle clip, which also serves as its
        /// GetNextAnimData fallback.
        /// </summary>
        public virtual CCAnimationData IdleAnim
        {
            get { return null; }
        }

        protected override void Init()
        {
            base.Init();
        }

        public override CCAnimationData GetNextAnimData()
        {
            return base.GetNextAnimData();
        }

        public virtual CCAnimationData JumpAnim()
        {
            return null;
        }

        public virtual CCAnimationData JumpFallAnim()
        {
            return null;
        }
 
    }

    public class GameGYMHipHopAnimatorData : GameGYMAnimatorData
    {
        public override CCAnimationData IdleAnim
        {
            get { return GameAnimatorData.CA_Dressup_Hiphop_Idle; }
        }

        public override CCAnimationData GetNextAnimData()
        {
            // Only Jump maps to the standby clip; Rotate, Balance and any other state all fall
            // through to the idle clip.
            switch (GYMState)
            {
                case GYMState.Jump:
                    return GameAnimatorData.gym_hiphop_standby;
                case GYMState.Rotate:
                case GYMState.Balance:
                default:
                    return IdleAnim;
            }
        }

        public override CCAnimationData JumpAnim()
        {
            if (AnimBreak)
                return null;

            // The integer Range excludes its upper bound, so the index is 0, 1 or 2 with equal
            // odds. Index 0 reaches the default branch, so it returns jump003, and index 1 returns
            // jump001.
            var randomIndex = UnityEngine.Random.Range(0, 3);
            switch (randomIndex)
            {
                case 1:
                    return GameAnimatorData.gym_hiphop_jump001;
                case 2:
                    return GameAnimatorData.gym_hiphop_jump002;
                default:
                    return GameAnimatorData.gym_hiphop_jump003;
            }
        }

        public override CCAnimationData JumpFallAnim()
        {
            return GameAnimatorData.gym_hiphop_fall;
        }
    }

    public class GameGYMBalletAnimatorData : GameGYMAnimatorData
    {
        public override CCAnimationData IdleAnim
        {
            get { return GameAnimatorData.CA_Dressup_Ballet_Idle; }
        }

        public override CCAnimationData GetNextAnimData()
        {
            return IdleAnim;
        }

        public override CCAnimationData JumpAnim()
        {
            if (AnimBreak)
                return null;

            // Yields 0 or 1; 0 goes through default to jump001, so each ballet jump clip has half
            // the odds.
            var randomIndex = UnityEngine.Random.Range(0, 2);
            switch (randomIndex)
            {
                case 1:
                    return GameAnimatorData.gym_ballet_jump002;
                default:
                    return GameAnimatorData.gym_ballet_jump001;
            }
        }

        public override CCAnimationData JumpFallAnim()
        {
            return GameAnimatorData.gym_ballet_jumpfall;
        }
    }
}
