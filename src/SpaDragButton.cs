/*
 * Base for spa tools dragged out of the plant. During a drag the icon is moved under m_DragRoot
 * and follows m_IconPos on each move. At drag end it goes back to the parent, local position and
 * rotation recorded in Start. Drag start dispatches SpaItemDragStartSignal, which SpaPlantControl
 * uses to hide its guide finger, and a press plays a click sound.
 */
using UnityEngine;
using TabTale;
using ZenmeNia;

using Game;

using UnityEngine.EventSystems;

public class SpaDragButton : CCDragButton
{
    [Inject]
    public SpaNextSignal m_NextSingal{ set; get;}

    [Inject]
    public SpaItemDragStartSignal mDragStartSignal { get; set; }

    [SerializeField]
    protected Transform m_Icon;
    [SerializeField]
    protected Transform m_DragRoot;
    [SerializeField]
    protected GameObject m_IconPos;
    protected Transform m_IconParent;
    protected Vector3 m_IconOriginPos;
    protected Vector3 m_IconEulerAngles;
    protected SpaPlantControl m_PlantControl;

    // Use this for initialization
    protected override void Start () 
    {
        base.Start();

        m_IconParent = m_Icon.parent;
        m_IconOriginPos = m_Icon.transform.localPosition;
        m_IconEulerAngles = m_Icon.transform.localEulerAngles;

        // The plant that owns this tool, found up the hierarchy. Subclasses use it to hide the
        // plant and show the nozzle.
        m_PlantControl = GetComponentInParent<SpaPlantControl>();
    }

    protected override void OnButtonPress(bool press)
    {
        if (press) {
            TallenorAudio.PlaySound (TallenorAudioID.Button_Click_01, false);
        }
        base.OnButtonPress (press);
    }
    protected override void OnCCDragStart(PointerEventData eventData) {
        base.OnCCDragStart (eventData);
        m_Icon.SetParent(m_DragRoot);
        mDragStartSignal.Dispatch ();
    }
    protected override void OnCCDragMove(PointerEventData eventData) {
        base.OnCCDragMove (eventData);
        m_Icon.transform.position = m_IconPos.transform.position;
        m_Icon.transform.localEulerAngles = m_IconPos.transform.localEulerAngles;
    }
    protected override void OnCCDragEnd(PointerEventData eventData) {
        base.OnCCDragEnd (eventData);
        m_Icon.SetParent(m_IconParent);
        m_Icon.transform.localPosition = m_IconOriginPos;
        m_Icon.transform.localEulerAngles = m_IconEulerAngles;
    }
}
