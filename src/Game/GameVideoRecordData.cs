/*
 * Holds four string lists as state data: player ballet videos, player hip-hop videos, ballet rank
 * videos and hip-hop rank videos, along with a save string. Clone copies every list so that the
 * copy can change independently.
 */
using System.Collections.Generic;
using TabTale;

namespace Game
{
    public class GameVideoRecordData : IStateData
    {
        public List<string> playerBalletVideoList = new List<string>();
        public List<string> playerHiphopVideoList = new List<string>();

        public List<string> balletRankVideoList = new List<string>();
        public List<string> hiphopRankVideoList = new List<string>();

        public string SaveStr = string.Empty;
        /// <summary>
        /// GetStateName, ToString and ToLogString all return the same fixed name.
        /// </summary>
        public string GetStateName()
        {
            return "GameVideoState";
        }
        public override string ToString()
        {
            return "GameVideoState";
        }

        public string ToLogString()
        {
            return "GameVideoState";
        }

        public IStateData Clone()
        {
            return new GameVideoRecordData
            {
                SaveStr = SaveStr,
                playerBalletVideoList = new List<string>(playerBalletVideoList),
                playerHiphopVideoList = new List<string>(playerHiphopVideoList),
                balletRankVideoList = new List<string>(balletRankVideoList),
                hiphopRankVideoList = new List<string>(hiphopRankVideoList)
            };
        }
    }
}
