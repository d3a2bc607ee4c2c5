/*
 * Handles a dryer item whose drag clears water drops from the role. Dragging tilts the item, loops
 * a wind sound and starts the role's blow animation. While the pointer is off the UI collider, a
 * 3D model and moveTarget follow the pointer on the z = -0.23 plane. Each move passes Trigger's
 * position to the water control with clearWaterHandler as the callback. When the count reaches the
 * control's Count, the step finishes once, dragging is locked, and a delayed coroutine switches
 * the role to CA_Salon_Zhaojingzi and dispatches the completion and next-step signals.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenmeNia;
using Game;
using UnityEngine;
using UnityEngine.UI;

public class HairSalonDirerView : HairSalonBaseItem
{
    [SerializeField]
    private Image baseImg;
    public RectTransform paoWaterParent;
    public RectTransform moveTarget;
    public Transform itemObjParent;
    private GameObject itemObj;
    private int hasClearWaterCount = 0;

    [Inject]
    public HairSalonToNextStepSignal toNextStepSignal { get; set; }
    [Inject]
    public HairSalonPlayCompletePSSignal completePsSignal { get; set; }

    [SerializeField]
    private Collider m_Collider;
    [SerializeField]
    private HairsalonWaterControl m_WaterControl;
    private Camera m_UICamera;
    public string m_3DItemName = string.Empty;
    private HairSalonRoleControl m_RoleControl;

    protected override void Awake()
    {
        base.Awake();
        // Because dragRoatationZ is set to 20 here, the fallback of 30 in drag start applies only
        // if it is not positive.
        dragRoatationZ = 20f;
        m_UICamera = GameObject.FindWithTag("UICamera").GetComponent<Camera>();
        m_RoleControl = GetComponentInParent<HairSalonRoleControl>();
    }

    private void clearWaterHandler()
    {
        // m_Finished blocks callbacks that arrive after completion, so the signals are dispatched
        // once.
        if (m_Finished)
            return;
        hasClearWaterCount++;
        if (hasClearWaterCount >= m_WaterControl.Count)
        {
            m_Finished = true;
            // Ends the drag from code before locking it, so the blow animation stops and the
            // visuals reset.
            OnCCDragEnd(null);
            enableDrag = false;
            StartCoroutine(delayPlayZhaojingziAnmation());
        }
    }

    private IEnumerator delayPlayZhaojingziAnmation()
    {
        // Hides moveTarget, then waits for the end of one frame plus 0.5 s before changing the
        // role's animation.
        moveTarget.gameObject.SetActive(false);
        yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(0.5f);
        switchAnimation.Dispatch(HairSalonData.Instance.CA_Salon_Zhaojingzi, true);
        // Expects the role's scene animation data to be HairSalonAnimationData. This turns the
        // pose back on after the shampoo drag start disabled it.
        HairSalonAnimationData animationData = m_Role.Animation.SceneAnimData as HairSalonAnimationData;
        animationData.SetPoseEnable(true);
        completePsSignal.Dispatch(HairsalonCategory.Direr);
        toNextStepSignal.Dispatch(HairsalonCategory.Direr);
        baseImg.color = Color.white;
        Destroy(itemObj);
    }

    protected override void OnCCDragStart(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (!enableDrag)
            return;
        base.OnCCDragStart(eventData);
        transform.localEulerAngles = new Vector3(0, 0, dragRoatationZ > 0 ? dragRoatationZ : 30);
        ZenmeNia.TallenorAudio.PlayOnTarget(this.gameObject, Game.TallenorAudioID.HairSalon_Wind, true);
        Load3DItem();
        m_RoleControl.PlayBlowAnimation(HailsalonAnimationType.Start);
    }

    protected override void OnCCDragMove(UnityEngine.EventSystems.PointerEventData eventData)
    {
        // Unlike drag start, the base move runs before the enableDrag check.
        base.OnCCDragMove(eventData);
        if (!enableDrag)
            return;
        if (IsOutFrame())
        {
            baseImg.color = Color.white;
            moveTarget.gameObject.SetActive(false);
            itemObj.SetActive(false);
        }
        else
        {
            // Fully transparent white hides the UI image while the 3D model is shown, without
            // disabling the image.
            Color tempColor = Color.white;
            tempColor.a = 0;
            baseImg.color = tempColor;
            moveTarget.gameObject.SetActive(true);
            itemObj.SetActive(true);
        }
        MoveTransform(eventData);
        m_WaterControl.RemoveDropWater(Trigger.position, clearWaterHandler);
    }

    protected override void OnCCDragEnd(UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnCCDragEnd(eventData);

        m_RoleControl.PlayBlowAnimation(HailsalonAnimationType.End);

        moveTarget.gameObject.SetActive(false);

        if (itemObj != null)
        {
            itemObj.SetActive(false);
        }
        m_WaterControl.StopWaterShake();
        baseImg.color = Color.white;
    }

    protected override void OnMoveBackFinish()
    {
        base.OnMoveBackFinish();
        // The tilt and the wind sound are reset only after the item has moved back, so the sound
        // continues during the return.
        moveTarget.gameObject.SetActive(false);
        transform.localEulerAngles = new Vector3(0, 0, 0);
        TallenorAudio.StopOnTarget(this.gameObject);
    }



    private void Load3DItem()
    {
        if (itemObj == null)
        {
            itemObj = TallenorLoad.Instantiate(m_3DItemName, itemObjParent, TallenorLoad.TransStayOption.Local);
            itemObj.SetActive(false);
        }
        else
        {
            itemObj.SetActive(false);
        }
    }

    private bool IsOutFrame()
    {
        return CCCollider.GetHitEnable(m_Collider, Input.mousePosition, m_UICamera);
    }

    private void MoveTransform(UnityEngine.EventSystems.PointerEventData eventData)
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        float pz = (-0.23f - ray.origin.z) / ray.direction.z;
        Vector3 worldPos = ray.GetPoint(pz);
        if (worldPos.y < 0.15f)
        {
            worldPos.y = 0.15f;
        }
        itemObj.transform.position = worldPos;
    }
}
