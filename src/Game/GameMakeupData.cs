/*
 * Holds the fixed configuration for the makeup screen: per-category settings (icons, item prefab,
 * paint brush and mask data, target paint layer), per-category item lists built from numbered
 * resource paths, material property names for two paint layers, and grid layout values for item
 * lists. The category list and the item dictionary are each built on the first call to
 * GetCategoryList or GetItemList, cached in their field, and never rebuilt or cleared.
 * GetCategoryData searches the cached category list. GetPaintSize and GetGridInfo are virtual, so
 * a subclass can change brush sizes and layout; GetPaintSize is read while the category list is
 * being built, so an override changes the cached PaintData too.
 */
using System.Collections.Generic;
using UnityEngine;


namespace Game
{
    public class GameMakeupData : ZenmeNia.ITallenorMakeupData
    {
        /// <summary>
        /// Seven entries in the order InitCategoryData adds them; Eyebrow and Eyecolor have items
        /// in m_ItemDatas but no entry here.
        /// </summary>
        List<ZenmeNia.TallenorMakeupCategoryData> m_CategoryList;
        /// <summary>
        /// Eight categories mapped to their item lists, each list built once by InitItemData.
        /// </summary>
        Dictionary<ZenmeNia.TallenorMakeupCategory, List<ZenmeNia.TallenorMakeupItemData>> m_ItemDatas;

        public List<ZenmeNia.TallenorMakeupCategoryData> GetCategoryList()
        {
            if(m_CategoryList == null)
                InitCategoryData();

            return m_CategoryList;
        }

        /// <summary>
        /// Linear search of the cached list; returns null for any category with no entry, such as
        /// Eyebrow or Eyecolor.
        /// </summary>
        virtual public ZenmeNia.TallenorMakeupCategoryData GetCategoryData(ZenmeNia.TallenorMakeupCategory pCategory)
        {
            foreach(var data in GetCategoryList())
            {
                if(data.Category == pCategory)
                {
                    return data;
                }
            }
            return null;
        }

        public List<ZenmeNia.TallenorMakeupItemData> GetItemList(ZenmeNia.TallenorMakeupCategory pCategory)
        {
            if(m_ItemDatas == null)
                InitItemData();

            // A category without items gives null rather than an empty list, so callers have to
            // check the result.
            if(m_ItemDatas.ContainsKey(pCategory))
            {
                return m_ItemDatas[pCategory];
            }

            return null;
        }

        /// <summary>
        /// Head_Layer1 gives "_DetailTex1" and Head_Layer2 gives "_DetailTex2"; every other layer,
        /// including Head (Cheek) and EyeLash (Eyelash) used below, gives an empty string.
        /// </summary>
        public string GetMaterialProperty(ZenmeNia.TallenorMakeupPaintLayer layer)
        {
            switch(layer)
            {
            case ZenmeNia.TallenorMakeupPaintLayer.Head_Layer1:
                return "_DetailTex1";
            case ZenmeNia.TallenorMakeupPaintLayer.Head_Layer2:
                return "_DetailTex2";
            }

            return string.Empty;
        }

