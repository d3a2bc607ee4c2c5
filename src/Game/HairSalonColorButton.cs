/*
 * Defines a serializable record of hair-paint settings and a scrollable dye-swatch button. The
 * button loads its icon and paint data from a texture index, then routes clicks through an
 * optional purchase lock before telling listeners. InitInfo must run before the button is used. It
 * sets the icon, fetches the paint data, renames the GameObject, and then configures the lock. The
 * lock reads that name and wires its release callback back to OnClick.
 */
using System;
using ZenmeNia;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    [Serializable]
    public class HairPaintingData
    {
        public float hue;
        public int index;
        public bool replaceHue = true;
        public Vector3 saturationFix = new Vector3(0f, 1f, 0.1f);
        public Vector3 lightFix = new Vector3(2f, 0.5f, 3f);
    }
}
public class HairSalonColorButton : TallenorScrollDragButton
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
    /// The empty delegate default lets OnClick invoke the action even when no listener has
    /// subscribed, without a null check.
    /// </summary>
    public Action<HairSalonColorButton> onHairColorClick = delegate { };
    private Game.HairPaintingData m_PaintData;

    /// <summary>
    /// Stays null until InitInfo has fetched the data for this button's texture index.
    /// </summary>
    public Game.HairPaintingData PaintData
    {
        get
        {
            return m_PaintData;
        }
    }

    private GameButtonStateControl m_ButtonStateControl;
    protected GameButtonStateControl m_ButtonState;
    private TallenorLockableStateControl m_StateControl;

    public static HairSalonColorButton Create(Transform parent)
    {
        var instance = TallenorLoad.Instantiate<HairSalonColorButton>("hair_button_color", parent,
            TallenorLoad.TransStayOption.Non);
        return instance;
    }

    public void InitInfo(int texture_index, int sort_index)
    {
        this.texture_index = texture_index;
        // The D3 format pads the index to three digits, so texture_index 7 loads
        // "item/hairsalon_dye_007".
        TallenorSprite.SetSprite(iconImage, string.Format("item/hairsalon_dye_{0:D3}", texture_index), false);
        iconImage.SetNativeSize();
        m_PaintData = Game.HairColorData.Instance.GetPaintData(texture_index);
        // The GameObject name doubles as the lock item id and the analytics key inside
        // InitStateControl, so it must be set before that call.
        name = string.Format("Hair salon_button_color_{0:D3}", sort_index);
        InitStateControl(sort_index, name);

    }

    protected override void OnClick()
    {
        base.OnClick();
        // A button without a GameButtonStateControl child always notifies listeners. With one, an
        // unpurchased item runs the unlock flow via Work() and the listener is not told.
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
    /// <summary>
    /// This second injected model, not dressStateModel, is the one handed to the lock state in
    /// InitStateControl.
    /// </summary>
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

        // The lock type cycles with sort_index. Indices 1, 4 and 7 are free, 2, 5 and 8 are RV,
        // and 0, 3 and 6 are IAP. For example, 16 % 3 == 1 would make index 16 free, but the check
        // below forces it to RV.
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

        // Releasing the state control re-enters OnClick, so purchase gating and listener
        // notification follow one path.
        m_ButtonState.OnReleased = OnClick;

    }

    #endregion
}
