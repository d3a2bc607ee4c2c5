/*
 * Extends the base makeup control: it applies a clicked item at once, records which items have
 * been used, awards progress points and picks random eye textures. Click and drag-start signals
 * both store the item button that scoring in PlayPaintEndEffect depends on.
 */
using System.Collections.Generic;
using ZenmeNia;
using Game;
using UnityEngine;

public class GameMakeupControl : TallenorMakeupControl {
    bool state;
    MakeupItemButton mMakeupItemButton;
    /// <summary>
    /// Category_index keys already scored, so each item earns points only once per control
    /// instance.
    /// </summary>
    protected List<string> MakeupHistory = new List<string>();
    /// <summary>
    /// Lets the sound in PlayFaceEffect play only the first time.
    /// </summary>
    public bool one = true;

    [Inject]
    public ProcessBarAddSignal m_AddSignal { get; set; }

    [Inject]
    public TallenorMakeupItemClickSignal makeupItemClickSignal { get; set; }

    [Inject]
    public Game.MakeupItemDragStartSignal itemDragStartSignal { get; set; }

    [Inject]
    public Game.GameGlobalData globalData { get; set; }

    protected override void AddListeners() {
        base.AddListeners();
        makeupItemClickSignal.AddListener(OnMakeupItemClick);
        itemDragStartSignal.AddListener(OnDragItem);
    }

    protected override void RemoveListeners() {
        base.RemoveListeners();
        makeupItemClickSignal.RemoveListener(OnMakeupItemClick);
        itemDragStartSignal.RemoveListener(OnDragItem);
    }

    public void OnMakeupItemClick(MakeupItemButton pButton) {
        mMakeupItemButton = pButton;
        m_CurrItemData = pButton.MakeupItemData;
        // With no executor the item is only stored and nothing is painted.
        if (m_CurrControlExecutor != null) {
            m_CurrControlExecutor.OnCategoryItemChanged(m_CurrItemData);
            m_CurrControlExecutor.PaintDirectly();
            PlayPaintEndEffect();
        }
    }

    public void OnDragItem(MakeupItemButton pButton) {
        mMakeupItemButton = pButton;
    }

    public override void PlayPaintEffect()
    {
        base.PlayPaintEffect();
    }

    //播放彩妆音效，记录彩妆历史，加分。
    public override void PlayPaintEndEffect() {
        base.PlayPaintEndEffect();
        TallenorAudio.PlaySound(TallenorAudioID.None, false);
        // Until an item has been dragged or clicked at least once there is no button to score against, so no
        // points or achievement are recorded.
        if (mMakeupItemButton == null)
        {
            return;
        }

        string _key = m_CurrItemData.Category + "_" + m_CurrItemData.m_Index;
        if (!MakeupHistory.Contains(_key)) {
            MakeupHistory.Add(_key);
            // Sibling indices 0, 1, 4, 7 and so on (index 0 or remainder 1 mod 3) score 35 until
            // the makeup scene has been finished once, and 25 after that. Every other index (2, 3,
            // 5, 6 and so on) always scores 35.
            if (mMakeupItemButton.transform.GetSiblingIndex() > 0 && mMakeupItemButton.transform.GetSiblingIndex() % 3 != 1)
            {
                m_AddSignal.Dispatch(35);
            }
            else
            {
                if (globalData.GetSceneFinishedCount(TallenorSceneID.Makeup) == 0)
                {
                    m_AddSignal.Dispatch(35);
                }
                else
                {
                    
                    m_AddSignal.Dispatch(25);
                }
            }
        }

        // Runs on every paint end that has a button, repeats included.
        GameCenterData.Instance.SetMakeUpAchievements(_key);

        state = true;
    }


    protected override void PlayFaceEffect() {
        base.PlayFaceEffect();
        if (one)
        {
            one = false;
            TallenorAudio.PlaySound(TallenorAudioID.None, false);
        }
    }

    public static void SetRandomEye(TallenorRoleEntity role)
    {
        Material eyeBallMat = role.Body.GetRenderer(TallenorRoleRendererID.EyeBall).material ;
        // Integer Random.Range excludes its maximum, so the number is 1 to 10, giving eyecolor_001
        // through eyecolor_010.
        string EyeResource = string.Format("texture/eye/eyecolor_{0:d3}", (Random.Range(0, 10) + 1));
        eyeBallMat.mainTexture = Resources.Load<Texture2D>(EyeResource);
    }
}