        void InitCategoryData()
        {
            // GetCategoryList calls this only while the field is null, so this check always
            // creates a new list there.
            if(m_CategoryList == null)
                m_CategoryList = new List<ZenmeNia.TallenorMakeupCategoryData>();

            // One variable is reused for all seven entries; each block must assign a fresh
            // instance before setting fields, or it would change the object already added.
            ZenmeNia.TallenorMakeupCategoryData data;

            // 眼影 ++++++++=======================
            data = new ZenmeNia.TallenorMakeupCategoryData();
            data.Category = ZenmeNia.TallenorMakeupCategory.Eyeshadow;
            data.m_IconNormalPath = "sprites/category/makeup_icon_eyeshadow";
            data.m_IconSelectedPath = "sprites/category/makeup_icon_eyeshadow_s";
            data.m_ItemPrefabsPath = "prefabs/Makeup_Item_EyeShadow";
            // Eyeshadow gets an 80×80 brush from GetPaintSize and mask "mask/eyeshadow_mask". Its
            // PaintLayer Head_Layer2 maps to "_DetailTex2" in GetMaterialProperty.
            data.PaintData = CreatePaintData_PaintTexture("eyeshadow", GetPaintSize(data.Category), 0);
            data.PaintLayer = ZenmeNia.TallenorMakeupPaintLayer.Head_Layer2;
            m_CategoryList.Add(data);

            // 眼线 ++++++++=======================
            data = new ZenmeNia.TallenorMakeupCategoryData();
            data.Category = ZenmeNia.TallenorMakeupCategory.Eyeline;
            data.m_IconNormalPath = "sprites/category/makeup_icon_eyeline";
            data.m_IconSelectedPath = "sprites/category/makeup_icon_eyeline_s";
            data.m_ItemPrefabsPath = "prefabs/Makeup_Item_EyeLine";
            // Eyeline has no case in GetPaintSize, so it gets the default 128×128 brush; its paint
            // layer id is 1, unlike Eyeshadow's 0, though both use Head_Layer2.
            data.PaintData = CreatePaintData_PaintTexture("eyeline", GetPaintSize(data.Category), 1);
            data.PaintLayer = ZenmeNia.TallenorMakeupPaintLayer.Head_Layer2;
            m_CategoryList.Add(data);

            // 假睫毛 ++++++++=======================
            data = new ZenmeNia.TallenorMakeupCategoryData();
            data.Category = ZenmeNia.TallenorMakeupCategory.Eyelash;
            data.m_IconNormalPath = "sprites/category/makeup_icon_eyelash";
            data.m_IconSelectedPath = "sprites/category/makeup_icon_eyelash_s";
            data.m_ItemPrefabsPath = "prefabs/Makeup_Item_EyeLash";
            // Eyelash gets 128×128. Its PaintLayer EyeLash has no case in GetMaterialProperty,
            // which returns an empty string for it.
            data.PaintData = CreatePaintData_PaintTexture("eyelash", GetPaintSize(data.Category), 1);
            data.PaintLayer = ZenmeNia.TallenorMakeupPaintLayer.EyeLash;
            m_CategoryList.Add(data);

            // 口红 ++++++++=======================
            data = new ZenmeNia.TallenorMakeupCategoryData();
            data.Category = ZenmeNia.TallenorMakeupCategory.Lipstick;
            data.m_IconNormalPath = "sprites/category/makeup_icon_lipstick";
            data.m_IconSelectedPath = "sprites/category/makeup_icon_lipstick_s";
            data.m_ItemPrefabsPath = "prefabs/Makeup_Item_Lipstick";
            // Lipstick gets an 80×80 brush and paints into Head_Layer1, the "_DetailTex1"
            // property.
            data.PaintData = CreatePaintData_PaintTexture("lipstick", GetPaintSize(data.Category), 0);
            data.PaintLayer = ZenmeNia.TallenorMakeupPaintLayer.Head_Layer1;
            m_CategoryList.Add(data);

            // 唇彩 ++++++++=======================
            data = new ZenmeNia.TallenorMakeupCategoryData();
            data.Category = ZenmeNia.TallenorMakeupCategory.Lipgloss;
            data.m_IconNormalPath = "sprites/category/makeup_icon_lipgloss";
            data.m_IconSelectedPath = "sprites/category/makeup_icon_lipgloss_s";
            data.m_ItemPrefabsPath = "prefabs/Makeup_Item_Lipgloss";
            // Lipgloss passes the "lipstick" mask tag, so it shares the mask path
            // "mask/lipstick_mask" with Lipstick, as well as the 80×80 brush and Head_Layer1.
            data.PaintData = CreatePaintData_PaintTexture("lipstick", GetPaintSize(data.Category), 0);
            data.PaintLayer = ZenmeNia.TallenorMakeupPaintLayer.Head_Layer1;
            m_CategoryList.Add(data);

            // 脸颊 ++++++++=======================
            data = new ZenmeNia.TallenorMakeupCategoryData();
            data.Category = ZenmeNia.TallenorMakeupCategory.Cheek;
            data.m_IconNormalPath = "sprites/category/makeup_icon_cheek";
            data.m_IconSelectedPath = "sprites/category/makeup_icon_cheek_s";
            data.m_ItemPrefabsPath = "prefabs/Makeup_Item_Cheek";
            // Cheek falls to the default 128×128 size. It targets the Head layer, for which
            // GetMaterialProperty returns an empty string.
            data.PaintData = CreatePaintData_PaintTexture("cheek", GetPaintSize(data.Category), 0);
            data.PaintLayer = ZenmeNia.TallenorMakeupPaintLayer.Head;
            m_CategoryList.Add(data);

            // 繪畫 ++++++++=======================
            data = new ZenmeNia.TallenorMakeupCategoryData();
            data.Category = ZenmeNia.TallenorMakeupCategory.Painting;
            data.m_IconNormalPath = "sprites/category/makeup_icon_painting";
            data.m_IconSelectedPath = "sprites/category/makeup_icon_painting_s";
            data.m_ItemPrefabsPath = "prefabs/Makeup_Item_Painting";
            // Painting uses the default 128×128 brush, paint layer id 1 and Head_Layer1, the same
            // layer as Lipstick and Lipgloss.
            data.PaintData = CreatePaintData_PaintTexture("painting", GetPaintSize(data.Category), 1);
            data.PaintLayer = ZenmeNia.TallenorMakeupPaintLayer.Head_Layer1;
            m_CategoryList.Add(data);
        }

