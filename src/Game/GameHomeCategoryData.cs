/*
 * Plain data for one home category: sprite paths for its tab, the prefab path and grid layout for
 * its item buttons, and its items.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenmeNia;

namespace Game
{
    public class GameHomeCategoryData
    {
        public GameHomeCategory Category;

        public string m_IconNormalPath;
        public string m_IconSelectedPath;
        public string m_BGNormalPath;
        public string m_BGSelectPath;
        public string m_ItemPrefabsPath;

        public List<GameHomeItemData> ItemList;

        //for ItemScrow
        public GridInfo m_ItemGridInfo;
    }
}
