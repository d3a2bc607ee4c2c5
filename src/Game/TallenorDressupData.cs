/*
 * Fixed dress-up catalogue built once in the constructor. Each category is keyed by a scene string
 * ("hiphop" or "ballet") plus a category string, and gets icon paths derived from an icon name,
 * shared background and prefab paths, a grid layout chosen by category name and an optional
 * animation clip. GetSceneID turns a TallenorSceneID into the scene string that GetCategoryList
 * and GetCategoryData take.
 */
using System.Collections.Generic;
using System.Linq;
using ZenmeNia;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class TallenorDressupData
    {
        /// <summary>
        /// Filled only by CreateCategoryData; lookups scan it linearly.
        /// </summary>
        private List<TallenorDressupCategoryData> m_CategoryList;

        /// <summary>
        /// Maps the two dress-up scene ids to the strings stored as SceneID; other ids have no
        /// entry.
        /// </summary>
        private Dictionary<TallenorSceneID, string> m_SceneIDs;

        public TallenorDressupData()
        {
            // The whole table is built here, so a new instance holds every category and nothing is
            // added later.
            InitDressupData();
        }

        private void InitDressupData()
        {
            m_SceneIDs = new Dictionary<TallenorSceneID, string>();
            m_SceneIDs.Add(TallenorSceneID.DressupHiphop, "hiphop");
            m_SceneIDs.Add(TallenorSceneID.DressupBallet, "ballet");
            m_CategoryList = new List<TallenorDressupCategoryData>();
            // GameAnimatorData must be resolvable from TallenorRoot before this data is constructed.
            GameAnimatorData gameAnimatorData = TallenorRoot.GetInstance<GameAnimatorData>();

            //1: hiphop
            CreateCategoryData("hiphop", "top", "hiphop_tops", gameAnimatorData.CA_Dressup_Hiphop_Top);
            // Categories reuse the top and bottom dress-up clips, so several share one animation.
            CreateCategoryData("hiphop", "pants", "hiphop_pants", gameAnimatorData.CA_Dressup_Hiphop_Bottom);
            CreateCategoryData("hiphop", "jackets", "hiphop_jackets", gameAnimatorData.CA_Dressup_Hiphop_Top);
            CreateCategoryData("hiphop", "shoes", "hiphop_shoes", gameAnimatorData.CA_Dressup_Hiphop_Bottom);
            CreateCategoryData("hiphop", "hairdeco", "hiphop_hair_deco", gameAnimatorData.CA_Dressup_Hiphop_Top);
            // Without an animation argument m_Animation stays null, as for hip-hop accessories,
            // ballet accessories and tutus.
            CreateCategoryData("hiphop", "accessories", "hiphop_accessories");

            //2: ballet
            CreateCategoryData("ballet", "accessories", "ballet_accessories");
            CreateCategoryData("ballet", "hairdeco", "ballet_hairdeco", gameAnimatorData.CA_Dressup_Ballet_Top);
            CreateCategoryData("ballet", "leotards", "ballet_leotards", gameAnimatorData.CA_Dressup_Ballet_Top);
            CreateCategoryData("ballet", "shoes", "ballet_shoes", gameAnimatorData.CA_Dressup_Ballet_Bottom);
            CreateCategoryData("ballet", "skirts", "ballet_skirt", gameAnimatorData.CA_Dressup_Ballet_Top);
            CreateCategoryData("ballet", "tights", "ballet_tights", gameAnimatorData.CA_Dressup_Ballet_Bottom);
            CreateCategoryData("ballet", "tutus", "ballet_tutus");
        }

        /// <summary>
        /// Example: icon name "ballet_tights" gives "Sprite/Category/ballet_tights" and
        /// "Sprite/Category/ballet_tights_s"; the backgrounds and item prefab path are the same for
        /// every category.
        /// </summary>
        private void CreateCategoryData(string pSceneId, string pCategoryId, string pIconName, CCAnimationData pAnim = null)
        {
            TallenorDressupCategoryData categoryData = new TallenorDressupCategoryData();
            categoryData.m_IconNormalPath = "Sprite/Category/" + pIconName;
            categoryData.m_IconSelectedPath = "Sprite/Category/" + pIconName + "_s";
            categoryData.SceneID = pSceneId;
            categoryData.CategoryID = pCategoryId;
            categoryData.m_Animation = pAnim;
            categoryData.m_BGNormalPath = "Category/btn_normal";
            categoryData.m_BGSelectPath = "Category/btn_focus";
            categoryData.m_ItemPrefabsPath = "prefabs/Dressup_Item";
            // Layout depends only on the category name, so "shoes" and "accessories" lay out the
            // same in both scenes.
            categoryData.m_ItemGridInfo = GetGridInfo(categoryData.CategoryID);
            m_CategoryList.Add(categoryData);
        }

        /// <summary>
        /// Returns the first entry matching both keys, or null; e.g. ("shoes", "ballet") skips the
        /// hip-hop shoes entry, and a name found in only one scene, such as "tutus" with "hiphop",
        /// returns null.
        /// </summary>
        public TallenorDressupCategoryData GetCategoryData(string pCategoryID, string pSceneId)
        {
            foreach (TallenorDressupCategoryData categoryData in m_CategoryList)
            {
                if (categoryData.CategoryID == pCategoryID && categoryData.SceneID == pSceneId)
                {
                    return categoryData;
                }
            }
            return null;
        }

        /// <summary>
        /// Unmapped ids return null, which matches no category's SceneID, although GetCategoryList
        /// would still return the ballet names for it.
        /// </summary>
        public string GetSceneID(TallenorSceneID pSceneID)
        {
            if (m_SceneIDs.ContainsKey(pSceneID))
            {
                return m_SceneIDs[pSceneID];
            }
            return null;
        }

        /// <summary>
        /// Only "hiphop" selects the hip-hop names; any other value, null included, gets the ballet
        /// names. A new array is built on each call, and its order differs from the order in which
        /// categories are created.
        /// </summary>
        public string[] GetCategoryList(string sceneID)
        {
            if (sceneID == "hiphop")
            {
                return new List<string> { "top", "pants", "jackets", "shoes", "hairdeco", "accessories" }.ToArray();
            }
            else return new List<string> { "leotards","tutus", "tights", "skirts", "shoes", "hairdeco","accessories" }.ToArray();
        }

        /// <summary>
        /// Virtual so a subclass can supply other layouts. RectOffset takes left, right, top and
        /// bottom, so the -10 for "hairdeco" is a negative top padding; unknown names fall through
        /// to the default case.
        /// </summary>
        protected virtual GridInfo GetGridInfo(string categoryID)
        {
            GridInfo info = new GridInfo();
            switch (categoryID)
            {
                case "accessories":
                    info.padding = new RectOffset(0, 0, 30, 30);
                    info.cellSize = new Vector2(100, 100);
                    info.spacing = new Vector2(10, 35);
                    break;
                case "hairdeco":
                    info.padding = new RectOffset(0, 0, -10, 30);
                    info.cellSize = new Vector2(100, 140);
                    info.spacing = new Vector2(10, 0);
                    break;
                case "jackets":
                    info.padding = new RectOffset(0, 0, 10, 30);
                    info.cellSize = new Vector2(100, 145);
                    info.spacing = new Vector2(10, 26);
                    break;
                case "pants":
                    info.padding = new RectOffset(0, 0, 10, 30);
                    info.cellSize = new Vector2(100, 145); ;
                    info.spacing = new Vector2(10, 30);
                    break;
                case "shoes":
                    info.padding = new RectOffset(0, 0, 0, 30);
                    info.cellSize = new Vector2(100, 137);
                    info.spacing = new Vector2(10, 0);
                    break;
                case "top":
                    info.padding = new RectOffset(0, 0, 10, 30);
                    info.cellSize = new Vector2(100, 145);
                    info.spacing = new Vector2(10, 26);
                    break;
                // The ballet categories share a 100 by 130 cell and differ only in vertical
                // spacing: 12 for leotards, 10 for skirts, 40 for tights and tutus.
                case "leotards"://ballet
                    info.padding = new RectOffset(0, 0, 0, 30);
                    info.cellSize = new Vector2(100, 130);
                    info.spacing = new Vector2(10, 12);
                    break;
                case "skirts":
                    info.padding = new RectOffset(0, 0, 0, 30);
                    info.cellSize = new Vector2(100, 130);
                    info.spacing = new Vector2(10, 10);
                    break;
                case "tights":
                    info.padding = new RectOffset(0, 0, 0, 30);
                    info.cellSize = new Vector2(100, 130);
                    info.spacing = new Vector2(10, 40);
                    break;
                case "tutus":
                    info.padding = new RectOffset(0, 0, 0, 30);
                    info.cellSize = new Vector2(100, 130);
                    info.spacing = new Vector2(10, 40);
                    break;
                default:
                    info.padding = new RectOffset(0, 0, 0, 30);
                    info.cellSize = new Vector2(100, 130);
                    info.spacing = new Vector2(10, 0);
                    break;
            }
            return info;
        }
    }
}