        /// <summary>
        /// Each category gets its own list of items. m_Index is zero-based while the resource
        /// numbers are one-based and zero-padded to three digits, so i = 0 gives "..._001" and i =
        /// 11 gives "..._012". Dictionary.Add throws on a repeated key, so each category must
        /// appear once; GetItemList calls this only while the field is null.
        /// </summary>
        void InitItemData()
        {
            if(m_ItemDatas == null)
                m_ItemDatas = new Dictionary<ZenmeNia.TallenorMakeupCategory, List<ZenmeNia.TallenorMakeupItemData>>();

            // ==============================
            // 臉頰
            List<ZenmeNia.TallenorMakeupItemData> list = new List<ZenmeNia.TallenorMakeupItemData>();
            // Twelve cheek items. Each has two icons, the swatch and a "shua" variant, and the
            // same number is used in both icon paths and the texture path.
            for(int i = 0; i < 12; i++)
            {
                ZenmeNia.TallenorMakeupItemData data = new ZenmeNia.TallenorMakeupItemData();
                data.m_Index = (i);
                data.Category = ZenmeNia.TallenorMakeupCategory.Cheek;
                data.m_IconPaths = new string[] {
                    string.Format("sprites/cheek/makeup_cheek_{0:D3}", i + 1),
                    string.Format("sprites/cheek/makeup_cheek_shua_{0:D3}", i + 1)
                };
                data.m_TexturePath = string.Format("textures/cheek/cheek_{0:D3}", i+1);
                list.Add(data);
            }

            m_ItemDatas.Add(ZenmeNia.TallenorMakeupCategory.Cheek, list);

            // ==============================
            // 眉毛
            list = new List<ZenmeNia.TallenorMakeupItemData>();
            // Eyebrow items carry a single icon path, unlike the two-icon categories.
            for(int i = 0; i < 12; i++)
            {
                ZenmeNia.TallenorMakeupItemData data = new ZenmeNia.TallenorMakeupItemData();
                data.m_Index = i;
                data.Category = ZenmeNia.TallenorMakeupCategory.Eyebrow;
                data.m_IconPaths = new string[] {
                    string.Format("sprites/eyebrow/facemorph_eyebrow_{0:D3}", i + 1)
                };
                data.m_TexturePath = string.Format("textures/eyebrow/eyebrow_{0:D3}", i+1);
                list.Add(data);
            }

            m_ItemDatas.Add(ZenmeNia.TallenorMakeupCategory.Eyebrow, list);

            // ==============================
            // 眼珠
            list = new List<ZenmeNia.TallenorMakeupItemData>();
            for(int i = 0; i < 12; i++)
            {
                ZenmeNia.TallenorMakeupItemData data = new ZenmeNia.TallenorMakeupItemData();
                data.m_Index = i;
                data.Category = ZenmeNia.TallenorMakeupCategory.Eyecolor;
                data.m_IconPaths = new string[] {
                    string.Format("sprites/eyecolor/facemorph_eyecolor_{0:D3}", i+1)
                };
                // Eyecolor textures come from "textures/eye/" while their icons come from
                // "sprites/eyecolor/".
                data.m_TexturePath = string.Format("textures/eye/eyecolor_{0:D3}", i+1);
                list.Add(data);
            }

            m_ItemDatas.Add(ZenmeNia.TallenorMakeupCategory.Eyecolor, list);

            // ==============================
            // 假睫毛
            list = new List<ZenmeNia.TallenorMakeupItemData>();
            // The loop starts at 1, so it adds m_Index 1–11 (files 002–012), and the branch below
            // inserts m_Index 0 (file 001) after m_Index 6. The final order is
            // 1,2,3,4,5,6,0,7,8,9,10,11, still twelve items. For the first seven entries the list
            // position differs from m_Index: position 0 holds index 1, and position 6 holds index
            // 0.
            for(int i = 1; i < 12; i++)
            {
                ZenmeNia.TallenorMakeupItemData data = new ZenmeNia.TallenorMakeupItemData();
                data.m_Index = i;
                data.Category = ZenmeNia.TallenorMakeupCategory.Eyelash;
                data.m_IconPaths = new string[] {
                    string.Format("sprites/eyelash/eyelash_{0:D3}", i+1),
                    string.Format("sprites/eyelash/eyelash_brush_{0:D3}", i+1)
                };
                data.m_TexturePath = string.Format("textures/eyelash/eyelash_{0:D3}", i+1);
                list.Add(data);

                // Runs right after the item with m_Index 6 is added, so the first eyelash asset
                // becomes the seventh entry rather than the first.
                if(i == 6)
                {
                    data = new ZenmeNia.TallenorMakeupItemData();
                    data.m_Index = 0;
                    data.Category = ZenmeNia.TallenorMakeupCategory.Eyelash;
                    data.m_IconPaths = new string[] {
                        string.Format("sprites/eyelash/eyelash_{0:D3}", 1),
                        string.Format("sprites/eyelash/eyelash_brush_{0:D3}", 1)
                    };
                    data.m_TexturePath = string.Format("textures/eyelash/eyelash_{0:D3}", 1);
                    list.Add(data);
                }
            }

            m_ItemDatas.Add(ZenmeNia.TallenorMakeupCategory.Eyelash, list);

            // ==============================
            // 眼线
            list = new List<ZenmeNia.TallenorMakeupItemData>();
            for(int i = 0; i < 12; i++)
            {
                ZenmeNia.TallenorMakeupItemData data = new ZenmeNia.TallenorMakeupItemData();
                data.m_Index = i;
                data.Category = ZenmeNia.TallenorMakeupCategory.Eyeline;
                data.m_IconPaths = new string[] {
                    string.Format("sprites/eyeliner/makeup_eyeline_{0:D3}", i+1)
                };
                data.m_TexturePath = string.Format("textures/eyeline/eyeline_{0:D3}", i+1);
                list.Add(data);
            }
            m_ItemDatas.Add(ZenmeNia.TallenorMakeupCategory.Eyeline, list);

            // ==============================
            // 眼影
            list = new List<ZenmeNia.TallenorMakeupItemData>();
            for(int i = 0; i < 12; i++)
            {
                ZenmeNia.TallenorMakeupItemData data = new ZenmeNia.TallenorMakeupItemData();
                data.m_Index = i;
                data.Category = ZenmeNia.TallenorMakeupCategory.Eyeshadow;
                data.m_IconPaths = new string[] {
                    string.Format("sprites/eyeshadow/makeup_eyeshadow_{0:D3}", i+1),
                    string.Format("sprites/eyeshadow/makeup_eyeshadow_shua_{0:D3}", i+1)
                };
                data.m_TexturePath = string.Format("textures/eyeshadow/eyeshadow_{0:D3}", i+1);
                list.Add(data);
            }
            m_ItemDatas.Add(ZenmeNia.TallenorMakeupCategory.Eyeshadow, list);

            // ==============================
            // 唇彩 lipgloss
            list = new List<ZenmeNia.TallenorMakeupItemData>();
            // Lipgloss items follow the cheek pattern, with a swatch icon and a "shua" icon per
            // item.
            for(int i = 0; i < 12; i++)
            {
                ZenmeNia.TallenorMakeupItemData data = new ZenmeNia.TallenorMakeupItemData();
                data.m_Index = i;
                data.Category = ZenmeNia.TallenorMakeupCategory.Lipgloss;
                data.m_IconPaths = new string[] {
                    string.Format("sprites/lipgloss/makeup_lipgloss_{0:D3}", i+1),
                    string.Format("sprites/lipgloss/makeup_lipgloss_shua_{0:D3}", i+1)
                };
                data.m_TexturePath = string.Format("textures/lipgloss/lipgloss_{0:D3}", i+1);
                list.Add(data);
            }

            m_ItemDatas.Add(ZenmeNia.TallenorMakeupCategory.Lipgloss, list);

            // ==============================
            // lipstick
            list = new List<ZenmeNia.TallenorMakeupItemData>();
            for(int i = 0; i < 12; i++)
            {
                ZenmeNia.TallenorMakeupItemData data = new ZenmeNia.TallenorMakeupItemData();
                data.m_Index = i;
                data.Category = ZenmeNia.TallenorMakeupCategory.Lipstick;
                data.m_IconPaths = new string[] {
                    string.Format("sprites/lipstick/makeup_lipstick_{0:D3}", i+1)
                };
                data.m_TexturePath = string.Format("textures/lipstick/lipstick_{0:D3}", i+1);
                list.Add(data);
            }

            m_ItemDatas.Add(ZenmeNia.TallenorMakeupCategory.Lipstick, list);

            // ==============================
            // Painting
            list = new List<ZenmeNia.TallenorMakeupItemData>();
            for(int i = 0; i < 12; i++)
            {
                ZenmeNia.TallenorMakeupItemData data = new ZenmeNia.TallenorMakeupItemData();
                data.m_Index = i;
                data.Category = ZenmeNia.TallenorMakeupCategory.Painting;
                data.m_IconPaths = new string[] {
                    string.Format("sprites/painting/makeup_painting_{0:D3}", i+1),
                    string.Format("sprites/painting/makeup_painting_brush", i+1)
                };
                data.m_TexturePath = string.Format("textures/painting/painting_{0:D3}", i+1);
                list.Add(data);
            }

            m_ItemDatas.Add(ZenmeNia.TallenorMakeupCategory.Painting, list);
        }

