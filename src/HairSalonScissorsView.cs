/*
 * Handles a scissors item that cuts four hair sections. On drag start the 3D model and its
 * Animation are loaded, a tip panel is shown and the role's animation switches. While the pointer
 * is off the UI collider, the model follows the pointer on the z = -0.23 plane plus m_Offset.
 * Entering one of four rectangles records that section in the role control's shared cutHairList,
 * fades its tip, dispatches putDownHairSignal with the section number 1 to 4 and restarts the snip
 * coroutine. When a coroutine ends with four sections listed, it dispatches the completion and
 * next-step signals, destroys the model and locks dragging.
 */
using System.Collections;
using System.Collections.Generic;
using ZenmeNia;
using Game;
using UnityEngine;
using UnityEngine.UI;

public class HairSalonScissorsView : HairSalonBaseItem
{
    public Image baseImg;
    public Transform itemObjParent;
    private GameObject itemObj;
    [Inject]
    public HairSalonToNextStepSignal toNextStepSignal { get; set; }
    [Inject]
    public HairSalonPlayCompletePSSignal completePsSignal { get; set; }
    [Inject]
    public HairSalonPutdownHairSignal putDownHairSignal { get; set; }
    [SerializeField]
    private GameObject tip;
    [SerializeField]
    private Image[] tips;
    public Collider m_Collider;
    private Coroutine scissorsAnimCoroutine;
    public Camera m_UICamera;
    private HairSalonRoleControl salonRoleControl;
    private Animation scissorsAnim;
    public string m_3DItemName = string.Empty;
    [SerializeField]
    private Vector3 m_Offset = Vector3.zero;
    [SerializeField]
    private Vector3 m_UIOffset = Vector3.zero;
    protected override void Start()
    {
        base.Start();
        salonRoleControl = GetComponentInParent<HairSalonRoleControl>();
    }

    protected override void OnCCDragStart(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (!enableDrag)
            return;
        base.OnCCDragStart(eventData);
        Load3DItem();
        tip.SetActive(true);
        switchAnimation.Dispatch(HairSalonData.Instance.CA_Salon_Zhayanjing, false);
    }

    protected override void OnCCDragMove(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (!enableDrag)
            return;
        base.OnCCDragMove(eventData);
        if (IsOutFrame())
        {
            baseImg.color = Color.white;
            // While the pointer hits the UI collider, m_UIOffset is added to the item's own
            // position on every such move.
            this.transform.position += m_UIOffset;
            itemObj.SetActive(false);
        }
        else
        {
            Color tempColor = Color.white;
            tempColor.a = 0;
            baseImg.color = tempColor;
            if (itemObj != null)
            {
                itemObj.SetActive(true);
            }
        }
        MoveTransform(eventData);
    }

    protected override void OnCCDragEnd(UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnCCDragEnd(eventData);
        baseImg.color = Color.white;
        if (itemObj != null)
        {
            itemObj.SetActive(false);
        }
        tip.SetActive(false);

        // Returns the role to standby on every release.
        switchAnimation.Dispatch(HairSalonData.Instance.CA_Salon_Standby, true);
    }


    private void Load3DItem()
    {
        if (itemObj == null)
        {
            itemObj = TallenorLoad.Instantiate(m_3DItemName, itemObjParent, TallenorLoad.TransStayOption.Local);
            // The Animation component is cached together with the model. After the model is
            // destroyed, both are fetched again on the next load.
            scissorsAnim = itemObj.GetComponent<Animation>();
            itemObj.SetActive(false);
        }
        else
        {
            itemObj.SetActive(false);
        }
    }

