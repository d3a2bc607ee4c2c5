/*
 * Holds all fields of the player's saved record as one state object. GetStateName gives the key it
 * is stored under. Clone returns a new object with its own list and dictionary, and copies the
 * plain values.
 */
using System.Collections.Generic;
using TabTale;

namespace Game
{
    /// <summary>
    /// The player's saved progress, stored under the state name "GameRecordState".
    /// </summary>
    public class GameRecordStateData : IStateData
    {
        public int flowStep;
        public GameRoleID currentRoleID;
        public int enterDanceTime;
        public int roleFans;
        public List<GameRoleDB> roleDB = new List<GameRoleDB>();
        /// <summary>
        /// One-off flags and counters under string keys; GameRecordStateModel stores bools here as
        /// 1 or 0.
        /// </summary>
        public Dictionary<string, int> keyValues = new Dictionary<string, int>();
        /// <summary>
        /// Starts empty and grows as tips are appended, each ending in ';'.
        /// </summary>
        public string finishedPhotoGestureTips = string.Empty;

        public string GetStateName()
        {
            return "GameRecordState";
        }

        public string ToLogString()
        {
            return "GameRecordState";
        }

        public IStateData Clone()
        {
            // The list and dictionary are built anew from the current ones, so adding or removing
            // entries in the clone leaves this object's collections as they were.
            return new GameRecordStateData
            {
                flowStep = flowStep,
                currentRoleID = currentRoleID,
                enterDanceTime = enterDanceTime,
                roleFans = roleFans,
                roleDB = new List<GameRoleDB>(roleDB),
                keyValues = new Dictionary<string, int>(keyValues),
                finishedPhotoGestureTips = finishedPhotoGestureTips
            };
        }
    }
}
