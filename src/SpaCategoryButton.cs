/*
 * Scroll-list button for one spa step. Create instantiates the spa_category prefab and InitInfo
 * loads its icon. A click is passed on through onCategoryClick, and a selected button ignores
 * touches. A SpaNextSignal matching its category shows the finished marker.
 */
using System;
using ZenmeNia;
using UnityEngine;
using UnityEngine.UI;

/// <summary> SPA Event Category Button </summary>
public class SpaCategoryButton : TallenorScrollDragButton
{
    /// <summary>
    /// While true, IsTouchEnabled returns false, so the selected button cannot be clicked again.
    /// </summary>
    public bool InSelected;                     // 选中开启
	[SerializeField] private SpaCategory m_Category;
    [SerializeField] private GameObject m_SelectImage;
    [SerializeField] private GameObject m_FinishedObj; 
    [SerializeField] private Image m_Icon;

    private bool isFinished;

    [Inject] public SpaNextSignal m_NextSingal { get; set; }

    /// <summary>
    /// The no-op default lets OnClick invoke the callback without a null check, even if nobody has
    /// subscribed.
    /// </summary>
    public Action<SpaCategoryButton> onCategoryClick = t => { };

    public SpaCategory Category { get { return m_Category; } }

    public static SpaCategoryButton Create(SpaCategory category, Transform parent)
    {
        SpaCategoryButton item = TallenorLoad.Instantiate<SpaCategoryButton>("spa_category", parent, TallenorLoad.TransStayOption.Non);
        item.InitInfo(category);
        return item;
    }

    public void InitInfo(SpaCategory category)
    {
        m_Category = category;
        string icon = category.GetSpriteName_Normal();
        m_Icon.sprite = Resources.Load<Sprite>(icon);
        m_Icon.SetNativeSize();
        // A new button starts unmarked; only SetFinished turns the marker on.
        m_FinishedObj.SetActive(false);
    }

    protected override void AddListeners()
    {
        base.AddListeners();
        m_NextSingal.AddListener(OnFinish);
    }

    protected override void RemoveListeners()
    {
        // Removed before base cleanup, the reverse of the order used in AddListeners.
        m_NextSingal.RemoveListener(OnFinish);
        base.RemoveListeners();
    }

    private void OnFinish(SpaCategory pSpaCategory)
    {
        // Every button hears every completion, and only the one with the same category reacts.
        if (m_Category == pSpaCategory)
            SetFinished();
    }

    protected override bool IsTouchEnabled
    {
        get
        {
            if (InSelected)
                return false;
            return base.IsTouchEnabled;
        }
    }

    protected override void OnClick()
    {
        base.OnClick();

        onCategoryClick(this);
    }
    public void SetSelected()
    {
        InSelected = true;
        m_SelectImage.SetActive(true);
    }

    public void SetUnSelected()
    {
        InSelected = false;
        m_SelectImage.SetActive(false);
    }

    public bool IsFinished { get { return isFinished; } }

    public void SetFinished()
    {
        // The marker is optional, but isFinished is set either way.
        if (m_FinishedObj != null)
        {
            m_FinishedObj.SetActive(true);
        }

        isFinished = true;
    }
}
