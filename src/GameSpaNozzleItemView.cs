/*
 * Drives the spa water nozzle that the player drags over the character's face. OnDrag places the
 * nozzle at a fixed depth under the pointer. On the first frame with no live spray, it starts the
 * particle shower, adds a water overlay material to the head and puts the paint kit in erase mode.
 * Each showerhead collision reports a bounds whose centre is projected to the screen;
 * ProcessMakeupUpdate then raycasts the head collider, erases at the hit UV, fades the water in
 * and ticks off target points in SpaData. When the step is complete, DragEnd resets the layer and
 * dispatches SpaNextSignal; otherwise the nozzle returns to its resting spot.
 */
using ZenmeNia;
using System;
using System.Collections;
using System.Collections.Generic;
using Game;
using strange.extensions.signal.impl;
using TabTale;
using UnityEngine;

public class SpaItemDragStartSignal : Signal
{

}


public class GameSpaNozzleItemView : GameView
{
    [Inject] public SpaCategorySignal m_CategorySignal { get; set; }
    [Inject] public SpaNextSignal m_NextSingal { get; set; }


    /// <summary>
    /// Distance between the show and hide positions, used in MoveTo so that a move across that full
    /// span takes 0.5 s.
    /// </summary>
    private float m_ShowDistance;

    private Camera mainCamera;
    private Vector3 lastPoint = Vector3.zero;
    private Vector3 showPos = new Vector3(-0.1f, 1.01f, 0.18f);
    private Vector3 hidePos = new Vector3(-0.6f, 1.097f, 0.381f);

    /// <summary>
    /// Depth from the camera, in world units, at which the dragged nozzle is placed by
    /// ScreenToWorldPoint.
    /// </summary>
    [SerializeField] private float offset = 0.42f;
    [SerializeField] private SpaCategory m_Category;
    [SerializeField] private TallenorMakeupShowerhead waterShowerhead;

    public Transform rayPos;   //射线发出的位置
    public Vector3 shootPos;   //屏幕点击射到的位置
    public Texture2D eraseMask;

    private Material paintWaterMat;
    private Material waterMat;

    private bool isCategoryFinished;
    private Collider m_Collider;
    private ZenmeNia.TallenorMakeupPaintKit m_PaintKit;
    private ZenmeNia.TallenorMakeupBrush m_TallenorMakeupBrush;


    /// <summary>
    /// Ensures the water material is loaded and added to the head renderer only once in this view's
    /// lifetime.
    /// </summary>
    private bool initWaterMat = false;

    /// <summary>
    /// Re-reads DetailPaintKit from the character on every access, so it follows whichever
    /// character control is current.
    /// </summary>
    private ZenmeNia.TallenorMakeupPaintKit PaintKit
    {
        get
        {
            m_PaintKit = SpaData.CharacterControl.DetailPaintKit;
            return m_PaintKit;
        }
    }

    protected override void OnRegister()
    {
        base.OnRegister();

        m_ShowDistance = Vector3.Distance(showPos, hidePos);
    }


    protected override void AddListeners()
    {
        base.AddListeners();
        m_CategorySignal.AddListener(OnChangeCategory);
    }

    protected override void RemoveListeners()
    {
        base.RemoveListeners();
        m_CategorySignal.RemoveListener(OnChangeCategory);
    }

    protected override void Start()
    {
        base.Start();
        m_Collider = GetComponent<Collider>();
        mainCamera = Camera.main;
        m_TallenorMakeupBrush = new TallenorMakeupBrush(eraseMask);
        if (waterShowerhead == null)
        {
            waterShowerhead = GetComponentInChildren<TallenorMakeupShowerhead>();
        }
        waterShowerhead.OnShowerCollision = OnShowerCollision;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // The loaded asset is unloaded, while the instantiated copy must be destroyed instead,
        // since it is a scene object rather than an asset.
        Resources.UnloadAsset(paintWaterMat);
        Destroy(waterMat);
        paintWaterMat = null;
        waterMat = null;
    }

    private void OnShowerCollision(Bounds pBounds)
    {
        // WorldToScreenPoint gives pixel x and y plus depth; ScreenPointToRay later uses only x
        // and y.
        ProcessMakeupUpdate(Camera.main.WorldToScreenPoint(pBounds.center));
    }

    #region Painting

