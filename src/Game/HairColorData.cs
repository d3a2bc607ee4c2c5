/*
 * Holds a lazily created singleton with a fixed table of 21 hair paint presets, built once in the
 * constructor. Each preset carries an index from 1 to 21 that equals its list position plus one.
 * Because of this, GameMyVideo-independent lookups agree: GetPaintData finds a preset by position
 * and SetHairMaterial by index, and both reach the same entry. SetHairMaterial writes a preset's
 * hue and its saturation and light values into the material of a role's hair. It does nothing if
 * the role has no hair item or the index matches no preset.
 */
using System.Collections.Generic;
using UnityEngine;
using ZenmeNia;

namespace Game
{
    public class HairColorData
    {
        private HairColorData()
        {
            InitPaintData();
        }

        #region singleton
        private static HairColorData _this = null;
        /// <summary>
        /// Creates the instance on first access; later calls return the same object.
        /// </summary>
        public static HairColorData Instance
        {
            get
            {
                if (_this == null)
                {
                    _this = new HairColorData();
                }
                return _this;
            }
        }
        #endregion

        private List<HairPaintingData> paintingDatas;

        public string[] ParticleColors = {
            "973D00",    "CD2A06",    "8A5500",    "816131",    "5B7F13",
            "166E1B",    "0CD606",    "06D1B7",    "065F76",    "0250BC",
            "081ACF",    "4603CF",    "501BF4",    "C90DE7",    "790759",
            "BF1038",    "DD072E",    "d9d636",    "cac9de",    "491800",
            "000000",
    };

        /// <summary>
        /// Each numbered comment in this method is two below the index of the preset that follows
        /// it; for example, "//1" marks index 3.
        /// </summary>
        private void InitPaintData()
        {
            paintingDatas = new List<HairPaintingData>();

            HairPaintingData pData = new HairPaintingData();
            pData.replaceHue = false; 
            pData.hue = 0f;
            pData.saturationFix = new Vector3(0f, 1f, 0.1f);
            pData.index = 1;
            paintingDatas.Add(pData);

            pData = new HairPaintingData();
            pData.replaceHue = true;
            pData.hue = 11f;
            pData.saturationFix = new Vector3(0f, 1f, 0.1f);
            pData.index = 2;
            paintingDatas.Add(pData);

            //1
            pData = new HairPaintingData();
            pData.replaceHue = true;
            pData.hue = 40f;
            pData.saturationFix = new Vector3(1.1f,1f,0.15f);
            pData.index = 3;
            paintingDatas.Add(pData);

            //2
            pData = new HairPaintingData();
            pData.replaceHue = true;
            pData.hue = 36f;
            pData.saturationFix = new Vector3(1.1f,1f,-0.44f);
            // Presets without lightFix keep the default (2, 0.5, 3).
            pData.lightFix = new Vector3(0.4f,1,0.01f);
            pData.index = 4;
            paintingDatas.Add(pData);

            //3
            pData = new HairPaintingData();
            pData.replaceHue = true;
            pData.hue = 80f;
            pData.saturationFix = new Vector3(0f, 1f, 0.1f);
            pData.index = 5;
            paintingDatas.Add(pData);

            //4
            pData = new HairPaintingData();
            pData.replaceHue = true;
            pData.hue = 98f;
            pData.saturationFix = new Vector3(0f, 1f, 0.1f);
            pData.index = 6;
            paintingDatas.Add(pData);

            //5
            pData = new HairPaintingData();
            pData.replaceHue = true;
            pData.hue = 118f;
            pData.saturationFix = new Vector3(0f, 1f, 0.1f);
            pData.index = 7;
            paintingDatas.Add(pData);

            //6
            pData = new HairPaintingData();
            pData.replaceHue = true;
            pData.hue = 172f;
            pData.saturationFix = new Vector3(0f, 1f, 0.1f);
            pData.index = 8;
            paintingDatas.Add(pData);

            //7
            pData = new HairPaintingData();
            pData.replaceHue = true;
            pData.hue = 192f;
            pData.saturationFix = new Vector3(0f, 1f, 0.1f);
            pData.index = 9;
            paintingDatas.Add(pData);

            //8
            pData = new HairPaintingData();
            pData.replaceHue = true;
            pData.hue = 214f;
            pData.saturationFix = new Vector3(0f, 1f, 0.1f);
            pData.index = 10;
            paintingDatas.Add(pData);

            //9
            pData = new HairPaintingData();
            pData.replaceHue = true;
            pData.hue = 234f;
            pData.saturationFix = new Vector3(0f, 1f, 0.1f);
            pData.index = 11;
            paintingDatas.Add(pData);

            //10
            pData = new HairPaintingData();
            pData.replaceHue = true;
            pData.hue = 259f;
            pData.saturationFix = new Vector3(0f, 1f, 0.1f);
            pData.index = 12;
            paintingDatas.Add(pData);

            //11
            pData = new HairPaintingData();
            pData.replaceHue = true;
            pData.hue = 271f;
            pData.saturationFix = new Vector3(0f, 1f, 0.1f);
            pData.index = 13;
            paintingDatas.Add(pData);

            //12
            pData = new HairPaintingData();
            pData.replaceHue = true;
            pData.hue = 291f;
            pData.saturationFix = new Vector3(0f, 1f, 0.1f);
            pData.index = 14;
            paintingDatas.Add(pData);

            //13
            pData = new HairPaintingData();
            pData.replaceHue = true;
            pData.hue = 316f;
            pData.saturationFix = new Vector3(0f, 1f, 0.1f);
            pData.index = 15;
            paintingDatas.Add(pData);

            //14
            pData = new HairPaintingData();
            pData.replaceHue = true;
            pData.hue = 333f;
            pData.saturationFix = new Vector3(0f, 1f, 0.1f);
            pData.index = 16;
            paintingDatas.Add(pData);

            //15
            pData = new HairPaintingData();
            pData.replaceHue = true;
            pData.hue = 348f;
            pData.saturationFix = new Vector3(0f, 1f, 0.1f);
            pData.index = 17;
            paintingDatas.Add(pData);

            //16
            pData = new HairPaintingData();
            pData.replaceHue = true;
            pData.hue = 58f;
            pData.saturationFix = new Vector3(0f, 1f, 0.1f);
            pData.index = 18;
            paintingDatas.Add(pData);

            //17
            pData = new HairPaintingData();
            pData.replaceHue = true;
            pData.hue = 241f;
            pData.saturationFix = new Vector3(1.1f, 0.06f, 0.01f);
            pData.lightFix = new Vector3(0.9f, 0.9f, 0.1f);
            pData.index = 19;
            paintingDatas.Add(pData);

            //18
            pData = new HairPaintingData();
            pData.replaceHue = true;
            pData.hue = 21f;
            pData.saturationFix = new Vector3(1.1f, 1f, 0.01f);
            pData.lightFix = new Vector3(0.1f, 0.5f, 0);
            pData.index = 20;
            paintingDatas.Add(pData);

            //19
            pData = new HairPaintingData();
            pData.replaceHue = true;
            pData.hue = 21f;
            pData.saturationFix = new Vector3(1.1f, 0.01f,0.01f);
            pData.lightFix = new Vector3(0.01f, 0.5f, -0.26f);
            pData.index = 21;
            paintingDatas.Add(pData);
        }

