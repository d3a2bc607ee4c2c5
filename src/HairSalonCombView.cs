/*
 * Drives a comb item that, while dragged, switches its icon to a drag pose and builds up progress
 * on each frame the pointer is over m_Collider. Drag start and drag end move the icon's local
 * position and rotation between the two reference transforms. When progress reaches tempValue, it
 * resets to zero and isCanDrag is cleared. The shown code never sets isCanDrag back to true, so
 * later drag moves stop at the early return.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;
using Game;
using UnityEngine.EventSystems;

public class HairSalonCombView : HairSalonBaseItem
{
    [SerializeField]
    private Collider m_Collider;
    [SerializeField]
    private Transform m_IconTrans;
    [SerializeField]
    private Transform m_NormalStateTrans;
    [SerializeField]
    private Transform m_DragStateTrans;

    private Camera UICamera;
    private float value;
    private bool m_SoundInPlay = false;
    private bool isCanDrag = true;
     private int tempValue = 1;
    private float speed = 1f;
    protected override void Awake()
    {
        base.Awake();
        UICamera = GameObject.Find("Camera_UI").GetComponent<Camera>();
    }

    protected override void OnCCDragStart(UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnCCDragStart(eventData);
        m_IconTrans.transform.localPosition = m_DragStateTrans.localPosition;
        m_IconTrans.transform.localEulerAngles = m_DragStateTrans.localEulerAngles;
    }

    protected override void OnCCDragMove(UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnCCDragMove(eventData);
        if (!isCanDrag)
            return;
        bool hitEnable = CCCollider.GetHitEnable(m_Collider, eventData.position, UICamera);
        PlaySound(hitEnable);

        if (hitEnable)
        {
            CombProgress();
        }
    }

    protected override void OnCCDragEnd(UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnCCDragEnd(eventData);
        m_IconTrans.transform.localPosition = m_NormalStateTrans.localPosition;
        m_IconTrans.transform.localEulerAngles = m_NormalStateTrans.localEulerAngles;
        PlaySound(false);
    }



    private void CombProgress()
    {
        // At speed 1 and tempValue 1, progress fills after about one second of frame time spent
        // over the collider. The clamp keeps value within 0..tempValue, so the exact equality
        // check below can succeed once it overshoots.
        value += speed * Time.deltaTime;
        value = Mathf.Clamp(value, 0, tempValue);
        if (value == tempValue)
        {
            ShowBugPop();
        }
    }

    private void ShowBugPop()
    {
        value = 0;
        isCanDrag = false;
        PlaySound(false);

    }



    private void PlaySound(bool enable)
    {
        if (m_SoundInPlay == enable)
        {
            return;
        }
        m_SoundInPlay = enable;
    }



}
