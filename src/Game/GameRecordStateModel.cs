/*
 * Each property reads or writes one field of the record data held in _data by the base model. The
 * keyed store holds only ints, so bools go through SetData(bool) and GetBool. roleDB has no
 * setter, so callers change the list itself.
 */
using System.Collections.Generic;
using TabTale;

namespace Game
{
    /// <summary>
    /// The player's saved progress: first-time-flow step, current style, role records, fans and
    /// one-off keys. Every setter saves straight away; changes made inside roleDB are written by
    /// PublicSave.
    /// </summary>
    public class GameRecordStateModel : StateModel<GameRecordStateData>
    {
        public int FlowStep
        {
            get { return this._data.flowStep; }
            set
            {
                this._data.flowStep = value;
                Save();
            }
        }

        public GameRoleID CurrentRoleID
        {
            get { return this._data.currentRoleID; }
            set
            {
                this._data.currentRoleID = value;
                Save();
            }
        }

        public int EnterDanceTime
        {
            get { return this._data.enterDanceTime; }
            set
            {
                this._data.enterDanceTime = value;
                Save();
            }
        }

        public int roleFans
        {
            get { return this._data.roleFans; }
            set
            {
                this._data.roleFans = value;
                Save();
            }
        }

        /// <summary>
        /// The live list is returned, not a copy, so callers' edits reach _data directly without
        /// any Save call.
        /// </summary>
        public List<GameRoleDB> roleDB
        {
            get { return this._data.roleDB; }
        }

        /// <summary>
        /// Tells a key stored as false (0) apart from one never set, which GetBool cannot do.
        /// </summary>
        public bool HasKey(string key)
        {
            return this._data.keyValues.ContainsKey(key);
        }

        public void SetData(string key, int value)
        {
            // The indexer adds a new key or overwrites an existing one, so setting a key twice
            // keeps only the last value.
            this._data.keyValues[key] = value;
            Save();
        }

        public void SetData(string key, bool value)
        {
            // True is stored as 1 and false as 0; GetBool reads any nonzero value as true.
            SetData(key, value ? 1 : 0);
        }

        /// <summary>
        /// False for a key that was never set.
        /// </summary>
        public bool GetBool(string key)
        {
            int value;
            return this._data.keyValues.TryGetValue(key, out value) && value != 0;
        }

        public string GetFinishedPhotoGestureTips()
        {
            return this._data.finishedPhotoGestureTips;
        }

        public void SetFinishedPhotoGestureTips(string tips)
        {
            // Appends rather than replaces: from empty, "pose" then "wave" gives "pose;wave;". A
            // repeated tip is not checked for, so it appears twice.
            this._data.finishedPhotoGestureTips += tips + ";";
            Save();
        }

        public void PublicSave()
        {
            Save();
        }
    }
}
