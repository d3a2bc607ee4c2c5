/*
 * Builds one stage item button from a prefab and keeps its selection marker in step with every
 * other item through a shared click signal. Create instantiates the prefab; InitInfo then names
 * the object and calls Init. Init sets the icon, rebroadcasts an item that starts selected, may
 * show a first-visit tip and wires the optional purchase-state child. OnClick first sends locked
 * items to the purchase control; otherwise it dispatches the signal, and each listening item marks
 * itself selected only if its index equals the sender's. Selection is kept on the data object's
 * m_Select, not on the button.
 */
using UnityEngine;
using System.Collections;
using ZenmeNia;
using UnityEngine.UI;

namespace Game
{
public class GameDanceStageItemButton : TallenorScrollDragButton
{
    #region Inject sign
    [Inject]
    public GameDanceStageItemBtnClickSignal danceStageItemBtnClickSignal { get; set; }

    [Inject]
    public GameGlobalData gameData { get; set; }
    #endregion

    [SerializeField]
    private Image m_Icon;
    [SerializeField]
    private Image m_Select;
    [SerializeField]
    private GameObject m_Tip;

    protected GameDanceStageItemData m_DanceStageItemData;
    private GameDanceStageUIControl m_DanceStageUIControl;
    protected GameButtonStateControl m_ButtonState;

    public static GameDanceStageItemButton Create(GameDanceStageUIControl stageUIControl, string prefabsPath, GameDanceStageItemData itemData, Transform parent)
    {
        GameDanceStageItemButton pInstanceBtn = TallenorLoad.Instantiate<GameDanceStageItemButton>(prefabsPath, parent, TallenorLoad.TransStayOption.Non);
        pInstanceBtn.InitInfo(stageUIControl, itemData);
        return pInstanceBtn;
    }

    protected void InitInfo(GameDanceStageUIControl stageUIControl, GameDanceStageItemData itemData)
    {
        m_DanceStageItemData = itemData;
        m_DanceStageUIControl = stageUIControl;
        // The name has the form label_category_NNN, with the index made one-based and padded to
        // three digits: m_Index 4 gives 005. InitStateControl uses this name as the lockable item
        // id, so it must be set before Init runs.
        base.name = string.Format("{0:D}_{1:D}_{2:D3}", GameLocalization.Get(TallenorRoleConfig.GetRoleLabel(TallenorRoot.GetInstance<GameGlobalData>().curRole)), m_DanceStageItemData.CategoryID.ToString(), m_DanceStageItemData.m_Index + 1);

        Init();
    }

    protected void Init()
    {
        TallenorSprite.SetSprite(m_Icon, m_DanceStageItemData.m_IconPath);
        m_Icon.SetNativeSize();
        if (m_DanceStageItemData.m_Select)
        {
            // An item that starts selected broadcasts itself with isClick false so that the other
            // items clear their markers; the listener in this class does not read the flag.
            danceStageItemBtnClickSignal.Dispatch(this,false);
        }

        // The tip appears only on the first dance entry, only for the third item (index 2) of the
        // None category, and only while m_CanTip is still true, that is, before any item signal
        // has reached a button that has a tip object.
        if (gameData.recordStateModel.EnterDanceTime == 1 && m_DanceStageItemData.CategoryID == DanceStageCategory.DanceStage_None
                    && m_DanceStageItemData.m_Index == 2 &&m_CanTip)
        {
            m_Tip.SetActive(true);
        }
        ChangeStatus();
        InitStateControl();
    }

    #region Listeners

    protected override void AddListeners()
    {
        base.AddListeners();
        danceStageItemBtnClickSignal.AddListener(OnDanceStageItemBtnClick);
    }

    protected override void RemoveListeners()
    {
        danceStageItemBtnClickSignal.RemoveListener(OnDanceStageItemBtnClick);
        base.RemoveListeners();
    }

    private bool m_CanTip = true;
    private void OnDanceStageItemBtnClick(GameDanceStageItemButton button, bool isClick)
    {
        if (m_Tip != null)
        {
            m_Tip.SetActive(false);
            m_CanTip = false;
        }
        // Signals sent by the first Musics item (index 0) leave every listener's selection as it
        // is.
        if (button.DanceStageItemData.m_Index == 0 && button.DanceStageItemData.CategoryID == DanceStageCategory.DanceStage_Musics)
        {
            return;
        }
        // The comparison uses the index alone, not the category, so items in different categories
        // with equal indices react the same way.
        if (button.DanceStageItemData.m_Index == DanceStageItemData.m_Index)
        {
            DanceStageItemData.m_Select = true;
        }
        else
        {
            DanceStageItemData.m_Select = false;
        }
        ChangeStatus();
    }

    

    public void ChangeStatus()
    {
        m_Select.gameObject.SetActive(m_DanceStageItemData.m_Select);
    }

    public GameDanceStageItemData DanceStageItemData
    {
        get
        {
            return m_DanceStageItemData;
        }
    }

    protected override bool IsTouchEnabled
    {
        get
        {
            if (m_InDrag)
            {
                return false;
            }
            return base.IsTouchEnabled;
        }
    }

    protected override void OnClick()
    {
        // check item lock state first
        if (m_ButtonState != null && !m_ButtonState.IsPurchased)
        {
            // Work handles the locked case, and the click goes no further.
            m_ButtonState.Work();
            return;
        }
        if (DanceStageItemData.CategoryID != DanceStageCategory.DanceStage_Musics)
        {
            // Every click outside Musics reveals the next button before the selection check, so
            // tapping the already selected item does this too.
            m_DanceStageUIControl.ShowNextButton();
        }
        // The first Musics item dispatches on every tap, even when already selected; any other
        // item dispatches only when it is not yet selected.
        if (DanceStageItemData.m_Index == 0 && DanceStageItemData.CategoryID == DanceStageCategory.DanceStage_Musics)
        {
            danceStageItemBtnClickSignal.Dispatch(this, true);
        }
        else if (!DanceStageItemData.m_Select)
        {
            danceStageItemBtnClickSignal.Dispatch(this, true);
            if (m_DanceStageItemData.CategoryID == DanceStageCategory.DanceStage_Audio || m_DanceStageItemData.CategoryID == DanceStageCategory.DanceStage_Floor || m_DanceStageItemData.CategoryID == DanceStageCategory.DanceStage_None)
            {
                // Changing an Audio, Floor or None item blocks touch input for one second.
                StartCoroutine(WaitEffect());
            }
        }
    }

    IEnumerator WaitEffect()
    {
        // Touch is turned off for the whole app, not just this button, for one second of scaled
        // time.
        TallenorMainController.Instance.TouchEnable = false;
        yield return new WaitForSeconds(1f);
        TallenorMainController.Instance.TouchEnable = true;
    }

    #endregion

    #region purchase state controller
    [Inject]
    public TallenorDressStateModel dressStateModel { get; set; }

    private void InitStateControl()
    {
        // The lock control is optional; without a GameButtonStateControl child, m_ButtonState
        // stays null and OnClick skips the lock check.
        m_ButtonState = GetComponentInChildren<GameButtonStateControl>();
        if (m_ButtonState == null)
        {
            return;
        }
        TallenorLockableItemData itemData = new TallenorLockableItemData();
        itemData.itemId = name;
        itemData.storeProductId = TallenorStoreID.Dancepack;
        itemData.lockType = m_DanceStageItemData.m_LockType;
        m_ButtonState.InitState(itemData, dressStateModel);
        // Releasing the lock control calls OnClick again, which checks IsPurchased again before
        // going on.
        m_ButtonState.OnReleased = OnClick;
    }
    #endregion
}
}
