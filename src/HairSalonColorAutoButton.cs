/*
 * A scrollable dye-swatch button for the automatic coloring mode. It loads its icon and paint data
 * from a texture index and routes clicks through an optional purchase lock before telling
 * listeners. InitInfo sets the icon, paint data and GameObject name, then calls InitStateControl,
 * which uses that name as the lock id. Release on the lock control calls back into OnClick.
 */
using System;
using ZenmeNia;
using UnityEngine;
using UnityEngine.UI;

public class HairSalonColorAutoButton : TallenorScrollDragButton
{
    public int texture_index;
    [SerializeField]
    private Image iconImage;
    [SerializeField]
    private Image m_ToolImage;
    [Inject]
    public TallenorDressStateModel dressStateModel { get; set; }

    [SerializeField]
    private GameObject m_Selected;

    /// <summary>
    /// The empty delegate default keeps OnClick from throwing when nothing has subscribed.
    /// </summary>
    public Action<HairSalonColorAutoButton> onHairColorClick = delegate { };
    private Game.HairPaintingData m_PaintData;
    protected GameButtonStateControl m_ButtonState;
    private TallenorLockableStateControl m_StateControl;
    public Game.HairPaintingData PaintData
    {
        get
        {
            return m_PaintData;
        }
    }

    public static HairSalonColorAutoButton Create(Transform parent)
    {
        // Loads the "hair_button_colorauto" prefab under the given parent.
        var instance = TallenorLoad.Instantiate<HairSalonColorAutoButton>("hair_button_colorauto", parent,
            TallenorLoad.TransStayOption.Non);
        return instance;
    }

    public void InitInfo(int texture_index, int sort_index)
    {
        this.texture_index = texture_index;
        TallenorSprite.SetSprite(iconImage, string.Format("item/hairsalon_dye_{0:D3}", texture_index), false);
        iconImage.SetNativeSize();
        // Paint data comes from the same Game.HairColorData lookup as the regular color buttons,
        // keyed by texture index.
        m_PaintData = Game.HairColorData.Instance.GetPaintData(texture_index);
        // For example, sort_index 3 gives the name "Hair salon_button_color_auto_003", which also
        // becomes the lock id and analytics key.
        name = string.Format("Hair salon_button_color_auto_{0:D3}", sort_index);
        InitStateControl(sort_index, name);

    }

    protected override void OnClick()
    {
        base.OnClick();
        // An unpurchased item starts the unlock flow and returns, so listeners only hear about
        // usable colors.
        if (m_ButtonState != null && (!m_ButtonState.IsPurchased))
        {
            m_ButtonState.Work();
            return;
        }
        onHairColorClick(this);
    }

    public void SetSelected()
    {
        m_Selected.SetActive(true);
    }

    public void SetUnSelected()
    {
        m_Selected.SetActive(false);
    }

    #region 控制购买行为
    [Inject]
    public TallenorDressStateModel dressStateModela { get; set; }
    public void InitStateControl(int index, string keyname)
    {
        m_ButtonState = GetComponentInChildren<GameButtonStateControl>();
        if (m_ButtonState == null)
        {
            return;
        }
        var lockData = new TallenorLockableItemData();
        lockData.itemId = keyname;
        lockData.storeProductId = Game.TallenorStoreID.AllItems;
        lockData.price = 0;

        // Sort indices 1, 4 and 7 are free, 2, 5 and 8 are RV, and 0, 3 and 6 are IAP. Index 16
        // would be free by this rule but is forced to RV just below.
        if (index % 3 == 1)
        {
            lockData.lockType = TallenorLockType.Non;
        }
        else if (index % 3 == 2)
        {
            lockData.lockType = TallenorLockType.RV;
        }
        else
        {
            lockData.lockType = TallenorLockType.IAP;
        }
        if (index == 16)
            lockData.lockType = TallenorLockType.RV;
        lockData.flurryKey = keyname;

        m_ButtonState.InitState(lockData, dressStateModela);

        // Routes release on the lock control back through OnClick, so both entry points share the
        // purchase check.
        m_ButtonState.OnReleased = OnClick;

    }

    #endregion
}
