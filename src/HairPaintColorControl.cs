/*
 * Paints colour onto a hair texture by raycasting screen touches against the hair mesh and passing
 * the hit UV to a paint kit. Init builds the kit and the mesh collider, so it must run before
 * BrushSize, Paint or PaintEnd are used. It also loads a pattern texture chosen by role and hair
 * index. The kit calls PaintPixel for every touched pixel. PaintPixel sharpens the brush alpha,
 * can replace the pattern's hue from the current painting data, and overlay-blends the pattern
 * with the brush colour. SetPaintData must therefore be called before the first stroke.
 */
using UnityEngine;
using ZenmeNia;
using TabTale;
using Game;


public class HairPaintColorControl : GameView
{
	public float BrushSharpness { get; set; }
	/// <summary>
	/// Size is uniform on all axes, so x stands for it; the setter keeps point spacing at a quarter
	/// of the size, e.g. 120 gives spacing 30.
	/// </summary>
	public float BrushSize
	{
		get 
		{
			return m_PaintKit.CurrentBrush.Size.x;
		}
		set
		{
			m_PaintKit.CurrentBrush.Size = Vector3.one * value;
			m_PaintKit.CurrentBrush.PointMaxSpacing = m_PaintKit.CurrentBrush.Size / 4;
		}
	}

	protected TallenorMakeupPaintKit m_PaintKit;

	public TallenorMakeupPaintKit PaintKit
	{
		get
		{
			return m_PaintKit;
		}
	}

	public string brushAssetPath = "test/hair_brush_01";

	private Texture2D m_PatternTexture;
	private HairPaintingData m_PaintingData;
	private MeshCollider m_PaintCollider;
	private HairSalonRoleControl m_RoleControl;

	// Use this for initialization
	protected override void Start () {
		base.Start();
		m_RoleControl = GetComponent<HairSalonRoleControl>();
	}

	private void OnSizeChanged(float value)
    {
		// A 0–1 slider value maps quadratically to 10–256: 0 → 10, 0.5 → 71.5, 1 → 256.
		BrushSize = Mathf.Pow(value, 2.0f) * 246 + 10;
		Debug.LogError("BrushSize  " + BrushSize);
    }

    private void OnSharpnessChanged(float value)
    {
		// Fourth power makes the low end fine-grained: 0.5 → 0.625, 1 → 10.
		BrushSharpness = Mathf.Pow(value, 4.0f) * 10;
		Debug.LogError("BrushSharpness  " + BrushSharpness);
    }
    
	public void SetPaintData(HairPaintingData data){
		// Passing the same data again does nothing; only a change re-applies the kit to its
		// target.
		if (m_PaintingData != null && m_PaintingData == data) {
						return;
				}
		m_PaintingData = data;
		m_PaintKit.ApplyToTarget ();
	}

    public void Init(SkinnedMeshRenderer meshRenderer, GameRoleID roleID, int hair_index)
    {
        // The collider uses the skinned renderer's shared mesh, so raycasts test its unskinned
        // shape and return texture coordinates on it.
        m_PaintCollider = TallenorLoad.GetOrAddComponent<MeshCollider>(meshRenderer);
        m_PaintCollider.sharedMesh = meshRenderer.sharedMesh;
        // A new kit is built on every call, so brush size and sharpness go back to 120 and 2.31.
        InitPaintKit(meshRenderer.material);
        string pAssetName = string.Empty;
        if (roleID == GameRoleID.Ballet)
        {
            pAssetName = string.Format("role/hair/ballet/textures/ballerina_hair_{0:D3}", hair_index);
        }
        else if (roleID == GameRoleID.HipHop)
        {
            pAssetName = string.Format("role/hair/hiphop/textures/girl_hair_{0:D3}", hair_index);
        }

        // Index 0 always uses the hiphop texture whatever the role; e.g. Ballet with 3 gives
        // "role/hair/ballet/textures/ballerina_hair_003".
        if (hair_index == 0)
        {
            pAssetName = string.Format("role/hair/hiphop/textures/girl_hair_{0:D3}", hair_index);
        }

        Texture2D texture = Resources.Load<Texture2D>(pAssetName);
        // The old reference is cleared before UnloadUnusedAssets so that the unload can free the
        // previous pattern; the pattern is rebuilt only when the loaded texture differs.
        if (texture != m_PatternTexture)
        {
			m_PatternTexture = null;
            Resources.UnloadUnusedAssets();
            m_PatternTexture = texture;
            m_PaintKit.CurrentPattern = new TallenorMakeupPattern(m_PatternTexture, TallenorMakeupPattern.FillMode.CanvasArea);
        }
    }

