/*
 * Record for one dress-up category: scene and category keys, icon and background paths, item
 * prefab path, grid layout and an optional animation.
 */
using ZenmeNia;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class TallenorDressupCategoryData
    {
        public string CategoryID;
        public string SceneID;
        public string m_IconNormalPath;
        public string m_IconSelectedPath;
        public string m_BGNormalPath;
        public string m_BGSelectPath;
        public string m_ItemPrefabsPath;
        public GridInfo m_ItemGridInfo;

        public CCAnimationData m_Animation;
    }

    /// <summary>
    /// Signal carrying a category button; TallenorDressupSceneModule binds it.
    /// </summary>
    public class TallenorDressupCategoryBtnClickSignal : strange.extensions.signal.impl.Signal<TallenorDressupCategoryButton> { }
}
