/*
 * Routes drag gestures to rotating the role or to painting its hair. At gesture start it records
 * whether the touch hit the rotate collider and whether it began over UI. Updates then rotate or
 * paint, and the end of a gesture finishes the stroke and resets state. The drag listener is added
 * and removed through SetRotateEnable and removed again in RemoveListeners. Show slides the color
 * plate into place and then displays the finger guide.
 */
using ZenmeNia;
using TabTale;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HairSalonRotateControl : GameView
{
    [SerializeField]
    private HairSalonRoleControl m_RoleControl;

    [SerializeField]
    private HairSalonUIControl m_UIControl;

    [SerializeField]
    private HairPaintColorControl m_PaintControl;

    [SerializeField]
    private Collider m_RotateCollider;

    [SerializeField]
    private GameObject m_ColorPlate;

    [SerializeField]
    private GameObject m_Guide_Left;

    [SerializeField]
    private GameObject m_Guide_Right;

    [Inject]
    public Game.GameGlobalData m_GameData { get; set; }

    [Inject]
    public DragGestureSignal dragGestureSignal { get; set; }

    [Inject]
    public ProcessBarAddSignal processBarAddSignal { get; set; }

    private bool isUGUITouched;
    private bool paintEnalbe;
    private bool InRotateRole;
    private bool m_PaintWorked;
    private bool sendGold;
    private bool hasRotated;
    private bool isPainting;
    private CCGuideManager m_Guide;

    /// <summary>
    /// Painting only happens while this flag is true. It also controls whether Ended calls PaintEnd
    /// and grants the reward.
    /// </summary>
    public void SetPaintEnable(bool value)
    {
        paintEnalbe = value;
    }

    protected override void RemoveListeners()
    {
        base.RemoveListeners();
        dragGestureSignal.RemoveListener(OnPaintDrag);
    }

    public void SetRotateEnable(bool enable)
    {
        if (enable)
        {
            dragGestureSignal.AddListener(OnPaintDrag);
        }
        else
        {
            dragGestureSignal.RemoveListener(OnPaintDrag);
        }
    }

    public bool IsUITouched
    {
        get
        {
            // On iOS and Android the check uses the first touch's fingerId. Elsewhere it uses the
            // mouse pointer.
            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
            {
                return EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId);
            }
            return EventSystem.current.IsPointerOverGameObject();
        }
    }

    private void OnPaintDrag(DragGesture pDragGesture)
    {
        switch (pDragGesture.Phase)
        {
            case ContinuousGesturePhase.Started:
                // A drag that does not start on the rotate collider disables it until Ended
                // re-enables it.
                InRotateRole = CCCollider.IsTouchCollider(TallenorMainController.UICamera, m_RotateCollider);
                if (!InRotateRole)
                {
                    m_RotateCollider.enabled = false;
                }
                isUGUITouched = IsUITouched;
                m_PaintWorked = false;
                break;
            case ContinuousGesturePhase.Updated:
                // When rotation is globally disallowed, updates return early and neither rotate
                // nor paint.
                if (!m_GameData.canRotate)
                {
                    return;
                }
                if (InRotateRole && !isPainting)
                {
                    RotateRole(pDragGesture);
                }
                else
                {
                    // Drags that began over UI neither paint nor rotate for their whole length.
                    if (isUGUITouched)
                    {
                        break;
                    }
                    if (paintEnalbe)
                    {
                        Paint(pDragGesture);
                        isPainting = true;
                    }
                }
                break;
            case ContinuousGesturePhase.Ended:
                if (paintEnalbe)
                {
                    m_PaintControl.PaintEnd();
                }
                isUGUITouched = false;
                InRotateRole = false;
                isPainting = false;
                m_RotateCollider.enabled = true;
                // The color index is recorded only when at least one Paint call during this
                // gesture reported a change.
                if (m_PaintWorked)
                {
                    m_UIControl.RecordPaintColorIndex();
                }
                // sendGold is never reset, so the reward of 15 is dispatched at most once per
                // component, on the first stroke that paints.
                if (paintEnalbe && m_PaintWorked && !sendGold)
                {
                    sendGold = true;
                    processBarAddSignal.Dispatch(15);
                }
                break;
        }
    }

    private void RotateRole(DragGesture pDragGesture)
    {
        // The first rotation hides the collider's Image and the finger guide, and never again
        // after that.
        if (!hasRotated)
        {
            m_RotateCollider.GetComponent<Image>().enabled = false;
            hasRotated = true;
            HideGuide();
        }
        // Rotates half a degree per pixel against the drag. For example, DeltaMove.x = 40 turns
        // the role −20° about Y.
        m_RoleControl.Role.transform.Rotate(0f, -pDragGesture.DeltaMove.x * 0.5f, 0f);
    }

    private void Paint(DragGesture pDragGesture)
    {
        // With no paint data selected, drags do nothing.
        if (m_UIControl.PaintData == null)
        {
            return;
        }
        bool pWorked = m_PaintControl.Paint(pDragGesture.Position);
        if (pWorked)
        {
            m_PaintWorked = true;
            TallenorAudio.PlaySound(Game.TallenorAudioID.HairSalon_PaintColor, false);
        }
    }

    public void Show()
    {
        // Slides the color plate to local Y 0 over 0.3 s and then calls ShowGuide.
        LeanTween.moveLocalY(m_ColorPlate, 0, 0.3f).onComplete = ShowGuide;
    }

    public void ShowGuide()
    {
        //生成教程图标
        if (m_Guide == null)
        {
            // The guide is created under the color plate on first use and reused afterwards.
            m_Guide = CCGuideManager.Create(m_ColorPlate.transform);
        }
        // The finger runs between the left and right guide anchors' world positions.
        m_Guide.ShowFinger(m_Guide_Left.transform.position, m_Guide_Right.transform.position,false);
    }

    public void HideGuide()
    {
        if (m_Guide != null)
        {
            m_Guide.HideFinger();
        }
    }

}
