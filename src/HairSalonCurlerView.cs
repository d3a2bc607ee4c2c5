/*
 * Handles a curler item dragged from the UI onto the role's head. On drag start a 3D model is
 * loaded, or reused if it still exists. The model is shown only while the pointer is off the UI
 * collider, and it follows a ray projected onto the plane z = -0.23. Entering one of three x-bands
 * over the head records that strand in the role control's shared curlyAnimList, destroys the
 * model, locks dragging and starts a coroutine that plays the strand's clip. After the third
 * strand, that coroutine runs an oil-machine sequence and dispatches the completion and next-step
 * signals.
 */
using System.Collections;
using System.Collections.Generic;
using ZenmeNia;
using Game;
using UnityEngine;
using UnityEngine.UI;

public class HairSalonCurlerView : HairSalonBaseItem
{
    [SerializeField]
    private Image baseImg;
    public Transform itemObjParent;
    private GameObject itemObj;
    [Inject]
    public HairSalonToNextStepSignal toNextStepSignal { get; set; }
    [Inject]
    public HairSalonPlayCompletePSSignal completePsSignal { get; set; }
    [SerializeField]
    private GameObject mask;
    [SerializeField]
    private Material[] mats;
    private Color selfColor;
    public Collider m_Collider;
    public Camera m_UICamera;
    private HairSalonRoleControl salonRoleControl;
    public string m_3DItemName = string.Empty;
    private bool canPlayAnim = true;
    [SerializeField]
    private ParticleSystem oilPS;

    protected override void Start()
    {
        base.Start();
        salonRoleControl = GetComponentInParent<HairSalonRoleControl>();
        // Reads the _Discolor colour from the curler image's material. It is later copied into the
        // matching hair material when a strand is curled.
        Material curlerImg = baseImg.material;
        selfColor = curlerImg.GetColor("_Discolor");
    }

    protected override void OnCCDragStart(UnityEngine.EventSystems.PointerEventData eventData)
    {
        // enableDrag is cleared while a strand animation plays, so drags are ignored until the
        // coroutine sets it back.
        if (!enableDrag)
            return;
        base.OnCCDragStart(eventData);
        Load3DItem();
        switchAnimation.Dispatch(HairSalonData.Instance.CA_Salon_Zhayanjing, false);
    }

