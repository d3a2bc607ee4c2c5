/*
 * A category tab that swaps its background and icon sprites between selected and unselected looks
 * and forwards clicks to onCategoryClick. While selected it reports touch as disabled, so the
 * active tab cannot be clicked again.
 */
using UnityEngine.UI;
using UnityEngine;
using System;
using ZenmeNia;

public class HairSalonCategoryButton : TallenorUINormalButton
{
    [SerializeField]
    private Sprite m_Selected;
    [SerializeField]
    private Sprite m_UnSelected;
    [SerializeField]
    private Image m_icon;
    public Sprite m_IconSelected;
    public Sprite m_IconUnSelected;
    public HairsalonCategory m_stepType;
    /// <summary>
    /// Looks up the Image on the same GameObject on first access and caches it in m_Background.
    /// </summary>
    protected Image background
    {
        get
        {
            if (m_Background == null)
            {
                m_Background = GetComponent<Image>();
            }
            return m_Background;
        }
    }

    public bool InSelected;

    public Action<HairSalonCategoryButton> onCategoryClick = delegate { };


    private Image m_Background;

    protected override bool IsTouchEnabled
    {
        get
        {
            // A selected tab ignores touches whatever the base class would allow.
            if (InSelected)
            {
                return false;
            }
            return base.IsTouchEnabled;
        }
    }

    /// <summary>
    /// Only raises onCategoryClick and does not call base.OnClick. The listener decides which tab
    /// becomes selected.
    /// </summary>
    protected override void OnClick()
    {
        onCategoryClick(this);
    }

    public void SetSelected()
    {
        background.sprite = m_Selected;
        m_icon.sprite = m_IconSelected;
        InSelected = true;
    }

    public void SetUnSeclected()
    {
        background.sprite = m_UnSelected;
        m_icon.sprite = m_IconUnSelected;
        InSelected = false;
    }
}