    /// <summary> 初始化涂色数据 </summary>
    private void InitPaintData()
    {
        // Setup is skipped until a character control exists, and later calls retry because the
        // flag is set only past this check.
        if (SpaData.CharacterControl == null)
            return;
        if (initWaterMat)
            return;
        initWaterMat = true;

        string paintWaterMatPath = "Spa/spa_water_002";
        paintWaterMat = Resources.Load(paintWaterMatPath, typeof(Material)) as Material;
        waterMat = Instantiate(paintWaterMat);

        //主要涂色Mat地址
        Renderer render = SpaData.CharacterControl.HeadCollider.gameObject.GetComponent<Renderer>();
        // The water copy is appended as an extra material on the head renderer. HideWater then
        // sets its alpha to 0 until painting raises it.
        List<Material> mats = new List<Material>(render.materials);
        mats.Add(waterMat);
        render.materials = mats.ToArray();

        HideWater();
    }
    /// <summary> 增加颜色的alpha值 </summary>
    private void AddWaterColorAlpha(bool pAdd = true)
    {
        if (waterMat == null)
            return;

        Color color = waterMat.color;
        // Each hit adds half the frame time to alpha. At 60 fps that is about 0.0083 per hit,
        // clamped to the range 0 to 1; passing false forces alpha to 0 instead.
        color.a += Time.deltaTime * 0.5f;
        color.a = UnityEngine.Mathf.Clamp(color.a, 0f, 1f);
        if (!pAdd)
        {
            color.a = 0f;
        }
        waterMat.color = color;
    }
    #endregion

    #region 清洗

    private float durationTime;

    /// <summary>
    /// Only Cleanser and Mask switch the canvas layer (300 and 301 from GetPaintLayer). Other
    /// categories keep whatever layer was current, but still get erase mode and the mask brush at
    /// size 180.
    /// </summary>
    private void InitEraseData()
    {
        // 设置当前画板层级
        switch (m_Category)
        {
            case SpaCategory.Cleanser:
                // 清洁设置洗脸数据
                PaintKit.SetCurrentCanvasLayer(m_Category.GetPaintLayer());
                break;
            case SpaCategory.Mask:
                PaintKit.SetCurrentCanvasLayer(m_Category.GetPaintLayer());
                break;
        }
        PaintKit.IsEraseMode = true;
        PaintKit.CurrentBrush = m_TallenorMakeupBrush;
        PaintKit.CurrentBrush.SetSize(180f);
    }

    #endregion 清洗

    public void DragStart()
    {
        transform.localEulerAngles = new Vector3(0, 170, 0);
        // DragEnd stops this sound.
        TallenorAudio.PlayOnTarget(gameObject, TallenorAudioID.Spa_Water, true);
    }

    public void OnDrag(Vector3 pScreenPos)
    {
        var screenPos = pScreenPos;
        // A negative z is treated as leaving the drag: the nozzle snaps back to the show position,
        // the spray stops and the eyes may open again.
        if (screenPos.z < 0)
        {
            transform.localPosition = showPos;
            waterShowerhead.ShowerEnd();
            SpaData.CharacterControl.SetEyeOpenEnable(true);

            return;
        }
        // IsAlive stays true while sprayed particles linger, so this setup runs only once the
        // previous spray has died out. Resetting lastPoint stops the first hit from being filtered
        // by the distance check.
        if (!waterShowerhead.ShowerIsRunning)
        {
            SpaData.CharacterControl.FaceToCamera();
            SpaData.CharacterControl.SetEyeOpenEnable(false);
            waterShowerhead.ShowerStart();
            InitPaintData();
            InitEraseData();
            lastPoint = Vector3.zero;
        }

        screenPos.z = offset;
        transform.position = mainCamera.ScreenToWorldPoint(screenPos);

    }

    public void DragEnd()
    {
        SpaData.CharacterControl.SetEyeOpenEnable(true);
        TallenorAudio.StopOnTarget(gameObject);
        // isCategoryFinished is set by CheckHitOverPos. Dispatching SpaNextSignal lets each
        // SpaCategoryButton with this category mark itself finished.
        if (isCategoryFinished)
        {
            SpaData.CharacterControl.DetailPaintKit.ResetCurrentLayer();
            m_NextSingal.Dispatch(m_Category);
        }
        else
        {
            Show();
        }
    }

