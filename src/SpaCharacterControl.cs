/*
 * Builds the spa character and the paint layers on its head, and gives other spa scripts access to
 * its paint kits, head collider, guides and effects. Init creates the role from global data:
 * towel, capsule collider, head material, saved face settings and spa animation. It then resets
 * SpaData's pimple, pouch and concealer progress. Next it paints the starting layers: pimples and
 * pimple fluid at SpaData's UV positions, then a full-canvas mask for six categories. Last it adds
 * a head mesh collider for touch tests. The later Init methods put the main paint kit into erase
 * mode with the round brush, so each tool removes what was painted.
 */
using UnityEngine;
using ZenmeNia;
using Game;
using System.Collections.Generic;

public class SpaCharacterControl : TabTale.GameView
{
    /// <summary>
    /// Assigned to the head renderer before the paint kits are built, so the detail kit binds to
    /// the head's material after this assignment.
    /// </summary>
    [SerializeField]
    private Material m_HeadMaterial;
  
    private TallenorRoleEntity role;
    private SpaData m_SpaData;
    //绘图工具引擎 主要作用是绘母颜料涂抹到母版上
    private TallenorMakeupPaintKit m_MainPaintKit;
    //绘图工具引擎 主要作用是绘母颜料涂抹到母版上
    private TallenorMakeupPaintKit m_DetailPaintKit;
    private TallenorMakeupBrush m_RoundBrush;
  
    private MeshCollider m_HeadCollider;
	[Inject]
	public GameGlobalData gameGlobalData { get; set; }
    [Inject]
    public TallenorRoleControl roleControl { get; set; }
    [Inject]
    public GameHomeData homeData { get; set; }
    [HideInInspector]
    public CCCharacterAnimation spaAnimtion;
    /// <summary>
    /// Applied to the role in InitCharacter, so it has to be set before Init is called.
    /// </summary>
    [HideInInspector]
    public Vector3 oriEulerAngles;
    /// <summary>
    /// Last eye state played, starting open, so SetEyeOpenEnable plays a clip only when the state
    /// changes.
    /// </summary>
    private bool IsEyeOpen = true;
    [SerializeField]
    private SpaGuide m_PimpleGuide;
    // 痘痘数据
    public List<int> m_PimpleSwabData = new List<int>();
    /// <summary>
    /// These lists are separate from SpaData's lists of the same names; ShowPimpleGuide reads
    /// these, while InitCharacter resets only the SpaData ones.
    /// </summary>
    public List<int> m_PimpleData = new List<int>();
    [SerializeField]
    private SpaGuide m_PouchGuide;
    [SerializeField]
    private ParticleSystem[] m_PimpleEffect;
 