    protected override void OnCCDragMove(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (!enableDrag)
            return;
        base.OnCCDragMove(eventData);
        if (IsOutFrame())
        {
            baseImg.enabled = true;
            itemObj.SetActive(false);
        }
        else
        {
            baseImg.enabled = false;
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
        // canPlayAnim becomes false once any strand is curled. From then on, drag end leaves the
        // UI image hidden.
        if (canPlayAnim)
        {
            baseImg.enabled = true;
        }
        else
        {
            baseImg.enabled = false;
        }

        if (itemObj != null)
        {
            itemObj.SetActive(false);
        }
        // The role returns to standby only while curlyAnimList is still empty.
        if (salonRoleControl.curlyAnimList.Count == 0)
            switchAnimation.Dispatch(HairSalonData.Instance.CA_Salon_Standby, true);
    }

    private void Load3DItem()
    {
        if (itemObj == null)
        {
            // Instantiated under itemObjParent with its local transform kept. A new model is
            // created on the first drag, or after the previous one was destroyed, and stays hidden
            // until a drag move shows it.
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
        // Returns true when the current mouse position hits m_Collider as seen by m_UICamera.
        // Callers then show the UI image instead of the 3D model.
        return CCCollider.GetHitEnable(m_Collider, Input.mousePosition, m_UICamera);
    }

    private void MoveTransform(UnityEngine.EventSystems.PointerEventData eventData)
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        // Solves origin.z + t * direction.z = -0.23 for t, so GetPoint lands on that fixed depth
        // plane. For example, origin z -1 and direction z 0.5 give t = (-0.23 + 1) / 0.5 = 1.54.
        float pz = (-0.23f - ray.origin.z) / ray.direction.z;
        Vector3 worldPos = ray.GetPoint(pz);
        // Keeps the model no lower than y 0.15.
        if (worldPos.y < 0.15f)
        {
            worldPos.y = 0.15f;
        }
        itemObj.transform.position = worldPos;
        // The three strands occupy adjacent x-bands (-0.13..-0.06, -0.06..-0.004, -0.004..0.037)
        // and share the y range 0.88..1.5. Because the bounds are strict, a point exactly on a
        // band edge matches none of them.
        if (worldPos.x < -0.06f && worldPos.x > -0.13f && worldPos.y > 0.88f && worldPos.y < 1.5f)//hair_01
        {
            // Each strand triggers only once, because its name goes into the shared list. The
            // model is destroyed and dragging disabled before the end handler runs, so later moves
            // in this drag return early.
            if (!salonRoleControl.curlyAnimList.Contains("hair_01"))
            {
                salonRoleControl.curlyAnimList.Add("hair_01");
                canPlayAnim = false;
                Destroy(itemObj);
                enableDrag = false;
                // Calls the drag-end handler directly to hide the UI image and run the standby
                // check.
                OnCCDragEnd(eventData);
                StartCoroutine(PlayCurlyAnim("hair_01"));
                mask.SetActive(true);
                // mats indices 0, 1 and 2 pair with hair_01, hair_02 and hair_03.
                mats[0].SetColor("_Discolor", selfColor);
            }
        }
        else if (worldPos.x < -0.004f && worldPos.x > -0.06f && worldPos.y > 0.88f && worldPos.y < 1.5f)//hair_02
        {
            if (!salonRoleControl.curlyAnimList.Contains("hair_02"))
            {
                salonRoleControl.curlyAnimList.Add("hair_02");
                canPlayAnim = false;
                Destroy(itemObj);
                enableDrag = false;
                OnCCDragEnd(eventData);
                StartCoroutine(PlayCurlyAnim("hair_02"));
                mask.SetActive(true);
                mats[1].SetColor("_Discolor", selfColor);
            }

        }
        else if (worldPos.x < 0.037f && worldPos.x > -0.004f && worldPos.y > 0.88f && worldPos.y < 1.5f)//hair_03
        {
            if (!salonRoleControl.curlyAnimList.Contains("hair_03"))
            {
                salonRoleControl.curlyAnimList.Add("hair_03");
                canPlayAnim = false;
                Destroy(itemObj);
                enableDrag = false;
                OnCCDragEnd(eventData);
                StartCoroutine(PlayCurlyAnim("hair_03"));
                mask.SetActive(true);
                mats[2].SetColor("_Discolor", selfColor);
            }

        }
    }

    private IEnumerator PlayCurlyAnim(string name)
    {
        // Stops the UI image from receiving raycasts so it cannot be picked up while the strand
        // animates.
        baseImg.raycastTarget = false;
        baseImg.enabled = false;
        salonRoleControl.hairAnim.Play(name);
        TallenorAudio.PlayOnTarget(this.gameObject, TallenorAudioID.HairSalon_Curler,true);
        // Polls each frame until the named clip stops, then stops the looping curler sound.
        while (salonRoleControl.hairAnim.IsPlaying(name))
        {
            yield return new WaitForEndOfFrame();
        }
        TallenorAudio.StopOnTarget(this.gameObject);
        // A count of 3 means all three strands are curled, and only then does the oil sequence
        // run.
        if (salonRoleControl.curlyAnimList.Count == 3)
        {
            // The oil machine is stored on HairSalonData, tweened along local x to -0.325 over one
            // second and parented to the current role. The one-second wait matches the tween.
            HairSalonData.Instance.oil = TallenorLoad.Instantiate("salon_oil", null, TallenorLoad.TransStayOption.Local);
            CCAction.MoveLocalX(HairSalonData.Instance.oil, -0.325f, 1f, LeanTweenType.linear);
            HairSalonData.Instance.oil.transform.SetParent(roleControl.CurRole.transform);
            yield return new WaitForSeconds(1);
            Animation oilAnim = HairSalonData.Instance.oil.GetComponent<Animation>();
            oilAnim.Play();
            TallenorAudio.PlayOnTarget(HairSalonData.Instance.oil, Game.TallenorAudioID.HairSalon_OilMachine, true);
            // Timeline after the tween: the clip starts, particles start 0.5 s later, and 2.5 s
            // after that the sound and particles stop and the machine is destroyed.
            yield return new WaitForSeconds(0.5f);
            oilPS.Play();
            yield return new WaitForSeconds(2.5f);
            TallenorAudio.StopOnTarget(HairSalonData.Instance.oil);
            oilPS.Stop();
            Destroy(HairSalonData.Instance.oil);
            switchAnimation.Dispatch(HairSalonData.Instance.CA_Salon_Look, true);
            completePsSignal.Dispatch(HairsalonCategory.Curler);
            // Waits for the hair_putdownhair clip to finish before the next-step signal is sent.
            salonRoleControl.hairAnim.Play("hair_putdownhair");
            while (salonRoleControl.hairAnim.IsPlaying("hair_putdownhair"))
            {
                yield return new WaitForEndOfFrame();
            }
            switchAnimation.Dispatch(HairSalonData.Instance.CA_Salon_Zhayanjing, false);
            toNextStepSignal.Dispatch(HairsalonCategory.Curler);

        }
        // Runs after every strand, including the last one, so the mask is hidden and dragging
        // re-enabled each time.
        mask.SetActive(false);
        enableDrag = true;
    }
}
