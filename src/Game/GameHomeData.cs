/*
 * Builds the home screen's catalogue of face categories and items, and applies chosen options to a
 * role by turning item indices into dress item names, skin colours, blend-shape weights or painted
 * makeup textures. The constructor builds the category list and, through ItemList, every
 * per-category item list, and none of that work touches the injected properties. Each face setter
 * saves the index to the global role record only for the current role, then changes the role's
 * renderers. Makeup goes through two cached paint kits, one per head detail layer, which last
 * until ClearPaintKit drops them.
 */
using System;
using System.Collections.Generic;
using ZenmeNia;
using UnityEngine;

namespace Game
{
    public class GameHomeData:IGameHomeData
    {
        [Inject]
        public GameGlobalData globalData {get;set;}

        [Inject]
        public ITallenorMakeupData makeupData { get; set;}

        [Inject]
        public TallenorRoleControl roleControl { get; set; }

        #region 定制化数据

        /// <summary>
        /// Filled once by InitCategoryData; GetCategoryData reads it directly and relies on the
        /// constructor having built it.
        /// </summary>
        private List<GameHomeCategoryData> m_CategoryList = null;
        /// <summary>
        /// Item lists keyed by category, built lazily on the first ItemList call, which happens
        /// during the constructor.
        /// </summary>
        private Dictionary<GameHomeCategory, List<GameHomeItemData>> m_ItemDatas = null;

        /// <summary>
        /// Six skin tints picked by SetSkinColor's index, matching the six items a non-eye category
        /// gets, so valid indices run from 0 to 5 and a larger one throws.
        /// </summary>
        Color32[] mSkinColor = new Color32[]
        {
            new Color32(154, 154, 154, 255),
            new Color32(144, 144, 142, 255),
            new Color32(135, 132, 132, 255),
            new Color32(143, 125, 112, 255),
            new Color32(128, 107, 103, 255),
            new Color32(99, 84, 73, 255)
        };

        #endregion

        /// <summary>
        /// Building here means every category and item list exists before any getter runs.
        /// </summary>
        public GameHomeData()
        {
            this.CategoryList();
        }

        public List<GameHomeCategoryData> CategoryList()
        {
            if (this.m_CategoryList == null)
            {
                this.InitCategoryData();
            }

            return this.m_CategoryList;
        }

        public GameHomeCategoryData GetCategoryData(GameHomeCategory pCategory)
        {
            // Returns null for a category that is not in the list, which includes None because
            // both init loops skip it.
            return this.m_CategoryList.Find(data => data.Category == pCategory);
        }


        #region init

        private void InitCategoryData()
        {
            if (this.m_CategoryList == null)
            {
                this.m_CategoryList = new List<GameHomeCategoryData>();
            }

            // One entry per enum value except None, in ascending order of the enum's values, which
            // becomes the order of the list.
            foreach (GameHomeCategory _category in Enum.GetValues(typeof(GameHomeCategory)))
            {
                if (_category == GameHomeCategory.None)
                    continue;

                GameHomeCategoryData _data = new GameHomeCategoryData();
                _data.Category = _category;
                this.SetFormatData(_data);

                this.m_CategoryList.Add(_data);
            }
        }

        void SetFormatData(GameHomeCategoryData pData)
        {
            var _category = pData.Category;
            // The lower-cased category name forms the icon paths, so for EyeBall the normal icon
            // is "sprites/category/home_icon_eyeball" and the selected one adds "_s".
            string _lower = _category.ToString().ToLower();
            pData.m_IconNormalPath = string.Format("sprites/category/home_icon_{0}", _lower);
            pData.m_IconSelectedPath = string.Format("sprites/category/home_icon_{0}_s", _lower);
            pData.m_BGNormalPath = "Category/btn_normal";
            pData.m_BGSelectPath = "Category/btn_focus";
            pData.m_ItemPrefabsPath = "prefabs/home_item";
            // The first category to reach here makes ItemList run InitItemData, which builds the
            // lists for all categories at once.
            pData.ItemList = this.ItemList(_category);
            pData.m_ItemGridInfo = this.GetGridInfo(_category);
        }