    private void InitPaintKit(Material TargetMaterial)
    {
        m_PaintKit = new TallenorMakeupPaintKit(TargetMaterial);

		// 初始化笔刷
        Texture2D brushTexture = Resources.Load<Texture2D>(brushAssetPath);
        m_PaintKit.CurrentBrush = new TallenorMakeupBrush(brushTexture);
        m_PaintKit.CurrentPaintMask = new TallenorMakeupMask(Texture2D.whiteTexture);
        // Every pixel the kit touches now goes through PaintPixel below.
        m_PaintKit.PaintPixelFunc = PaintPixel;

        m_PaintKit.SetCurrentCanvasLayer(0);

		BrushSize = 120;
		BrushSharpness = 2.31f;
    }

	public bool Paint(Vector3 screenPos)
    {
    	Collider CurCollider = CCCollider.GetTouchHit().collider;
    	// A touch on the head or body collider ends the current stroke instead of painting through
    	// it.
    	if(CurCollider == m_RoleControl.HeadCollider || CurCollider == m_RoleControl.BodyCollider)
    	{
    		m_PaintKit.PaintEnd();
    		return false;
    	}	
        // The ray tests only the hair collider; a MeshCollider hit supplies the textureCoord used
        // as the paint position.
        RaycastHit hit = CCCollider.GetColliderHit(m_PaintCollider, screenPos);
        if (hit.collider != null)
		{
            m_PaintKit.Paint(hit.textureCoord);
			return true;
		}

        m_PaintKit.PaintEnd();
        return false;
    }

    public void PaintEnd()
    {
    	m_PaintKit.PaintEnd();
    }

    Color32 PaintPixel(Color32 pLayerColor, byte pMaskAlpha, byte pBrushAlpha, Color32 pBrushMixColor, Color32 pPatternColor)
    {
        // Zero mask alpha leaves the layer pixel unchanged.
        if (pMaskAlpha == 0)
        {
            return pLayerColor;
        }

        // Brush alpha is scaled by sharpness and clamped: brush 51 → 0.2 → ×2.31 = 0.462 → 117.
        float value = pBrushAlpha / 255.0f;
        value = value * BrushSharpness;
        value = Mathf.Clamp01(value);

        pBrushAlpha = (byte)(value * 255);

        if (pBrushAlpha == 0)
        {
            return pLayerColor;
        }
        
		// The hue is stored in degrees 0–359 and turned into a 0–1 fraction; the pattern's own
		// alpha is kept through the replacement.
		if (m_PaintingData.replaceHue)
        {
            byte tempAlpha = pPatternColor.a;
			pPatternColor = TallenorColorBlend.ReplaceHue(pPatternColor, m_PaintingData.hue / 359.0f, m_PaintingData.saturationFix, m_PaintingData.lightFix);
            pPatternColor.a = tempAlpha;
        }

        // Alpha builds up across dabs in an int so it cannot wrap, capped by the pattern's alpha:
        // 200 + 117 = 317 against pattern 255 → 255.
        int alpha = pLayerColor.a + pBrushAlpha;

        // 设定alpha上限
        if (alpha > pPatternColor.a)
        {
            alpha = pPatternColor.a;
        }

        // Overlay blend of pattern and brush colour: pattern 100, mix 128 → 2·100·128/255 = 100;
        // pattern 200, mix 128 → 255 − 2·55·127/255 = 201.
        pLayerColor.r = (byte)(pPatternColor.r < 128 ? (2 * pPatternColor.r * pBrushMixColor.r / 255) : (255 - 2 * (255 - pPatternColor.r) * (255 - pBrushMixColor.r) / 255));
        pLayerColor.g = (byte)(pPatternColor.g < 128 ? (2 * pPatternColor.g * pBrushMixColor.g / 255) : (255 - 2 * (255 - pPatternColor.g) * (255 - pBrushMixColor.g) / 255));
        pLayerColor.b = (byte)(pPatternColor.b < 128 ? (2 * pPatternColor.b * pBrushMixColor.b / 255) : (255 - 2 * (255 - pPatternColor.b) * (255 - pBrushMixColor.b) / 255));

        pLayerColor.a = (byte)alpha;

        return pLayerColor;
    }
}