        /// <summary>
        /// Maps from 1-based: GetPaintData(1) returns the first preset (index 1). Values of 0 or
        /// below, or 22 and above, return null.
        /// </summary>
        public HairPaintingData GetPaintData(int texture_index)
        {
            int index = texture_index - 1;
            if (index < 0 || index >= paintingDatas.Count)
            {
                return null;
            }
            else
            {
                return paintingDatas[index];
            }
        }

        /// <summary>
        /// this way is too slow!
        /// </summary>
        /// <param name="pRoleEntiry"></param>
        /// <param name="pIndex"></param>
        public void SetHairMaterial(TallenorRoleEntity pRoleEntiry, int pIndex)
        {
            // Presets go only to items in the "hair" category; a role with none is left unchanged.
            List<TallenorDressItemModelSet> dressHairSets = pRoleEntiry.Dress.GetDressItemsByCategory("hair");
            if (dressHairSets == null || dressHairSets.Count == 0)
            {
                return;
            }

            TallenorDressItemModelSet hairSet = dressHairSets[0];
            // Only the first hair item's first renderer is painted. Renderer.material gives that
            // renderer its own material instance, so other renderers sharing the original material
            // are unaffected.
            SkinnedMeshRenderer render = hairSet.ItemRenderers[0];
            Material mat = render.material;

            // Searches by the preset's index field, not by position; an unknown pIndex leaves the
            // material unchanged.
            HairPaintingData pData = paintingDatas.Find(
                (HairPaintingData data) => { return data.index == pIndex; }
            );
            if (pData == null)
            {
                return;
            }

            // The hue is stored in degrees and divided by 359 for HSVToRGB, at full saturation and
            // value. Hue 11 becomes 11/359 ≈ 0.031, and hue 348 becomes ≈ 0.969.
            Color tColor = Color.HSVToRGB(pData.hue / 359f, 1f, 1f);
            tColor.a = 1f;
            mat.SetColor("_Hue", tColor);
            // The saturation vector maps x, y, z to _SaturMin, _SaturRatio and _SaturAdd; the
            // light vector below maps them the same way to _LightMax, _LightRatio and _LightAdd.
            mat.SetFloat("_SaturMin", pData.saturationFix.x);
            mat.SetFloat("_SaturRatio", pData.saturationFix.y);
            mat.SetFloat("_SaturAdd", pData.saturationFix.z);
            mat.SetFloat("_LightMax", pData.lightFix.x);
            mat.SetFloat("_LightRatio", pData.lightFix.y);
            mat.SetFloat("_LightAdd", pData.lightFix.z);
        }
    }
}
