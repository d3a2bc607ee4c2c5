/*
 * Plain data holders for a dance-effect category and its items, holding resource paths and
 * selection state but no behaviour.
 */
using System.Collections.Generic;

namespace Game
{
    public class GameDanceEffectCategoryData
    {
        public DanceEffectCategory CategoryID;
        public string m_IconNormalPath;
        public string m_IconSelectedPath;
        public string m_BGNormalPath;
        public string m_BGSelectPath;
        public string m_ItemPrefabsPath;
        /// <summary>
        /// Items listed under this category; each item also carries its own category id and index.
        /// </summary>
        public List<GameDanceEffectItemData> m_DanceItems;
    }

    public class GameDanceEffectItemData
    {
        public int m_Index;
        public bool m_Select;
        public DanceEffectCategory CategoryID;
        public string m_IconPath;
        public string m_TargetObjPath;
    }
}