        /// <summary>
        /// Every category currently gets the default layout: 25 units of padding top and bottom,
        /// 168 by 160 cells and 10 units of vertical spacing. Subclasses can override this per
        /// category.
        /// </summary>
        protected virtual GridInfo GetGridInfo(GameHomeCategory category)
        {
            GridInfo data = new GridInfo();

            switch (category)
            {
                default:
                    data.padding = new RectOffset(0, 0, 25, 25);
                    data.cellSize = new Vector2(168 , 160 );
                    data.spacing = new Vector2(00, 10);
                    break;
            }

            return data;
        }

        private List<GameHomeItemData> ItemList(GameHomeCategory pCategory)
        {
            if (this.m_ItemDatas == null)
            {
                this.InitItemData();
            }

            // Gives null for a category with no list, which can only be None.
            if (this.m_ItemDatas.ContainsKey(pCategory))
            {
                return this.m_ItemDatas[pCategory];
            }

            return null;
        }


        private void InitItemData()
        {
            if (this.m_ItemDatas == null)
            {
                this.m_ItemDatas = new Dictionary<GameHomeCategory, List<GameHomeItemData>>();
            }

            foreach (GameHomeCategory _category in Enum.GetValues(typeof(GameHomeCategory)))
            {
                if (_category == GameHomeCategory.None)
                    continue;

                List<GameHomeItemData> _list = new List<GameHomeItemData>();
                int itemCount = this.GetHomeItemCount(_category);
                for (int i = 0; i < itemCount; i++)
                {
                    GameHomeItemData _data = new GameHomeItemData();
                    _data.m_Index = i;
                    _data.Category = _category;
                    // Item icons are numbered from 1 with three digits, so index 0 of EyeBrow maps
                    // to "sprites/item/home_item_eyebrow_001".
                    _data.m_IconPath = string.Format("sprites/item/home_item_{0}_{1:D3}", _category.ToString().ToLower(), i + 1);
                    _list.Add(_data);
                }

                this.m_ItemDatas.Add(_category, _list);
            }
        }


        /// <summary>
        /// Eye colours and eyebrows offer 12 items and every other category offers 6, which is also
        /// the range the size setters loop over.
        /// </summary>
        private int GetHomeItemCount(GameHomeCategory pCategory)
        {
            if (pCategory == GameHomeCategory.EyeBall || pCategory == GameHomeCategory.EyeBrow)
            {
                return 12;
            }
            else
            {
                return 6;
            }
        }

        #endregion

        #region set data

        /// <summary>
        /// Saves a value only for the dancer being edited (the scene's current one), so replaying
        /// a saved face on a dancer, as the intro does for both, saves nothing.
        /// </summary>
        private void Save(TallenorRoleEntity pRole, Action<GameRoleDB> pSet)
        {
            if (pRole == roleControl.CurRole)
            {
                pSet(globalData.curRoleInfos);
                globalData.SaveRoleInfos();
            }
        }

        public void SetEyeBall(TallenorRoleEntity pRole, int pIndex)
        {
            // The index is saved before the visual change, and Save ignores roles other than the
            // current one.
            Save(pRole, info => info.eyeball = pIndex);

            // Dress item names are numbered from 1, so index 0 adds "eyeball_001".
            string _name = string.Format("{0}_{1:D3}", "eyeball", pIndex + 1);
            pRole.Dress.AddDressItem(_name);
        }

        public void SetEyeBrow(TallenorRoleEntity pRole, int pIndex)
        {
            Save(pRole, info => info.eyebrow = pIndex);

            string _name = string.Format("{0}_{1:D3}", "eyebrow", pIndex + 1);
            pRole.Dress.AddDressItem(_name);
        }

        public void SetSkinColor(TallenorRoleEntity pRole, int pIndx)
        {
            Save(pRole, info => info.skincolor = pIndx);

            SkinnedMeshRenderer _bodyRender = pRole.Body.GetRenderer(TallenorRoleRendererID.Body);
            SkinnedMeshRenderer _head = pRole.Body.GetRenderer(TallenorRoleRendererID.Head);

            // Body and head get the same colour so the skin matches across both meshes.
            Color32 _skincolor = mSkinColor[pIndx];

            _bodyRender.material.color = _skincolor;
            _head.material.color = _skincolor;

        }