    public void Init(Vector3 pos, string name)
    {
        // Cached before InitCharacter because pimple painting reads m_PimplePos from it.
        m_SpaData = SpaData.Instance;
        InitCharacter(pos,name);
        //Init Brush
        Texture2D brushTexture = Resources.Load<Texture2D>("brush/brush");
        // Built after the character, so it does not exist during the first painting. It is shared
        // by InitCleaner, InitPimple, InitConcealer and InitPouch, and each size change they make
        // stays on this one brush: 32 after InitPimple, 64 after InitConcealer.
        m_RoundBrush = new TallenorMakeupBrush(brushTexture);
        Resources.UnloadAsset(brushTexture);
    }
    #region Character
    private void InitCharacter(Vector3 pos, string charName)
    {
        //创建角色
        string roleId = gameGlobalData.m_RoleBaseInfoDic[gameGlobalData.curRole];
        role = roleControl.CreateTempRole(roleId, charName, transform,false);
        role.transform.localPosition = pos;
        role.transform.localEulerAngles = oriEulerAngles;
        role.Dress.AddDressItem("towel");
        // Gives the role a collider so a scene raycast can hit it; the camera script reads
        // TallenorRoleEntity from the hit collider.
        CapsuleCollider collider=role.gameObject.AddComponent<CapsuleCollider>();
        // A 1.8-tall capsule centred at y 0.82 spans about y -0.08 to 1.72 in role space, with
        // radius 0.08.
        collider.center = new Vector3(0,0.82f,0);
        collider.radius = 0.08f;
        collider.height = 1.8f;


      
        GameObject headObj = role.Body.GetRenderer(TallenorRoleRendererID.Head).gameObject;
        SkinnedMeshRenderer headMr = headObj.GetComponentInChildren<SkinnedMeshRenderer>();
        // Assigning .material gives this renderer its own material instance, which the detail kit
        // later writes into.
        headMr.material = m_HeadMaterial;

        GameRoleDB data = gameGlobalData.curRoleInfos;
        // Applies the saved face settings from curRoleInfos before the head is painted.
        homeData.SetEyeBall(role, data.eyeball);
        homeData.SetEyeBrow(role, data.eyebrow);
        homeData.SetEyeSize(role, data.eyesize);
        homeData.SetFaceSize(role, data.facesize);
        homeData.SetMouthSize(role, data.mouthsize);
        homeData.SetNoseSize(role, data.nosesie);
        homeData.SetSkinColor(role, data.skincolor);
        // Starts the standby clip with automatic switching on; SetEyeOpenEnable can turn the
        // switching off later.
        spaAnimtion = TallenorLoad.GetOrAddComponent<CCCharacterAnimation>(role.gameObject);
        spaAnimtion.SetAnimationData(new GameSpaAnimationData());
        spaAnimtion.SetAnimatorController("Spa_Animator");
        spaAnimtion.Play(GameData.Instance.CA_Spa_Standby);
        spaAnimtion.SetAutoSwithEnable(true);
        // Calls these resets before painting so that a new character starts with SpaData's pimple
        // lists cleared and Clear called on the pouch and concealer data.
        SpaData.Instance.InitPimpleData();
        SpaData.Instance.m_PouchData.Clear();
        SpaData.Instance.m_ConcealerData.Clear();
       
        InitSpaPaintTextures(role);


    }

