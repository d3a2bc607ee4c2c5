/*
 * Extension helpers give layout, prefab name, item count and sort order for hair salon categories
 * and roles. A hairstyle button uses them. Create instantiates the hairstyle prefab. InitInfo
 * derives the hair ID and button name from the role and icon index and loads the icon.
 * InitStateControl must follow InitInfo because it uses that button name as the lock id. Clicks on
 * locked items start the unlock flow instead of notifying onHairItemClick.
 */
using ZenmeNia;
using System;
using UnityEngine;
using UnityEngine.UI;

public static class HairsalonCategoryExtensions
{

    /// <summary>
    /// Every category starts with 10-pixel top and bottom padding and 20-pixel vertical spacing.
    /// Both color categories use 86x135 cells with 30-pixel spacing. HairDress uses 146x160 cells,
    /// and any other category leaves cellSize as GridInfo initializes it.
    /// </summary>
    public static GridInfo GetGridInfo(this HairsalonCategory category)
    {
        var gridInfo = new GridInfo();
        gridInfo.padding = new RectOffset(0, 0, 10, 10);
        gridInfo.spacing = new Vector2(0, 20);
        switch (category)
        {
            case HairsalonCategory.HairColor:
                gridInfo.cellSize = new Vector2(86f, 135f);
                gridInfo.spacing = new Vector2(00, 30);
                break;
            case HairsalonCategory.HairDress:
                gridInfo.cellSize = new Vector2(146, 160);
                break;
            case HairsalonCategory.HairColorAuto:
                gridInfo.cellSize = new Vector2(86f, 135f);
                gridInfo.spacing = new Vector2(00, 30);
                break;
        }
        return gridInfo;
    }

    /// <summary>
    /// Only HairColor and HairDress map to prefab names. Every other category, HairColorAuto
    /// included, yields an empty string.
    /// </summary>
    public static string GetPrefabsName(this HairsalonCategory category)
    {

        switch (category)
        {
            case HairsalonCategory.HairColor:
                return "hair_button_color";
            case HairsalonCategory.HairDress:
                return "hair_button_dress";
            default:
                return string.Empty;
        }


    }

    /// <summary>
    /// Ballet has 10 items and HipHop 9. Any other role returns 0.
    /// </summary>
    public static int GetItemCount(this Game.GameRoleID roleID)
    {
        switch (roleID)
        {
            case Game.GameRoleID.Ballet:
                return 10;
            case Game.GameRoleID.HipHop:
                return 9;
        }
        return 0;
    }

    /// <summary>
    /// Only HairColor has a fixed order, 1 through 21. Every other category returns null, which
    /// callers must handle.
    /// </summary>
    public static int[] GetSortArray(this HairsalonCategory category)
    {
        if (category == HairsalonCategory.HairColor)
        {
            int[] sortArray = new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21 };
            return sortArray;
        }

        return null;
    }


}

public class HairSalonItemButton : TallenorScrollDragButton
{

    public int texture_index;
    public HairsalonCategory category;
    [HideInInspector]
    public string hairID;
    private string hairButtonID;

    [SerializeField]
    private GameObject m_Selected;
    [SerializeField]
    private Image iconImage;
    protected GameButtonStateControl m_ButtonState;
    private TallenorLockableStateControl m_StateControl;
    public Action<HairSalonItemButton> onHairItemClick = delegate { };
    public bool InSelected;
    private bool isMoveOut;
    public GameObject selected
    {
        get
        {
            return m_Selected;
        }
    }
    protected override void OnClick()
    {
        // Unlike the color buttons, this does not call base.OnClick first. Unpurchased items run
        // Work() and stop there.
        if (m_ButtonState != null && (!m_ButtonState.IsPurchased))
        {
            m_ButtonState.Work();
            return;
        }
        onHairItemClick(this);

    }

    public static HairSalonItemButton Create(Transform parent, int pIconIndex = 0)
    {
        // Always loads the HairDress prefab, whatever the pIconIndex argument.
        var instance = TallenorLoad.Instantiate<HairSalonItemButton>(HairsalonCategoryExtensions.GetPrefabsName(HairsalonCategory.HairDress), parent,
            TallenorLoad.TransStayOption.Non);
        return instance;
    }

    public void SetSelected()
    {
        m_Selected.SetActive(true);
        InSelected = true;
    }

    public void SetUnSelected()
    {
        m_Selected.SetActive(false);
        InSelected = false;
    }

    public void InitInfo(Game.GameRoleID roleID, int pIconIndex, int index)
    {
        texture_index = pIconIndex;
        // For example, Ballet with pIconIndex 5 and index 0 gives hairID "ballerina_hair_005" and
        // name "Hair salon_Hair_001". A role other than Ballet or HipHop leaves both IDs as they
        // were.
        if (roleID == Game.GameRoleID.Ballet)
        {
            hairID = string.Format("ballerina_hair_{0:D3}", texture_index);
            hairButtonID = string.Format("Hair salon_Hair_{0:D3}", index + 1);
        }
        else if (roleID == Game.GameRoleID.HipHop)
        {
            hairID = string.Format("girl_hair_{0:D3}", texture_index);
            hairButtonID = string.Format("Hair salon_Hair_{0:D3}", index + 1);
        }
        // Icon index 0 forces "girl_hair_000" for every role, after the role-specific ID was set.
        if (pIconIndex == 0)
        {
            hairID = "girl_hair_000";
        }

        name = hairButtonID;
        string path = string.Format("item/{0}", hairID);
        TallenorSprite.SetSprite(iconImage, path, false);
        iconImage.SetNativeSize();
    }

    /// <summary>
    /// Acts only when selecting. It shows the marker and enables the marker's Image, and does
    /// nothing for false.
    /// </summary>
    private void OnDressSelected(bool pSelected)
    {
        if (pSelected)
        {
            SetSelected();
            selected.GetComponent<Image>().enabled = true;
        }
    }

    #region 控制购买行为
    [Inject]
    public TallenorDressStateModel dressStateModela { get; set; }

    public void InitStateControl(int index)
    {

        // InitStateControl reads hairButtonID, so InitInfo must have run first or the lock id and
        // analytics key are null.
        m_ButtonState = GetComponentInChildren<GameButtonStateControl>();
        if (m_ButtonState == null)
        {
            return;
        }
        var lockData = new TallenorLockableItemData();
        lockData.itemId = hairButtonID;
        lockData.storeProductId = Game.TallenorStoreID.AllItems;

        // Here the cycle starts at zero, unlike the color buttons. Indices 0, 3 and 6 are free, 1,
        // 4 and 7 are RV, and 2, 5 and 8 are IAP, with no index overrides.
        if (index % 3 == 0)
        {
            lockData.lockType = TallenorLockType.Non;
        }
        else if (index % 3 == 1)
        {
            lockData.lockType = TallenorLockType.RV;
        }
        else
        {
            lockData.lockType = TallenorLockType.IAP;
        }
        lockData.flurryKey = hairButtonID;

        m_ButtonState.InitState(lockData, dressStateModela);

        m_ButtonState.OnReleased = OnClick;
    }

    #endregion
}