        public void SetFaceSize(TallenorRoleEntity pRole, int pIndx)
        {
            SkinnedMeshRenderer _head = pRole.Body.GetRenderer(TallenorRoleRendererID.Head);

            // Head blend shapes are split into blocks of six: mouth 0 to 5, face 6 to 11, nose 12
            // to 17 and eye 18 to 23. Face runs its block in reverse, so index 0 drives shape 11
            // and index 5 drives shape 6.
            for (int i = 0; i < 6; i++)
            {
                int _shopidx = 11 - i;

                // Exactly one shape in the block is set to 100 and the rest to 0. An index outside
                // 0 to 5 zeros the whole block and saves nothing.
                if (i == pIndx)
                {
                    // The lambda runs at once inside Save, so it stores the current loop value,
                    // which equals pIndx.
                    Save(pRole, info => info.facesize = i);

                    _head.SetBlendShapeWeight(_shopidx, 100);
                }
                else
                {
                    _head.SetBlendShapeWeight(_shopidx, 0);
                }
            }
        }

        public void SetEyeSize(TallenorRoleEntity pRole, int pIndx)
        {
            SkinnedMeshRenderer _eyeball = pRole.Body.GetRenderer(TallenorRoleRendererID.EyeBall);
            SkinnedMeshRenderer _head = pRole.Body.GetRenderer(TallenorRoleRendererID.Head);
            SkinnedMeshRenderer _eyelash = pRole.Body.GetRenderer(TallenorRoleRendererID.Eyelash);

            // Eyes change three meshes together. Eyeball and eyelash use shapes 0 to 5 directly,
            // while the head uses 18 to 23, so index 2 sets eyeball 2, eyelash 2 and head 20.
            for (int i = 0; i < 6; i++)
            {
                int _eyeshopidx = i;
                int _statsidx = i + 18;

                if (i == pIndx)
                {
                    Save(pRole, info => info.eyesize = i);

                    _eyeball.SetBlendShapeWeight(_eyeshopidx, 100);
                    _head.SetBlendShapeWeight(_statsidx, 100);
                    _eyelash.SetBlendShapeWeight(_eyeshopidx, 100);
                }
                else
                {
                    _eyeball.SetBlendShapeWeight(_eyeshopidx, 0);
                    _head.SetBlendShapeWeight(_statsidx, 0);
                    _eyelash.SetBlendShapeWeight(_eyeshopidx, 0);
                }
            }
        }

        public void SetNoseSize(TallenorRoleEntity pRole, int pIndx)
        {
            SkinnedMeshRenderer _head = pRole.Body.GetRenderer(TallenorRoleRendererID.Head);

            for (int i = 0; i < 6; i++)
            {
                // Nose also runs its block in reverse: index 0 sets shape 17 and index 5 sets
                // shape 12.
                int _shopidx = 17 - i;

                if (i == pIndx)
                {
                    Save(pRole, info => info.nosesie = i);

                    _head.SetBlendShapeWeight(_shopidx, 100);
                }
                else
                {
                    _head.SetBlendShapeWeight(_shopidx, 0);
                }
            }
        }

        public void SetMouthSize(TallenorRoleEntity pRole, int pIndx)
        {
            SkinnedMeshRenderer _head = pRole.Body.GetRenderer(TallenorRoleRendererID.Head);

            for (int i = 0; i < 6; i++)
            {
                // Mouth runs the lowest block in reverse: index 0 sets shape 5 and index 5 sets
                // shape 0.
                int _shopidx = 5 - i;

                if (i == pIndx)
                {
                    Save(pRole, info => info.mouthsize = i);

                    _head.SetBlendShapeWeight(_shopidx, 100);
                }
                else
                {
                    _head.SetBlendShapeWeight(_shopidx, 0);
                }
            }
        }


