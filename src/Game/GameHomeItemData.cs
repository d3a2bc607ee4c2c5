/*
 * Plain data for one item: its position in the list, its category and its icon path.
 */
using UnityEngine;
using ZenmeNia;

namespace Game
{
    public class GameHomeItemData
    {
        public int m_Index;
        public GameHomeCategory Category;
        public string m_IconPath;
    }
}
