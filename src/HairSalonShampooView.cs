/*
 * Handles a shampoo bottle that lathers the hair. Each drag move asks the water control to show
 * foam at Trigger's position for m_ShampooId, and plays a one-shot sound when foam appears.
 * Callbacks are counted in HairSalonData.Instance.shampooCount, so every instance of this item
 * adds to one shared total. Once that total reaches the control's Count, the step finishes once
 * and the completion and next-step signals fire.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;
using Game;

public class HairSalonShampooView : HairSalonBaseItem {

    [SerializeField]
    private int m_ShampooId = 1;
    [SerializeField]
    private HairsalonWaterControl m_WaterControl;
    [Inject]
    public HairSalonToNextStepSignal toNextStepSignal { get; set; }
    [Inject]
    public HairSalonPlayCompletePSSignal completePsSignal { get; set; }
    [SerializeField]
    private Transform m_MovePos;
    [SerializeField]
    private Transform m_MoveRoot;
    private int hasShowPaoCount = 0;
    private void showPaoHandler()
    {
        if (m_Finished)
            return;
        HairSalonData.Instance.shampooCount++;
        if (HairSalonData.Instance.shampooCount >= m_WaterControl.Count)
        {
            m_Finished = true;
            // Ends the drag from code so the bottle resets and the sound stops before the signals
            // are dispatched.
            OnCCDragEnd(null);
            completePsSignal.Dispatch(HairsalonCategory.Shampoo);
            toNextStepSignal.Dispatch(HairsalonCategory.Shampoo);

        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }


    protected override void OnCCDragStart(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (!enableDrag)
            return;
        base.OnCCDragStart(eventData);
        // While dragging, m_MoveRoot moves to m_MovePos and the bottle tilts by dragRoatationZ, or
        // 30 if that is not positive. Drag end sets both back to zero.
        m_MoveRoot.localPosition = m_MovePos.localPosition;
        transform.localEulerAngles = new Vector3(0, 0, dragRoatationZ > 0 ? dragRoatationZ : 30);
        switchAnimation.Dispatch(HairSalonData.Instance.CA_Salon_Zhayanjing, false);
        HairSalonAnimationData animationData = m_Role.Animation.SceneAnimData as HairSalonAnimationData;
        // Turns the role's pose off for the lathering step.
        animationData.SetPoseEnable(false);
    }

    protected override void OnCCDragMove(UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnCCDragMove(eventData);
        bool isShow = m_WaterControl.ShowPao(Trigger.position, m_ShampooId, showPaoHandler);
        if (isShow)
        {
            ZenmeNia.TallenorAudio.PlayOnTarget(this.gameObject, Game.TallenorAudioID.HairSalon_Pao, false);
        }
    }

    protected override void OnCCDragEnd(UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnCCDragEnd(eventData);
        m_MoveRoot.localPosition = new Vector3(0, 0, 0);
        transform.localEulerAngles = new Vector3(0, 0, 0);
        switchAnimation.Dispatch(HairSalonData.Instance.CA_Salon_Zhayanjing, false);
        TallenorAudio.StopOnTarget(this.gameObject);
    }

}