        /// <summary>
        /// Marks an item selected when its index matches the one stored for the current role,
        /// whatever role is on screen; categories without a case stay unselected.
        /// </summary>
        public bool GetItemSelect(GameHomeItemData pData)
        {
            bool _isSelect = false;

            switch (pData.Category)
            {
                case GameHomeCategory.EyeBall:
                    _isSelect = globalData.curRoleInfos.eyeball == pData.m_Index;
                    break;
                case GameHomeCategory.EyeBrow:
                    _isSelect = globalData.curRoleInfos.eyebrow == pData.m_Index;
                    break;
                case GameHomeCategory.EyeSize:
                    _isSelect = globalData.curRoleInfos.eyesize == pData.m_Index;
                    break;
                case GameHomeCategory.FaceSize:
                    _isSelect = globalData.curRoleInfos.facesize == pData.m_Index;
                    break;
                case GameHomeCategory.MouthSize:
                    _isSelect = globalData.curRoleInfos.mouthsize == pData.m_Index;
                    break;
                case GameHomeCategory.NoseSize:
                    _isSelect = globalData.curRoleInfos.nosesie == pData.m_Index;
                    break;
                case GameHomeCategory.SkinColor:
                    _isSelect = globalData.curRoleInfos.skincolor == pData.m_Index;
                    break;
            }

            return _isSelect;
        }

        //makeup

        public void SetMakeupCheek(TallenorRoleEntity pRoleEntity, GameCharacterMakeupData pData)
        {
            // A null makeup choice leaves the face unchanged. The cheek, eyeline, eyeshadow,
            // lipgloss, lipstick, painting and generic setters all share the same painting path.
            if (pData == null)
                return;

            this.MakeupPaintTextures(pRoleEntity, pData);
        }

        public void SetMakeupEyeline(TallenorRoleEntity pRoleEntity, GameCharacterMakeupData pData)
        {
            if (pData == null)
                return;

            this.MakeupPaintTextures(pRoleEntity, pData);
        }

        public void SetMakeupEyelish(TallenorRoleEntity pRoleEntity, GameCharacterMakeupData pData)
        {
            if (pData == null)
                return;

            // Eyelashes swap the texture on the eyelash mesh instead of painting the head, so
            // index 0 loads "textures/eyelash/eyelash_001".
            string _pathformat = string.Format("textures/eyelash/eyelash_{0:D3}", pData.m_Index + 1);
            SkinnedMeshRenderer _renderer = pRoleEntity.Body.GetRenderer(TallenorRoleRendererID.Eyelash);
            _renderer.material.mainTexture = Resources.Load<Texture>(_pathformat);
        }

        public void SetMakeupEyeshadow(TallenorRoleEntity pRoleEntity, GameCharacterMakeupData pData)
        {
            if (pData == null)
                return;

            this.MakeupPaintTextures(pRoleEntity, pData);
        }

        public void SetMakeupLipgloss(TallenorRoleEntity pRoleEntity, GameCharacterMakeupData pData)
        {
            if (pData == null)
                return;

            this.MakeupPaintTextures(pRoleEntity, pData);
        }

        public void SetMakeupLipstick(TallenorRoleEntity pRoleEntity, GameCharacterMakeupData pData)
        {
            if (pData == null)
                return;

            this.MakeupPaintTextures(pRoleEntity, pData);
        }

        public void SetMakeupPainting(TallenorRoleEntity pRoleEntity, GameCharacterMakeupData pData)
        {
            if (pData == null)
                return;

            this.MakeupPaintTextures(pRoleEntity, pData);
        }

        public void SetMakeup(TallenorRoleEntity pRoleEntity, GameCharacterMakeupData pData)
        {
            if (pData == null)
                return;

            this.MakeupPaintTextures(pRoleEntity, pData);
        }