    private void InitSpaPaintTextures(TallenorRoleEntity role)
    {
        GameObject headObj = role.Body.GetRenderer(TallenorRoleRendererID.Head).gameObject;
        SkinnedMeshRenderer headMr = headObj.GetComponentInChildren<SkinnedMeshRenderer>();

        // 512×512 canvas on the head material's _DetailTex1, filled with white at alpha 0, so
        // nothing shows until something is painted.
        m_DetailPaintKit = new TallenorMakeupPaintKit(headMr.material, "_DetailTex1", 512, 512, new Color(1f,1f,1f,0));
        m_MainPaintKit = new TallenorMakeupPaintKit(headMr.gameObject);
        m_MainPaintKit.IsEraseMode = false;
        // A plain white mask leaves every point of the canvas paintable.
        m_MainPaintKit.CurrentPaintMask = new TallenorMakeupMask(Texture2D.whiteTexture);
        // Must run first: PaintPimples sets CurrentBrush, and PaintSpaTextures only resizes the
        // current brush and never sets one.
        PaintPimples();
        PaintSpaTextures(SpaCategory.Cleanser);
        PaintSpaTextures(SpaCategory.Mask);
        PaintSpaTextures(SpaCategory.Nosestrip);
        PaintSpaTextures(SpaCategory.Steam);
        PaintSpaTextures(SpaCategory.Pouch);
        PaintSpaTextures(SpaCategory.Concealer);
        // An existing collider is reused; a new one takes the skinned sharedMesh, which is the
        // undeformed mesh rather than the animated pose.
        MeshCollider headCollider = headMr.GetComponent<MeshCollider>();
        if (headCollider == null)
        {
            headCollider = headMr.gameObject.AddComponent<MeshCollider>();
            headCollider.sharedMesh = headMr.sharedMesh;
        }
        m_HeadCollider = headCollider;
    }
	// 初始化痘痘层
    private void PaintPimples()
    {
		// 痘痘
        string maskName = "Spa/pimple_001" ;
        Texture2D surfaceTexture = Resources.Load(maskName, typeof(Texture)) as Texture2D;
        Texture2D maskTexture = Texture2D.whiteTexture;
        m_MainPaintKit.SetCurrentCanvasLayer(SpaCategoryExtensions.GetPaintLayer(SpaCategory.Pimple));
        m_MainPaintKit.CurrentBrush = new TallenorMakeupBrush(surfaceTexture);
        m_MainPaintKit.CurrentPattern = new TallenorMakeupPattern(surfaceTexture, TallenorMakeupPattern.FillMode.BrushArea);
        // Each pimple is a separate 32×32 stroke (Paint followed by PaintEnd), so strokes at
        // neighbouring positions are never joined.
        for (int i = 0; i < m_SpaData.m_PimplePos.Length; i++)
        {
            m_MainPaintKit.CurrentBrush.Size = new Vector2(32, 32);
            m_MainPaintKit.Paint(m_SpaData.m_PimplePos[i]);
            m_MainPaintKit.PaintEnd();
        }
        Resources.UnloadAsset(surfaceTexture);
		 // 痘痘液
         maskName = "Spa/pimple_002" ;
         surfaceTexture = Resources.Load(maskName, typeof(Texture)) as Texture2D;
         maskTexture = Texture2D.whiteTexture;
         m_MainPaintKit.SetCurrentCanvasLayer(SpaCategoryExtensions.GetPaintLayer(SpaCategory.PimpleSwab));
         m_MainPaintKit.CurrentBrush = new TallenorMakeupBrush(surfaceTexture);
         m_MainPaintKit.CurrentPattern = new TallenorMakeupPattern(surfaceTexture, TallenorMakeupPattern.FillMode.BrushArea);
         for (int i = 0; i < m_SpaData.m_PimplePos.Length; i++)
         {
             m_MainPaintKit.CurrentBrush.Size = new Vector2(32, 32);
             m_MainPaintKit.Paint(m_SpaData.m_PimplePos[i]);
             m_MainPaintKit.PaintEnd();
         }
      
       
        Resources.UnloadAsset(surfaceTexture);
    }
    private void PaintSpaTextures(SpaCategory category)
    {
        Texture2D surfaceTexture = Resources.Load(SpaCategoryExtensions.GetMaskName(category), typeof(Texture)) as Texture2D;
        m_MainPaintKit.SetCurrentCanvasLayer(SpaCategoryExtensions.GetPaintLayer(category));
        // CanvasArea fill with a brush twice the screen width, stamped once at UV centre (0.5,
        // 0.5), covers the whole layer; for example a screen 1080 wide gives a 2160 brush.
        m_MainPaintKit.CurrentPattern = new TallenorMakeupPattern(surfaceTexture, TallenorMakeupPattern.FillMode.CanvasArea);
        m_MainPaintKit.CurrentBrush.SetSize(Screen.width * 2f);
        m_MainPaintKit.Paint(new Vector2(0.5f, 0.5f));
        m_MainPaintKit.PaintEnd();
        Resources.UnloadAsset(surfaceTexture);
    }
   

    public void InitCleaner()
    {
        // This one sets up the detail kit, not the main kit, and does not change its erase mode.
        m_DetailPaintKit.CurrentPaintMask = new TallenorMakeupMask(Texture2D.whiteTexture);
        m_DetailPaintKit.CurrentBrush = m_RoundBrush;
    }
    // 初始化痘痘状态
    public void InitPimple()
    {
       
        // No canvas layer is selected here, so strokes go to whichever layer was made current
        // last.
        m_MainPaintKit.IsEraseMode = true;
        m_MainPaintKit.CurrentPaintMask = new TallenorMakeupMask(Texture2D.whiteTexture);
        m_MainPaintKit.CurrentBrush = m_RoundBrush;
        m_MainPaintKit.CurrentBrush.Size = new Vector2(32, 32);
    }


    public void InitConcealer()
    {
        m_MainPaintKit.IsEraseMode = true;
        m_MainPaintKit.SetCurrentCanvasLayer(SpaCategoryExtensions.GetPaintLayer(SpaCategory.Concealer));
        m_MainPaintKit.CurrentBrush = m_RoundBrush;
        m_MainPaintKit.CurrentBrush.SetSize(64f);
    }
    public void InitPouch()
    {
        m_MainPaintKit.IsEraseMode = true;
        m_MainPaintKit.SetCurrentCanvasLayer(SpaCategoryExtensions.GetPaintLayer(SpaCategory.Pouch));
        m_MainPaintKit.CurrentBrush = m_RoundBrush;
        m_MainPaintKit.CurrentBrush.Size = new Vector2(64, 64);
    }
    public void EraseTextures(SpaCategory category)
    {
        // Clears the category's layer, and that layer stays current for any later strokes.
        m_MainPaintKit.SetCurrentCanvasLayer(SpaCategoryExtensions.GetPaintLayer(category));
        m_MainPaintKit.ResetCurrentLayer();
    }

