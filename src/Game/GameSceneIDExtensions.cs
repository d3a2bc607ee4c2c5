/*
 * Maps scene IDs to two sets of display names and finds a scene ID from a name.
 */
using System;

namespace Game
{
    public static class GameSceneIDExtensions
    {
        /// <summary>
        /// Only CoverPage and Map have names; every other ID yields the literal string "null".
        /// </summary>
        public static String GetSceneName(this TallenorSceneID ID)
        {
            switch (ID)
            {
                default:
                    return "null";
                case TallenorSceneID.CoverPage:
                    return "CoverPage";

                case TallenorSceneID.Map:
                    return "Map";

            }
        }
        public static String GetFlurrySceneName(this TallenorSceneID ID)
        {
            switch(ID)
            {
                case TallenorSceneID.Map:
                    return "Map";
                case TallenorSceneID.CoverPage:
                    return "Cover";
                default:
                    return "null";
            }
        }
        
        /// <summary>
        /// Compares case-insensitively against each enum value in Enum.GetValues order and returns
        /// the first match, so "map" finds Map. A name that matches nothing returns None, and a
        /// null name throws.
        /// </summary>
        public static TallenorSceneID GetSceneID(string sceneName)
        {
            var tArray = Enum.GetValues(typeof(TallenorSceneID));
            foreach (TallenorSceneID v in tArray)
            {
                if (v.GetSceneName().ToLower() == sceneName.ToLower())
                    return v;
            }
            return TallenorSceneID.None;
        }
    }
}