        /// <summary>
        /// The brush path is always "brush/brush". A mask tag becomes "mask/&lt;tag&gt;_mask", so
        /// "cheek" gives "mask/cheek_mask", while a null or empty tag gives an empty mask path.
        /// Every call in this class passes only the first three arguments, so blendColor stays
        /// false and faceToCamera stays true.
        /// </summary>
        protected ZenmeNia.TallenorMakeupCategoryPaintData_PaintTexture CreatePaintData_PaintTexture(string maskTag, Vector2 brushSize, int paintLayerId = 0, bool blendColor = false, bool faceToCamera = true)
        {
            ZenmeNia.TallenorMakeupCategoryPaintData_PaintTexture data = new ZenmeNia.TallenorMakeupCategoryPaintData_PaintTexture();
            data.paintBrushPath = "brush/brush";
            if(string.IsNullOrEmpty(maskTag))
                data.paintMaskPath = string.Empty;
            else
                data.paintMaskPath = "mask/" + maskTag + "_mask";
            data.paintLayerId = paintLayerId;
            data.BrushSize = brushSize;
            data.paintBlendColor = blendColor;
            data.faceToCameraWhenPaint = faceToCamera;
            return data;
        }

        /// <summary>
        /// Eyeshadow, Lipgloss and Lipstick get 80×80. Eyelash gets 128×128 from its own case,
        /// which matches the default that every other category also receives.
        /// </summary>
        virtual protected Vector2 GetPaintSize(ZenmeNia.TallenorMakeupCategory category)
        {
            switch(category)
            {
            case ZenmeNia.TallenorMakeupCategory.Eyelash:
                return new Vector2(128.0f, 128.0f);
            case ZenmeNia.TallenorMakeupCategory.Eyeshadow:
                return new Vector2(80.0f, 80.0f);
            case ZenmeNia.TallenorMakeupCategory.Lipgloss:
            case ZenmeNia.TallenorMakeupCategory.Lipstick:
                return new Vector2(80.0f, 80.0f);
            }

            return new Vector2(128.0f, 128.0f);
        }

