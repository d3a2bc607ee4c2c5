/*
 * Slides the tool plant in and out and swaps its content for each category. Awake takes the scene
 * position as the hidden position and adds m_ShowOffset to get the shown one. On each new
 * SpaCategorySignal category, SwitchPlant waits for any move in progress, turns on a blocking mask
 * and slides the plant out. It then replaces the plant with the category's prefab, if there is
 * one, slides back in, removes the mask and points a guide finger at the first drag button.
 * m_IsMoving keeps moves from overlapping.
 */
using UnityEngine;
using TabTale;
using System.Collections;
using ZenmeNia;
public class SpaPlantControl : GameView 
{
    [Inject]
    public SpaCategorySignal m_CategorySignal{ set; get;}
    public SpaCategory m_CurCategory;
    [SerializeField]
    Vector3 m_ShowOffset = new Vector3(0, 0, 0); 
    Vector3 m_HidePos;
    Vector3 m_ShowPos;
    /// <summary>
    /// Full travel distance; every move's duration is scaled from it.
    /// </summary>
    float m_ShowDistance;
    GameObject m_Plant;
    bool m_IsMoving;
    public GameSpaNozzleItemView nozzle;

    Coroutine m_SwitchPlantCoroutine;

    [Inject]
    public SpaItemDragStartSignal mDragStartSignal { get; set; }
    [SerializeField]
    GameObject m_mask;
    CCGuideManager mGuideMgr;
    [SerializeField]
    public GameObject anchorMiddle;

    protected override void Awake()
    {
        base.Awake();
        m_HidePos = this.transform.localPosition;
        m_ShowPos = m_HidePos + m_ShowOffset;
        m_ShowDistance = m_ShowOffset.magnitude;
    }

    protected override void AddListeners()
    {
        base.AddListeners();
        m_CategorySignal.AddListener(OnCategoryClick);
        mDragStartSignal.AddListener (this.HideFinger);
    }

    protected override void RemoveListeners()
    {
        m_CategorySignal.RemoveListener(OnCategoryClick);
        mDragStartSignal.RemoveListener (this.HideFinger);
        base.RemoveListeners();
    }

    public void OnCategoryClick(SpaCategory category)
    {
        if(category == m_CurCategory)
            return;
        m_CurCategory = category;
        if(m_SwitchPlantCoroutine != null)
        {
            StopCoroutine(m_SwitchPlantCoroutine);
            m_SwitchPlantCoroutine = null;
        }
         
        m_SwitchPlantCoroutine = StartCoroutine(SwitchPlant(category.GetPlantName()));

    }

    IEnumerator SwitchPlant(string plantName)
    {
        while(m_IsMoving)
        {
            yield return new WaitForEndOfFrame();
        }
        m_mask.gameObject.SetActive (true);
        yield return  StartCoroutine(MoveTo(m_HidePos));
        if(m_Plant != null)
        {
            Destroy(m_Plant);
            m_Plant = null;
        }
        if(!string.IsNullOrEmpty(plantName))
        {
            m_Plant =  TallenorLoad.Instantiate(plantName, this.transform, TallenorLoad.TransStayOption.Local);
        }
        yield return StartCoroutine(MoveTo(m_ShowPos));
        m_SwitchPlantCoroutine = null;
        m_mask.gameObject.SetActive (false);
        this.ShowFinger ();
    }

    IEnumerator MoveTo(Vector3 pos)
    {
        while(m_IsMoving)
        {
            yield return new WaitForEndOfFrame();
        }
        m_IsMoving = true;
        // A full show or hide takes 0.3 s, and shorter distances take less. Example: an offset
        // magnitude of 200 with 100 units left gives 0.15 s.
        float moveTime = 0.3f * Vector3.Distance(this.transform.localPosition, pos) / m_ShowDistance;
        LeanTween.moveLocal(this.gameObject, pos, moveTime).setEase(LeanTweenType.easeOutQuad);
        yield return new WaitForSeconds(moveTime);
        m_IsMoving = false;
    }


    /// <summary>
    /// Slides the plant out and leaves the mask on; only the next SwitchPlant turns it off.
    /// </summary>
    public void Hide()
    {
        this.HideFinger ();
        m_mask.gameObject.SetActive(true);
        StartCoroutine(MoveTo(m_HidePos));
    }

    void ShowFinger ()
    {
        SpaDragButton button = this.transform.GetComponentInChildren<SpaDragButton> ();
        if (button == null) {
            return;
        }

        // The guide manager is created on first use and then reused.
        if (mGuideMgr == null) {
            mGuideMgr = CCGuideManager.Create (this.anchorMiddle.transform);
        }
        mGuideMgr.ShowFinger (button.transform.position, this.anchorMiddle.transform.position, false);
    }

    void HideFinger ()
    {
        if (this.mGuideMgr != null) {
            this.mGuideMgr.HideFinger ();
        }
    }
}
