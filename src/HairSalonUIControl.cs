/*
 * Drives the hair salon tool panel. A category click moves both cameras, switches the role
 * animation and rebuilds the item list in a coroutine. A hair item click swaps the role's hair and
 * re-initialises the paint control for the new texture. A colour click hands painting data to that
 * control for manual painting. An auto-colour click paints the whole hair in one coroutine. The
 * progress bar gets 11 for each newly completed step, 15 for the first non-default hair chosen and
 * 15 for the first auto colour. Show enables rotation and sets the paint control up with hair
 * index 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenmeNia;
using TabTale;
using Game;

public class HairSalonUIControl : GameView {

	[SerializeField]
	private TallenorScrollControl m_ItemScroll = null;
	[SerializeField]
	private HairSalonRoleControl m_RoleControl = null;

	[Inject]
	public HairSalonSwitchAnimationSignal switchAnimation { get; set; }
	[Inject]
	public HairSalonPlayCompletePSSignal completePsSignal { get; set; }
	[Inject]
	public ProcessBarAddSignal processAddSignal { get; set; }

	[SerializeField]
	private HairPaintColorControl m_PaintColorControl;
	[SerializeField]
	private HairSalonRotateControl m_RotateControl;
	[SerializeField]
	private HairPaintGuide m_PaintGuide;

	[SerializeField]
	private Camera m_MainCam;
	[SerializeField]
	private Camera m_MirrorCam;

	[Inject]
	public GameGlobalData gameGlobalData { get; set; }

	private HairSalonCategoryButton m_SelectedCategory;
    private HairsalonCategory m_CurStepType;
	private HairSalonItemButton m_SelectedItemButton;
	private HairSalonColorButton m_SelectedColorButton;
	private HairSalonColorAutoButton m_SelectedColorAutoButton;

	private Game.HairPaintingData m_PaintData;

	public Game.HairPaintingData PaintData{ get {return m_PaintData; }}

	private Game.GameRoleDB roleDB;

	private List<HairSalonItemButton> m_ButtonList = new List<HairSalonItemButton>();

	private bool isFirstPaint = true;
	private bool isClickItem;
	private bool isClickColor;
    private int m_HairIndex;

	private string hairID = string.Empty;

	private TallenorMakeupBrush tempBrush;

	private Coroutine autoColorCor;

	// Use this for initialization
	protected override void Start () {
		base.Start();
        InitCategory();
		// InitCategory only starts the list coroutine, and its buttons appear after a 0.3 s delay,
		// so roleDB is set before any item or auto-colour click can use it.
		roleDB = gameGlobalData.roleInfos(gameGlobalData.curRole);
	}

	protected override void AddListeners()
	{
		base.AddListeners();
		completePsSignal.AddListener(OnStepComplete);
	}

	protected override void RemoveListeners()
	{
		completePsSignal.RemoveListener(OnStepComplete);
		base.RemoveListeners();
	}

	/// <summary>
	/// A tool step has ended: the finished effect plays, and the bar rises by 11 the first time
	/// the step is recorded in this visit.
	/// </summary>
	private void OnStepComplete(HairsalonCategory category)
	{
		m_RoleControl.PlayFinishedEffect();
		if (!HairSalonData.Instance.completeStepList.Contains(category))
		{
			HairSalonData.Instance.AddFinishedCategory(category);
			processAddSignal.Dispatch(11);
		}
	}

    public void InitCategory()
    {
        // Every category button is wired, and the first one found is selected at once, so at least
        // one must exist under this object.
        HairSalonCategoryButton[] categoryButtons = this.GetComponentsInChildren<HairSalonCategoryButton>();
        for (int i = 0; i < categoryButtons.Length; i++)
        {
            categoryButtons[i].onCategoryClick = OnCategoryClick;
        }
        OnCategoryClick(categoryButtons[0]);
    }

    private void OnCategoryClick(HairSalonCategoryButton button)
    {
        if (m_SelectedCategory != null)
            m_SelectedCategory.SetUnSeclected();
		// Running camera tweens are cancelled so that a quick second click does not fight the
		// first move.
		LeanTween.cancel(m_MainCam.gameObject);
		LeanTween.cancel(m_MirrorCam.gameObject);
		if(button.m_stepType == HairsalonCategory.HairColor)
		{
			// The manual colour tab uses a 100 brush; the auto tab below sets 2048.
			m_PaintColorControl.BrushSize = 100;
			LeanTween.moveLocal(m_MainCam.gameObject, new Vector3(-0.075f, 1.049f, -0.723f), 0.4f);
			LeanTween.moveLocal(m_MirrorCam.gameObject, new Vector3(-0.376f, 1.067f, 0.721f), 0.4f);
            switchAnimation.Dispatch(HairSalonData.Instance.CA_Salon_Zhayanjing, false);
		}
		else if(button.m_stepType == HairsalonCategory.HairDress)
		{
			m_PaintGuide.HideGuide();
            switchAnimation.Dispatch(HairSalonData.Instance.CA_Salon_Standby, true);
			LeanTween.moveLocal(m_MainCam.gameObject, new Vector3(-0.075f, 1.042f, -0.88f), 0.4f);
			LeanTween.moveLocal(m_MirrorCam.gameObject, new Vector3(-0.397f, 1.067f, 0.818f), 0.4f);
		}
		else if(button.m_stepType == HairsalonCategory.HairColorAuto)
		{
			m_PaintGuide.HideGuide();
			m_PaintColorControl.BrushSize = 2048;
            switchAnimation.Dispatch(HairSalonData.Instance.CA_Salon_Standby, true);
			LeanTween.moveLocal(m_MainCam.gameObject, new Vector3(-0.075f, 1.042f, -0.88f), 0.4f);
			LeanTween.moveLocal(m_MirrorCam.gameObject, new Vector3(-0.397f, 1.067f, 0.818f), 0.4f);
		}
        button.SetSelected();
        m_SelectedCategory = button;
        SetCategory(button.m_stepType);
		// Touch painting is turned on only on the manual colour tab.
		m_RotateControl.SetPaintEnable(button.m_stepType == HairsalonCategory.HairColor);

    }

    private void SetCategory(HairsalonCategory salonType)
    {
        m_CurStepType = salonType;
        StartCoroutine(UpdateList());
    }

    private IEnumerator UpdateList()
    {
		// The rebuild disables scrolling, slides the grid down 1675 over 0.3 s, clears it, fills
		// it a frame later and turns scrolling back on one frame after that.
		m_ItemScroll.ScrollRect.enabled = false;

        RectTransform rectTrans = m_ItemScroll.GridGroup.GetComponent<RectTransform>();
		CCAction.MoveLocalY(m_ItemScroll.GridGroup.gameObject, -1675, 0.3f, LeanTweenType.linear);        
		yield return new WaitForSeconds(0.3f);
        m_ItemScroll.Clear();
        yield return new WaitForEndOfFrame();
        LoaditemList();
        yield return new WaitForEndOfFrame();

		m_ItemScroll.ScrollRect.enabled = true;
    }

    private void LoaditemList()
    {
        m_ButtonList.Clear();
        m_ItemScroll.GridGroup.SetInfo(m_CurStepType.GetGridInfo());

        if (m_CurStepType == HairsalonCategory.HairDress)
        {
            // The loop covers 0 through count inclusive; HipHop skips icon 1 while index stays
            // contiguous, e.g. count 3 gives icons 0, 2, 3 with indexes 0, 1, 2.
            int count = HairsalonCategoryExtensions.GetItemCount(gameGlobalData.curRole);
			int index = 0;
            for (int i = 0; i <= count; i++)
            {
                if (gameGlobalData.curRole == GameRoleID.HipHop && i == 1)
                    continue;
                HairSalonItemButton button = CreateItemButton(m_CurStepType,index , i);
				++index;
				m_ButtonList.Add(button);
            }
        }
        else if(m_CurStepType == HairsalonCategory.HairColor)
		{
			// Both colour tabs use the HairColor sort order; pInex is the texture index and i + 1
			// is the one-based position.
			int[] indexs = HairsalonCategory.HairColor.GetSortArray ();
			int pCount = indexs.Length;
			for (int i = 0; i < pCount; i++)
			{
				int pInex = indexs[i];
                HairSalonColorButton button = CreateColorButton(pInex,i + 1);
			}
		}else if (m_CurStepType == HairsalonCategory.HairColorAuto)
		{
			int[] indexs = HairsalonCategory.HairColor.GetSortArray ();
			int pCount = indexs.Length;
			for (int i = 0; i < pCount; i++)
			{
				int pInex = indexs[i];
				HairSalonColorAutoButton button = CreateAutoColorButton(pInex, i + 1);
			}
		}

        m_ItemScroll.InitSize();
        m_ItemScroll.SetGridEnable(true);
    }

    HairSalonItemButton CreateItemButton(HairsalonCategory category, int itemindex, int pIconIndex = 0)
    {
        HairSalonItemButton button = HairSalonItemButton.Create(m_ItemScroll.GridGroup.transform, pIconIndex);
		button.InitInfo(gameGlobalData.curRole, pIconIndex, itemindex);
		button.InitStateControl(itemindex);

        button.SetUnSelected();
        button.onHairItemClick = OnItemButtonClick;

        // The button matching the remembered hair index starts selected; before any click that is
        // icon 0.
        if (m_HairIndex == pIconIndex)
        {
            button.SetSelected();
            m_SelectedItemButton = button;
        }

        return button;
    }

    private void OnItemButtonClick(HairSalonItemButton button)
    {
        if (button == m_SelectedItemButton)
        {
            return;
        }

        if (m_SelectedItemButton != null)
        {
            m_SelectedItemButton.SetUnSelected();
        }
        button.SetSelected();
        m_SelectedItemButton = button;
        // The texture index is remembered so the same hair is preselected when the list is
        // rebuilt.
        m_HairIndex = button.texture_index;
		hairID = button.hairID;
		m_RoleControl.SetHair(hairID);
		// A new hair drops the saved colour by storing -1, then saves.
		roleDB.hairColorIndex = -1;
		gameGlobalData.SaveRoleInfos();

		// The paint control is rebuilt for the new renderer and texture, which also resets its
		// brush.
		m_PaintColorControl.Init(m_RoleControl.HairRenderer, gameGlobalData.curRole, button.texture_index);
        switchAnimation.Dispatch(HairSalonData.Instance.CA_Salon_Zhaojingzi, true);
		// Hair 0 gives nothing, and the 15 is granted only once for each instance of this panel.
		if (button.texture_index != 0 && !isClickItem)
		{
			processAddSignal.Dispatch(15);
			isClickItem = true;
		}
    }

    private HairSalonColorButton CreateColorButton(int texture_index, int sort_index)
    {
        HairSalonColorButton button = HairSalonColorButton.Create(m_ItemScroll.GridGroup.transform);
		button.InitInfo(texture_index,sort_index);

        button.SetUnSelected();
        button.onHairColorClick = OnColorButtonClick;

		// With no colour chosen yet, the first button is clicked, which sets m_PaintData, so colour
		// 1 ends up selected; with a colour already chosen, only its button is reselected.
		if(m_PaintData != null)
		{
			if(m_PaintData.index == texture_index)
			{
				OnColorButtonClick(button);
			}
		}else{
			OnColorButtonClick(button);
		}

        return button;
    }

    private void OnColorButtonClick(HairSalonColorButton button)
    {
        if (button == m_SelectedColorButton)
        {
            return;
        }
		
		if (m_SelectedColorButton != null)
        {
            m_SelectedColorButton.SetUnSelected();
        }
        button.SetSelected();
        m_SelectedColorButton = button;

		// The stored data is what RecordPaintColorIndex saves later.
		m_PaintData = button.PaintData;
		m_PaintColorControl.SetPaintData(button.PaintData);
		m_PaintGuide.PlayGuide();
    }

	private HairSalonColorAutoButton CreateAutoColorButton(int texture_index, int sort_index){
	
		HairSalonColorAutoButton button = HairSalonColorAutoButton.Create(m_ItemScroll.GridGroup.transform);
		button.InitInfo (texture_index, sort_index);
		
		button.SetUnSelected ();
		button.onHairColorClick = OnColorButtonAutoClick;

		return button;
	}

	private void OnColorButtonAutoClick(HairSalonColorAutoButton button){
		if (button == m_SelectedColorAutoButton) {
			return;
		}
		if (m_SelectedColorAutoButton != null) {
			m_SelectedColorAutoButton.SetUnSelected ();
		}
		
		button.SetSelected ();
		m_SelectedColorAutoButton = button;

		// A running auto-colour pass is stopped so two passes never overlap.
		if (autoColorCor != null) StopCoroutine(autoColorCor);
		autoColorCor = StartCoroutine (HairAutoColor (button));
	}

	public void RecordPaintColorIndex(){
		// Needs m_PaintData, which is set once a manual colour button has been clicked or the
		// colour list has been built.
		roleDB.hairColorIndex = m_PaintData.index;
		gameGlobalData.SaveRoleInfos ();
	}

	private IEnumerator HairAutoColor(HairSalonColorAutoButton button){
		Color color = Color.white;
		// ParticleColors is read one-based by texture index to tint the effect.
		ColorUtility.TryParseHtmlString("#" + HairColorData.Instance.ParticleColors[button.texture_index - 1], out color);
		m_RoleControl.PlayPaintHairEffect (color);
		// The effect starts a quarter second before the paint is applied.
		yield return new WaitForSeconds (0.25f);
		m_PaintColorControl.SetPaintData (button.PaintData);
		tempBrush = m_PaintColorControl.PaintKit.CurrentBrush;
		// A 512×512 grey brush on a white texture dabs the UV centre once; then the saved brush is
		// restored and dabs the centre again.
		m_PaintColorControl.PaintKit.CurrentBrush = new TallenorMakeupBrush(Texture2D.whiteTexture, new Vector2(512,512),Color.gray);
		m_PaintColorControl.PaintKit.Paint(new Vector2(0.5f,0.5f));
		m_PaintColorControl.PaintKit.CurrentBrush = null;
		m_PaintColorControl.PaintKit.CurrentBrush = tempBrush;
		m_PaintColorControl.PaintKit.Paint(new Vector2(0.5f,0.5f));
		m_RoleControl.PlayFinishedEffect ();
		// The auto path stores the button's texture index directly, while the manual path stores
		// m_PaintData.index through RecordPaintColorIndex.
		roleDB.hairColorIndex = button.texture_index;
		gameGlobalData.SaveRoleInfos ();
		switchAnimation.Dispatch(HairSalonData.Instance.CA_Salon_Zhaojingzi, true);
		if (!isClickColor)
		{
			processAddSignal.Dispatch(15);
			isClickColor = true;
		}
	}

	/// <summary>
	/// Unlike the other tint helpers, this one rebuilds the textures immediately instead of
	/// asynchronously.
	/// </summary>
	void ChangeHairColor(Material pMat,Color pColor){
		ProceduralMaterial mat = pMat as ProceduralMaterial;
		mat.SetProceduralColor("Output_Color", pColor);
		mat.RebuildTexturesImmediately(); 
	}

   public void Show()
    {
		m_RotateControl.Show ();
		m_RotateControl.SetRotateEnable(true);
		// Index 0 makes the paint control load the hiphop texture whatever the role.
		m_PaintColorControl.Init(m_RoleControl.HairRenderer, gameGlobalData.curRole, 0);
    }
}
