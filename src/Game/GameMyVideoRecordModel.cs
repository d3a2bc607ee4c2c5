/*
 * Keeps ballet and hip-hop video lists of strings as state data, and wraps them in a model that
 * persists the state after each change. The model's add and remove methods and both setters change
 * the underlying data and then call Save. Clone produces an independent copy of the data.
 */
using System.Collections.Generic;
using TabTale;

namespace Game
{
    public class GameMyVideoRecordData : IStateData
    {
        public List<string> playerBalletVideoList = new List<string>();
        public List<string> playerHiphopVideoList = new List<string>();
        public string SaveStr = string.Empty;

        public string GetStateName()
        {
            return "GameMyVideoState";
        }
        public override string ToString()
        {
            return "GameMyVideoState";
        }

        public string ToLogString()
        {
            return "GameMyVideoState";
        }

        /// <summary>
        /// Copies each list so that edits to the clone leave this instance's lists untouched; the
        /// strings are immutable, so they can be shared.
        /// </summary>
        public IStateData Clone()
        {
            return new GameMyVideoRecordData
            {
                SaveStr = SaveStr,
                playerBalletVideoList = new List<string>(playerBalletVideoList),
                playerHiphopVideoList = new List<string>(playerHiphopVideoList)
            };
        }
    }

    public class GameMyVideoRecordModel : StateModel<GameMyVideoRecordData>
    {
        /// <summary>
        /// The getter hands out the live list, so calling Add or Remove on it changes state without
        /// calling Save; the setter swaps in the given list and saves.
        /// </summary>
        public List<string> PlayerBalletVideoList
        {
            get
            {
                return this._data.playerBalletVideoList;
            }
            set
            {
                this._data.playerBalletVideoList = value;
                Save();
            }
        }

        public List<string> PlayerHiphopVideoList
        {
            get
            {
                return this._data.playerHiphopVideoList;
            }
            set
            {
                this._data.playerHiphopVideoList = value;
                Save();
            }
        }

        public void AddPlayerBalletVideoData(string playerVideoData)
        {
            this._data.playerBalletVideoList.Add(playerVideoData);
            Save();
        }

        /// <summary>
        /// An index outside the list makes RemoveAt throw before Save runs, which leaves the state
        /// unchanged.
        /// </summary>
        public void RemovePlayerBalletVideoData(int pIndex)
        {
            this._data.playerBalletVideoList.RemoveAt(pIndex);
            Save();
        }

        public void AddPlayerHiphopVideoData(string playerVideoData)
        {
            this._data.playerHiphopVideoList.Add(playerVideoData);
            Save();
        }

        public void RemovePlayerHiphopVideoData(int pIndex)
        {
            this._data.playerHiphopVideoList.RemoveAt(pIndex);
            Save();
        }
    }
}