    /// <summary> 绘画更新 </summary>
    private void ProcessMakeupUpdate(Vector3 pPropPoint)
    {
        // durationTime is only read here, and while Time.time is below it, hits are ignored.
        if (durationTime > Time.time)
            return;
        //如果前后偏移小于4就忽略
        if (Vector3.SqrMagnitude(pPropPoint - lastPoint) < 4f)
        {
            // The squared screen distance must reach 4, that is 2 pixels. A move from (100,100) to
            // (101,101) gives 2 and is skipped.
            return;
        }

        lastPoint = pPropPoint;
        //屏幕射线
        Ray _ray = Camera.main.ScreenPointToRay(pPropPoint);

        Collider headCollider = SpaData.CharacterControl.HeadCollider;
        //射线检测 
        RaycastHit _hit = new RaycastHit();
        // Only the head collider is tested, up to 5 units along the ray. A hit paints at the mesh
        // UV, and a miss ends the current stroke.
        if (headCollider.Raycast(_ray, out _hit, 5f))
        {
            PaintKit.Paint(_hit.textureCoord);
            AddWaterColorAlpha();
            CheckHitOverPos(_hit.textureCoord);
        }
        else
        {
            PaintKit.PaintEnd();
        }
    }

    /// <summary> 检查涂色结束 </summary>
    /// <param name="pTargetPos"></param>
    private void CheckHitOverPos(Vector2 pTargetPos)
    {
        //感叹号
        if (SpaData.Instance.m_PaintPosList.Count > 0)
        {
            // While SpaData still holds paint positions, it re-initialises cleanser data instead
            // of checking progress on this hit.
            SpaData.Instance.InitCleanserData();
            return;
        }

        // When fewer than two target points remain, the step counts as done. The flag makes the
        // reset and face effect happen once.
        if (SpaData.Instance.m_NozzlePos.Count < 2)
        {
            if (!isCategoryFinished)
            {
                isCategoryFinished = true;
                SpaData.CharacterControl.DetailPaintKit.Reset();
                SpaData.CharacterControl.PlayFaceEffect();
            }
            return;
        }

        for (int i = 0; i < SpaData.Instance.m_NozzlePos.Count; i++)
        {
            // A target point is removed when the hit UV is within 0.1 of it. For example, a point
            // at (0.5,0.5) and a hit at (0.55,0.58) give 0.0089 < 0.01, so the point is removed.
            // At most one point goes per hit.
            if (Vector2.SqrMagnitude(SpaData.Instance.m_NozzlePos[i] - pTargetPos) < 0.01f)
            {
                SpaData.Instance.m_NozzlePos.RemoveAt(i);
                break;
            }
        }
    }

    /// <summary> 设置类型并隐藏水 </summary>
    private void ShowOrHidePlateEvent(bool pShow, SpaCategory pCategoryType)
    {
        // Only records the category and hides the water.
        m_Category = pCategoryType;
        HideWater();
    }

    private void HideWater()
    {
        if (waterMat == null)
            return;
        Color color = waterMat.color;
        color.a = 0f;
        waterMat.color = color;
    }

    public bool IsTouch()
    {
        return CCCollider.IsTouchCollider(Camera.main, m_Collider);
    }

    public void Hide(Action endAction = null)
    {
        waterShowerhead.ShowerEnd();
        // endAction runs after the nozzle has reached the hide position.
        StartCoroutine(MoveTo(hidePos, endAction));
    }

    public void Show()
    {
        if (waterShowerhead != null)
            waterShowerhead.ShowerEnd();
        // Resting rotation is 180 on Y, while DragStart uses 170 during the drag.
        transform.localEulerAngles = new Vector3(0, 180, 0);
        StartCoroutine(MoveTo(showPos));
    }

    private void OnChangeCategory(SpaCategory category)
    {
        HideWater();
        SetCategory(category);
    }

    /// <summary> 设置当前水管类型 </summary>
    public void SetCategory(SpaCategory category)
    {
        // Clearing the flag lets a new category be completed again from scratch.
        isCategoryFinished = false;
        m_Category = category;
    }


    private IEnumerator MoveTo(Vector3 pos, Action endAction = null)
    {
        if (m_Collider != null)
        {
            // The collider is off while moving, so IsTouch cannot pick the nozzle up mid-tween.
            m_Collider.enabled = false;
        }
        // Cancelling earlier tweens stops a previous Show or Hide from fighting this one.
        LeanTween.cancel(gameObject);
        // The move time scales with distance: covering the full show-hide span takes 0.5 s, and
        // half of it takes 0.25 s.
        var moveTime = 0.5f * Vector3.Distance(transform.localPosition, pos) / m_ShowDistance;
        LeanTween.moveLocal(gameObject, pos, moveTime).setEase(LeanTweenType.easeOutQuad);

        // Uses scaled time, so the wait stretches or pauses with Time.timeScale.
        yield return new WaitForSeconds(moveTime);

        if (m_Collider != null)
        {
            m_Collider.enabled = true;
        }
        if (endAction != null)
        {
            endAction();
        }
    }


}