        /// <summary>
        /// Paints one makeup pattern onto a detail layer of the head material. The category decides
        /// which detail texture, mask and canvas layer are used, the chosen item's texture supplies
        /// the pattern, and a single stamp at the canvas centre applies it.
        /// </summary>
        void MakeupPaintTextures(TallenorRoleEntity pRole, GameCharacterMakeupData pData)
        {
            TallenorMakeupCategoryData _categoryData = makeupData.GetCategoryData(pData.m_CurMakeupCategory);

            SkinnedMeshRenderer _renderer = pRole.Body.GetRenderer(TallenorRoleRendererID.Head);

            string _mDetailTextureTag = "_DetailTex1";

            TallenorMakeupPaintKit _paintKit;

            // Layer 2 categories draw into "_DetailTex2" and everything else into "_DetailTex1".
            // Each layer has its own kit, so the two layers keep separate canvases.
            if (_categoryData.PaintLayer == TallenorMakeupPaintLayer.Head_Layer2)
            {
                _mDetailTextureTag = "_DetailTex2";

                // Each kit is made once, on the head material of whichever role is passed first,
                // with a 512 by 512 canvas cleared to transparent white. Later calls reuse it for
                // any role until ClearPaintKit runs.
                if (mPaintKit_002 == null)
                    mPaintKit_002 = new TallenorMakeupPaintKit(_renderer.material, _mDetailTextureTag, 512, 512, new Color(1, 1, 1, 0));

                _paintKit = mPaintKit_002;
            }
            else
            {
                _mDetailTextureTag = "_DetailTex1";
                if (mPaintKit_001 == null)
                {
                    mPaintKit_001 = new TallenorMakeupPaintKit(_renderer.material, _mDetailTextureTag, 512, 512, new Color(1, 1, 1, 0));
                }
                _paintKit = mPaintKit_001;
            }

            // Reset on every call so a kit left in erase mode still adds paint here.
            _paintKit.IsEraseMode = false;

            // The cast requires the category's paint data to be the texture kind; any other type
            // throws.
            TallenorMakeupCategoryPaintData_PaintTexture _paintData = (TallenorMakeupCategoryPaintData_PaintTexture)_categoryData.PaintData;

            #region

            string _MakeupTexturePath = _paintData.paintMaskPath;
            Texture2D _MakeupTexture = Resources.Load(_MakeupTexturePath, typeof(Texture)) as Texture2D;

            // The mask texture limits where paint lands on the face.
            _paintKit.CurrentPaintMask = new TallenorMakeupMask(_MakeupTexture);

            #endregion

            #region

            // Finds the item whose index matches the choice; its texture path supplies the
            // pattern.
            var _indexData = makeupData.GetItemList(pData.m_CurMakeupCategory).Find(match => match.m_Index == pData.m_Index);

            Texture2D m_CurrentPattern = Resources.Load(_indexData.m_TexturePath, typeof(Texture)) as Texture2D;

            _paintKit.SetCurrentCanvasLayer(_paintData.paintLayerId);

            _paintKit.CurrentPattern = new TallenorMakeupPattern(m_CurrentPattern, TallenorMakeupPattern.FillMode.CanvasArea);
            #endregion



            #region

            string _MakeupBrushTexturePath = _paintData.paintBrushPath;
            Texture2D _MakeupBrushTexture = Resources.Load(_indexData.m_TexturePath, typeof(Texture)) as Texture2D;

            _paintKit.CurrentBrush = new TallenorMakeupBrush(_MakeupBrushTexture);
            // The brush is sized like the 512 by 512 canvas and stamped once at the centre in
            // normalised coordinates, then PaintEnd closes the stroke.
            _paintKit.CurrentBrush.Size = new Vector2(512, 512);

            #endregion

            _paintKit.Paint(new Vector2(0.5f, 0.5f));
            _paintKit.PaintEnd();

            // The pattern texture is released right after the stroke has been painted.
            Resources.UnloadAsset(m_CurrentPattern);
        }

        /// <summary>
        /// Drops both kits so the next makeup call builds fresh ones on the role passed then, and
        /// asks Unity to free assets that nothing references any more.
        /// </summary>
        public void ClearPaintKit()
        {
            this.mPaintKit_001 = null;
            this.mPaintKit_002 = null;
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// Canvas kit for "_DetailTex1", null until first used or after ClearPaintKit.
        /// </summary>
        private TallenorMakeupPaintKit mPaintKit_001;
        /// <summary>
        /// Canvas kit for "_DetailTex2", with the same lifetime.
        /// </summary>
        private TallenorMakeupPaintKit mPaintKit_002;

        #endregion
    }
}