    private void MoveTransform(UnityEngine.EventSystems.PointerEventData eventData)
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        float pz = (-0.23f - ray.origin.z) / ray.direction.z;
        Vector3 worldPos = ray.GetPoint(pz);
        if(worldPos.y< 0.15f)
        {
            worldPos.y = 0.15f;
        }
        // The y clamp applies first, and m_Offset is then added to the model only. The region
        // tests below use worldPos without the offset.
        itemObj.transform.position = worldPos;
        itemObj.transform.position += m_Offset;
        // Section rectangles: 1 is x -0.084..-0.031, y 1.02..1.08; 2 is x -0.0682..-0.031, y
        // 0.94..1.01; 3 is x 0.043..0.09, y 0.964..1.025; 4 is x -0.016..0.038, y 0.9..0.95. None
        // of them overlap, so the else-if order never changes which one matches.
        if (worldPos.x > -0.084f && worldPos.x < -0.031f && worldPos.y > 1.02f && worldPos.y < 1.08f)
        {
            // Each section counts once. The tips index is the section number minus one.
            if (!salonRoleControl.cutHairList.Contains("hair_01"))
            {
                putDownHairSignal.Dispatch(1);
                tips[0].color = new Color(1, 1, 1, 0);
                salonRoleControl.cutHairList.Add("hair_01");
                // A running snip and its sound are stopped before restarting, so only the latest
                // coroutine drives the animation and performs the completion check.
                if (scissorsAnimCoroutine != null)
                {
                    scissorsAnim.Stop();
                    TallenorAudio.StopOnTarget(itemObj);
                    StopCoroutine(scissorsAnimCoroutine);
                }
                scissorsAnimCoroutine = StartCoroutine(PlayScissorsAnim(eventData));
            }
        }
        else if (worldPos.x > -0.0682f && worldPos.x < -0.031f && worldPos.y > 0.94f && worldPos.y < 1.01f)
        {
            if (!salonRoleControl.cutHairList.Contains("hair_02"))
            {
                putDownHairSignal.Dispatch(2);
                tips[1].color = new Color(1, 1, 1, 0);
                salonRoleControl.cutHairList.Add("hair_02");
                if (scissorsAnimCoroutine != null)
                {
                    scissorsAnim.Stop();
                    TallenorAudio.StopOnTarget(itemObj);
                    StopCoroutine(scissorsAnimCoroutine);
                }
                scissorsAnimCoroutine = StartCoroutine(PlayScissorsAnim(eventData));
            }
        }
        else if (worldPos.x > 0.043f && worldPos.x < 0.09f && worldPos.y > 0.964f && worldPos.y < 1.025f)
        {
            if (!salonRoleControl.cutHairList.Contains("hair_03"))
            {
                putDownHairSignal.Dispatch(3);
                tips[2].color = new Color(1, 1, 1, 0);
                salonRoleControl.cutHairList.Add("hair_03");
                if (scissorsAnimCoroutine != null)
                {
                    scissorsAnim.Stop();
                    TallenorAudio.StopOnTarget(itemObj);
                    StopCoroutine(scissorsAnimCoroutine);
                }
                scissorsAnimCoroutine = StartCoroutine(PlayScissorsAnim(eventData));
            }
        }
        else if (worldPos.x > -0.016f && worldPos.x < 0.038f && worldPos.y > 0.9f && worldPos.y < 0.95f)
        {
            if (!salonRoleControl.cutHairList.Contains("hair_04"))
            {
                putDownHairSignal.Dispatch(4);
                tips[3].color = new Color(1, 1, 1, 0);
                salonRoleControl.cutHairList.Add("hair_04");
                if (scissorsAnimCoroutine != null)
                {
                    scissorsAnim.Stop();
                    TallenorAudio.StopOnTarget(itemObj);
                    StopCoroutine(scissorsAnimCoroutine);
                }
                scissorsAnimCoroutine = StartCoroutine(PlayScissorsAnim(eventData));
            }
        }
    }

    private bool IsOutFrame()
    {
        // Returns true when the mouse position hits m_Collider as seen by m_UICamera.
        return CCCollider.GetHitEnable(m_Collider, Input.mousePosition, m_UICamera);
    }

    private IEnumerator PlayScissorsAnim(UnityEngine.EventSystems.PointerEventData eventData)
    {
        scissorsAnim.Play();
        TallenorAudio.PlayOnTarget(itemObj, Game.TallenorAudioID.HairSalon_Scissors,true);
        // Polls the clip named scissors every frame. The count check afterwards sees all sections
        // added so far, so the coroutine started by the fourth cut completes the step.
        while (scissorsAnim.IsPlaying("scissors"))
        {
            yield return new WaitForEndOfFrame();
        }
        TallenorAudio.StopOnTarget(itemObj);
        if (salonRoleControl.cutHairList.Count == 4)
        {
            completePsSignal.Dispatch(HairsalonCategory.Scissors);
            toNextStepSignal.Dispatch(HairsalonCategory.Scissors);
            Destroy(itemObj);
            enableDrag = false;
            // Ends the drag from code to reset the image, hide the tip and return the role to
            // standby.
            OnCCDragEnd(eventData);
        }

    }
}
