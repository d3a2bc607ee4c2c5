/*
 * Handles a shower head that rinses off foam. While dragged it hides its UI image, shows
 * moveTarget and loops the shower sound, and each move removes foam at Trigger's position through
 * the water control. Removals are counted locally in hasClearPaoCount. Reaching the control's
 * Count finishes the step once, ends the drag, adds water drops that the dryer later removes, and
 * dispatches the completion and next-step signals.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;
using Game;

public class HairSalonShowerView : HairSalonBaseItem {

    [SerializeField]
    private Image m_BaseImg;
    [Inject]
    public HairSalonToNextStepSignal toNextStepSignal { get; set; }
    [Inject]
    public HairSalonPlayCompletePSSignal completePsSignal { get; set; }
    [SerializeField]
    private ParticleSystem m_SplashPar;
    [SerializeField]
    private HairsalonWaterControl m_WaterControl;
    public RectTransform paoWaterParent;
    public RectTransform moveTarget;

    private int hasClearPaoCount = 0;
    private bool isPlayPar = false;

    private void showPaoHandler()
    {
        // m_Finished stops late callbacks from adding drops or dispatching the signals a second
        // time.
        if (m_Finished)
            return;
        hasClearPaoCount++;
        if (hasClearPaoCount >= m_WaterControl.Count)
        {
            m_Finished = true;
            OnCCDragEnd(null);
            m_WaterControl.AddDropWater();
            completePsSignal.Dispatch(HairsalonCategory.Shower);
            toNextStepSignal.Dispatch(HairsalonCategory.Shower);
        }
    }


    protected override void OnCCDragStart(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (!enableDrag)
            return;
        base.OnCCDragStart(eventData);
        m_BaseImg.enabled = false;
        moveTarget.gameObject.SetActive(true);
        switchAnimation.Dispatch(HairSalonData.Instance.CA_Salon_Zhayanjing, true);
        ZenmeNia.TallenorAudio.PlayOnTarget(this.gameObject, "sound_effect/hair_salon_shower_head",true);
    }

    protected override void OnCCDragMove(UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnCCDragMove(eventData);
        CheckSplash();
        m_WaterControl.RemovePao(Trigger.position, showPaoHandler);
    }

    protected override void OnCCDragEnd(UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnCCDragEnd(eventData);
        m_BaseImg.enabled = true;
        moveTarget.gameObject.SetActive(false);
        ZenmeNia.TallenorAudio.StopOnTarget(this.gameObject);
    }

    protected override void OnMoveBackFinish()
    {
        base.OnMoveBackFinish();
        // Clears the tilt only after the item has finished moving back.
        transform.localEulerAngles = new Vector3(0, 0, 0);
    }

    private void CheckSplash()
    {
        // The splash plays only while the item's local position is strictly inside x 200..450 and
        // y 130..530. For example, (300, 200) plays it and (100, 200) stops it.
        if (transform.localPosition.y > 130 && transform.localPosition.y < 530 && transform.localPosition.x > 200 && transform.localPosition.x < 450)
        {
            PlaySplashPar();
        }
        else {
            m_SplashPar.Stop();
            isPlayPar = false;
        }
    }

    private void PlaySplashPar()
    {
        // isPlayPar keeps Play from restarting the particles on every move while the item stays in
        // the region.
        if (!isPlayPar)
        {
            m_SplashPar.Play();
            isPlayPar = true;
        }
    }
}