        /// <summary>
        /// Builds a new GridInfo on every call. Unity's RectOffset takes left, right, top, bottom,
        /// so a negative left padding, such as Cheek's -35 or Painting's -10, shifts the cells
        /// left. Horizontal spacing is 0 in every branch. For example, Eyeline stacks 202×48 cells
        /// 65 apart, with 70 of padding above and below. The default branch matches Painting except
        /// that its left padding is 0.
        /// </summary>
        virtual public GridInfo GetGridInfo(ZenmeNia.TallenorMakeupCategory category)
        {
            GridInfo gridInfo;

            gridInfo = new GridInfo();
            switch(category)
            {
            case ZenmeNia.TallenorMakeupCategory.Cheek:
                gridInfo.padding = new RectOffset(-35, 0, 25, 25);
                gridInfo.cellSize = new Vector2(159, 142);
                gridInfo.spacing = new Vector2(0, 27);
                break;
            case ZenmeNia.TallenorMakeupCategory.Eyebrow:
                gridInfo.padding = new RectOffset(0, 0, 25, 25);
                gridInfo.cellSize = new Vector2(176, 98);
                gridInfo.spacing = new Vector2(0, 40);
                break;
            case ZenmeNia.TallenorMakeupCategory.Eyecolor:
                gridInfo.padding = new RectOffset(0, 0, 40, 40);
                gridInfo.cellSize = new Vector2(198, 96);
                gridInfo.spacing = new Vector2(0, 40);
                break;
            case ZenmeNia.TallenorMakeupCategory.Eyelash:
                gridInfo.padding = new RectOffset(0, 0, 25, 25);
                gridInfo.cellSize = new Vector2(192, 134);
                gridInfo.spacing = new Vector2(0, 34);
                break;
            case ZenmeNia.TallenorMakeupCategory.Eyeline:
                gridInfo.padding = new RectOffset(0, 0, 70, 70);
                gridInfo.cellSize = new Vector2(202, 48);
                gridInfo.spacing = new Vector2(0, 65);
                break;
            case ZenmeNia.TallenorMakeupCategory.Lipstick:
                gridInfo.padding = new RectOffset(0, 0, 25, 25);
                gridInfo.cellSize = new Vector2(168, 135);
                gridInfo.spacing = new Vector2(0, 0);
                break;
            case ZenmeNia.TallenorMakeupCategory.Lipgloss:
                gridInfo.padding = new RectOffset(30, 0, 10, 10);
                gridInfo.cellSize = new Vector2(168, 118);
                gridInfo.spacing = new Vector2(0, 0);
                break;
            case ZenmeNia.TallenorMakeupCategory.Painting:
                gridInfo.padding = new RectOffset(-10, 0, 25, 25);
                gridInfo.cellSize = new Vector2(168, 160);
                gridInfo.spacing = new Vector2(0, 10);
                break;
            default:
                gridInfo.padding = new RectOffset(0, 0, 25, 25);
                gridInfo.cellSize = new Vector2(168, 160);
                gridInfo.spacing = new Vector2(0, 10);
                break;
            }

            return gridInfo;
        }

    }
}