    #endregion
    #region character face call back
    public bool IsTouchFace(Vector3 screenPos)
    {
        RaycastHit hit = CCCollider.GetColliderHit(m_HeadCollider, screenPos);
        // The answer comes from CCCollider.IsTouchCollider, tested against the head mesh collider
        // through the main camera.
        return CCCollider.IsTouchCollider(Camera.main,m_HeadCollider, screenPos);
    }
    #endregion
    public void PlayFaceEffect()
    {
        Transform headTrans = role.Body.GetRenderer(TallenorRoleRendererID.Head).transform;
        // The effect is placed under the head transform with local placement, so it follows the
        // head.
        GameObject effectObj = TallenorLoad.Instantiate("particle_spa_face", headTrans, TallenorLoad.TransStayOption.Local);
        TallenorAudio.PlaySound(TallenorAudioID.Button_Click_05);
    }
    public void FaceToCamera()
    {
        CCAction.RotateTo(role.gameObject,new Vector3(0,-1,0),0.3f,LeanTweenType.linear);
    }
    public void SetEyeOpenEnable(bool enable)
    {
        // Automatic switching is updated on every call, even when the eye state does not change.
        spaAnimtion.SetAutoSwithEnable(enable);
        if (IsEyeOpen == enable)
        {
            return;
        }
        IsEyeOpen = enable;
        if (enable)
        {
            spaAnimtion.Play(GameData.Instance.CA_Spa_Openeyes);
        }
        else
        {
            spaAnimtion.Play(GameData.Instance.CA_Spa_CloseEyes);
        }
    }
    public void ShowPimpleGuide(SpaCategory category)
    {
        // For any other category, the guide is shown with whatever state it was given before.
        if (category == SpaCategory.Pimple)
        {
            m_PimpleGuide.InitState(m_PimpleData);
        }
        else if (category == SpaCategory.PimpleSwab)
        {
            m_PimpleGuide.InitState(m_PimpleSwabData);
        }
        
        m_PimpleGuide.gameObject.SetActive(true);
    }
    public void HidePimpleGuide()
    {
        m_PimpleGuide.gameObject.SetActive(false);
    }
    public void ShowPouchGuide()
    {
        // The pouch guide reads its progress from SpaData, not from this class.
        m_PouchGuide.InitState(m_SpaData.m_PouchData.m_FinishedData);
        m_PouchGuide.gameObject.SetActive(true);
    }

    public void HidePouchGuide()
    {
        m_PouchGuide.gameObject.SetActive(false);
    }

    public void ShowEffect(int pIndex)
    {
        // pIndex has to be within m_PimpleEffect.
        m_PimpleEffect[pIndex].Play();
    }

     // 痘痘数据
    public void InitPimpleData()
    {

        m_PimpleSwabData.Clear();
        m_PimpleData.Clear();
    }
    public void AddPimple(int index)
   {
       m_PimpleData.Add(index);
   }
   //扩展液结束后  才添加痘痘数据
   public void AddPimpleSwab(int index)
   {
       m_PimpleSwabData.Add(index);
   }
   public bool ContainsPimpleSwab(int index)
   {
       return m_PimpleSwabData.Contains(index);
   }
   public bool ContainsPimpleZhen(int index)
   { 
       return m_PimpleData.Contains(index);
   }
    /// <summary>
    /// These accessors hold values only after Init has run.
    /// </summary>
    public TallenorRoleEntity Character { get { return role; } }
    public TallenorMakeupPaintKit MainPaintKit {
        get {
            return m_MainPaintKit;
        }
    }
    public TallenorMakeupPaintKit DetailPaintKit {
        get {
            return m_DetailPaintKit;
        }
    }
    public MeshCollider HeadCollider {
        get {
            return m_HeadCollider;
        }
    }
}
