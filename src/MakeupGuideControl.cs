/*
 * Drives the makeup tutorial hints on three timers. Clicking a category records it and starts
 * StartKeepTime. After a pause it picks that category's face target, turns the character to the
 * camera and replays a drag demo from the nearest item button every 14 s. A touch down cancels it
 * and a touch up restarts the 5 s wait. Dragging an item starts a looping finger animation that
 * stops when painting ends, and PlayPosGuide separately blinks a marker. category, endPos and the
 * hand and finger handles are shared by these paths.
 */
using System.Collections;
using System.Collections.Generic;
using ZenmeNia;
using UnityEngine;
using UnityEngine.UI;
using Game;
using TabTale;

public class MakeupGuideControl :GameView
{
    [Inject]
    public DownEventSignal m_DownSingal { get; set; }

    [Inject]
    public UpEventSignal m_UpEventSingal { get; set; }

    [Inject]
    public MakeupCategoryClickSignal m_CategoryBtnClickSignal { get; set; }

    [Inject]
    public MakeupItemDragStartSignal m_ItemDragStartSignal { get; set; }

    [Inject]
    public TallenorMakeupPaintEndSignal m_PaintEndSignal { get; set; }


    [SerializeField]
    private GameObject m_EyeColor;

    [SerializeField]
    private GameObject m_EyeShadow;

    [SerializeField]
    private GameObject m_EyeLine;

    [SerializeField]
    private GameObject m_EyeBrow;

    [SerializeField]
    private GameObject m_EyeLash;

    [SerializeField]
    private GameObject m_Lip;

    [SerializeField]
    private GameObject m_Cheek;

    [SerializeField]
    private GameObject m_PattingDown;

    [SerializeField]
    private GameObject m_PattingUp;

    /// <summary>
    /// The marker chosen by the last PlayPosGuide call; Play blinks it and Stop hides it.
    /// </summary>
    private GameObject m_GuideTarget;

    [SerializeField]
    private CCGuideManager m_GuideManager;

    //小位置
    [SerializeField]
    private Transform m_EyeBrowPos;

    [SerializeField]
    private Transform m_EyePos;

    [SerializeField]
    private Transform m_LipPos;

    [SerializeField]
    private Transform m_CheekPos;

    [SerializeField]
    private Transform m_PaintPos;

    private TallenorMakeupCategory category;

    private List<MakeupItemButton> itemDataList;

    /// <summary>
    /// Target of both the drag demo and the finger animation, written by InitTargetPosition.
    /// </summary>
    public Vector3 endPos;


    private Coroutine hand;

    protected override void AddListeners()
    {
        base.AddListeners();
        m_CategoryBtnClickSignal.AddListener(getMakeupCategoryButton);
        m_ItemDragStartSignal.AddListener(OnMakeupItemStartDrag);
        m_PaintEndSignal.AddListener(OnItemEndDrag);
        m_DownSingal.AddListener(OnSceneDown);
        m_UpEventSingal.AddListener(OnSceneUP);
    }

    protected override void RemoveListeners()
    {
        base.RemoveListeners();
        m_CategoryBtnClickSignal.RemoveListener(getMakeupCategoryButton);
        m_ItemDragStartSignal.RemoveListener(OnMakeupItemStartDrag);
        m_PaintEndSignal.RemoveListener(OnItemEndDrag);
        m_DownSingal.RemoveListener(OnSceneDown);
        m_UpEventSingal.RemoveListener(OnSceneUP);
    }

    /// <summary>
    /// True until the first category click, which waits only 1.5 s instead of 5 s.
    /// </summary>
    private bool One = true;

    /// <summary>
    /// Painting uses the upper marker for index 0 and the lower one otherwise. A category with no
    /// case leaves m_GuideTarget as the previous call set it.
    /// </summary>
    public void PlayPosGuide(TallenorMakeupCategory category, int index = -1)
    {
        switch (category)
        {
            case TallenorMakeupCategory.Painting:
                m_GuideTarget = m_PattingDown;
                if (index == 0)
                {
                    m_GuideTarget = m_PattingUp;
                }
                break;
            case TallenorMakeupCategory.Cheek:
                m_GuideTarget = m_Cheek;
                break;
            case TallenorMakeupCategory.Eyelash:
                m_GuideTarget = m_EyeLash;
                break;
            case TallenorMakeupCategory.Eyeline:
                m_GuideTarget = m_EyeLine;
                break;
            case TallenorMakeupCategory.Eyebrow:
                m_GuideTarget = m_EyeBrow;
                break;
            case TallenorMakeupCategory.Eyeshadow:
                m_GuideTarget = m_EyeShadow;
                break;
            case TallenorMakeupCategory.Eyecolor:
                m_GuideTarget = m_EyeColor;
                break;
            case TallenorMakeupCategory.Lipgloss:
            case TallenorMakeupCategory.Lipstick:
                m_GuideTarget = m_Lip;
                break;
            default:

                break;

        }

        StartCoroutine(Play());
    }

    IEnumerator Play()
    {
        // Six toggles 0.35 s apart give three blinks over about 2.1 s and return the marker to its
        // starting state, so the final SetActive(false) leaves it hidden either way.
        for (int i = 0; i < 6; i++)
        {
            yield return new WaitForSeconds(0.35f);
            m_GuideTarget.SetActive(!m_GuideTarget.activeSelf);
        }
        m_GuideTarget.SetActive(false);


    }

    public void Stop()
    {
        // This stops every coroutine on the component, including the drag demo and finger loops,
        // not just the blink.
        StopAllCoroutines();
        if (m_GuideTarget != null)
        {
            m_GuideTarget.SetActive(false);
        }

    }

    private void OnSceneDown(FingerDownEvent downEvent)
    {
        // A touch cancels the pending or running demo loop and calls Drag.Stop on the guide
        // manager.
        if (hand != null)
        {
            StopCoroutine(hand);
        }

        m_GuideManager.Drag.Stop();
    }

    private void OnSceneUP(FingerUpEvent downEvent)
    {
        // Each touch release restarts the 5 s idle wait; StartKeepTime stops the previous run
        // itself.
        hand = StartCoroutine(StartKeepTime());
    }

    private void getMakeupCategoryButton(MakeupCategoryButton pButton)
    {
        category = pButton.CategoryData.Category;

        if(One)
        {
            One = false;
            hand = StartCoroutine(StartKeepTime(true));
        }
        else
        {
            hand = StartCoroutine(StartKeepTime());
        }

    }
    /// <summary>
    /// StartCoroutine runs this body up to its first yield before the caller stores the new handle.
    /// So hand here still refers to the previous coroutine, and that is the one stopped. Example: a
    /// second category click stops the first click's loop before its own 5 s wait.
    /// </summary>
    private IEnumerator StartKeepTime(bool isInit = false)
    {
        if (hand != null)
        {
            StopCoroutine(hand);
        }

        if (isInit)
        {
            yield return new WaitForSeconds(1.5f);
        }
        if(!isInit)
        {
            yield return new WaitForSeconds(5f);
        }

        // Target and facing are set once per run after the wait, not on each replay.
        InitTargetPosition(category);//初始目标位置


        //位置进行调整

        GetComponentInParent<GameMakeupSceneManage>().MakeCharacterFaceToCamera();



        // Repeats until a touch down, a new start or Stop ends it. Each replay looks up the
        // nearest button again but reuses endPos.
        while (true)
        {
            m_GuideManager.Drag.Play(InitStartPosition().position, endPos);

            yield return new WaitForSeconds(14);
        }
    }

    /// <summary>
    /// Far anchors are indexed 0 to 3 below, so the array needs at least four entries.
    /// </summary>
    [SerializeField]
    private Transform[] m_FarPos;
    //初始化目标位置
    private void InitTargetPosition(TallenorMakeupCategory _category, bool noFar = false)
    {
        // Camera z above 0.7 selects the far anchors unless noFar is set. Painting shares the
        // cheek anchor there but has its own near anchor. Undefined or unlisted categories leave
        // endPos unchanged.
        if (Camera.main.transform.position.z > 0.7f && !noFar)
        {
            switch (_category)
            {
                case TallenorMakeupCategory.Undefined:
                    break;
                case TallenorMakeupCategory.Eyebrow:
                    endPos = m_FarPos[0].position;
                    break;
                case TallenorMakeupCategory.Eyecolor:
                case TallenorMakeupCategory.Eyelash:
                case TallenorMakeupCategory.Eyeline:
                case TallenorMakeupCategory.Eyeshadow:
                    endPos = m_FarPos[1].position;
                    break;
                case TallenorMakeupCategory.Cheek:
                    endPos = m_FarPos[2].position;
                    break;
                case TallenorMakeupCategory.Lipgloss:
                case TallenorMakeupCategory.Lipstick:
                    endPos = m_FarPos[3].position;
                    break;
                case TallenorMakeupCategory.Painting:
                    endPos = m_FarPos[2].position;
                    break;
                default:
                    break;
            }
        }
        else
        {
            switch (_category)
            {
                case TallenorMakeupCategory.Undefined:
                    break;
                case TallenorMakeupCategory.Eyebrow:
                    endPos = m_EyeBrowPos.position;
                    break;
                case TallenorMakeupCategory.Eyecolor:
                case TallenorMakeupCategory.Eyelash:
                case TallenorMakeupCategory.Eyeline:
                case TallenorMakeupCategory.Eyeshadow:
                    endPos = m_EyePos.position;
                    break;
                case TallenorMakeupCategory.Cheek:
                    endPos = m_CheekPos.position;
                    break;
                case TallenorMakeupCategory.Lipgloss:
                case TallenorMakeupCategory.Lipstick:
                    endPos = m_LipPos.position;
                    break;
                case TallenorMakeupCategory.Painting:
                    endPos = m_PaintPos.position;
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Reference point for InitStartPosition; the item button closest to it in world y becomes the
    /// demo's start.
    /// </summary>
    public Transform AbsPos;

    //初始化涂抹的起始位置
    //从下往上找
    private Transform InitStartPosition()
    {
        // Picks the button with the smallest vertical gap to AbsPos, keeping the earlier one on a
        // tie; an empty list returns null.
        itemDataList = GetComponentInParent<GameMakeupUIControl>().ButtonList;

        float absY = 1000000f;
        Transform fisrtTran = null;
        foreach (MakeupItemButton _item in itemDataList)
        {
            float y = Mathf.Abs(AbsPos.position.y - _item.transform.position.y);
            if (y < absY)
            {
                absY = y;
                fisrtTran = _item.transform;
            }
        }

        return fisrtTran;
    }


    private void OnMakeupItemStartDrag(MakeupItemButton pButton)
    {
        PlayFinger(pButton.transform);
    }

    private void OnItemEndDrag(TallenorMakeupCategory _category)
    {
        StopFinger();
    }

    private Coroutine finger;
    private bool m_InFingerGuide = false;
    public void PlayFinger(Transform start)
    {
        // With noFar set, the finger always heads for the near anchor of the last clicked
        // category.
        InitTargetPosition(category, true);

        if (finger != null)
        {
            StopCoroutine(finger);
        }
        finger = StartCoroutine(PlayFignerEffect(start));
        m_InFingerGuide = true;
    }

    IEnumerator PlayFignerEffect(Transform start)
    {
        // The counter never stays at zero: after the third show it resets to 3 at once, so every
        // pass shows the finger. The result is a finger every 7 s (a 2 s wait, then 5 s) until
        // stopped.
        int index = 3;

        while (true)
        {
            if(index > 0)
            {
                index--;
                m_GuideManager.ShowFinger(start.position, endPos);
                yield return new WaitForSeconds(2);
            }

            if(index == 0)
            {
                index = 3;
            }

            yield return new WaitForSeconds(5);

        }

    }

    public void StopFinger()
    {
        // The flag makes this a no-op unless PlayFinger has run since the last stop, so the guide
        // manager is hidden only once.
        if (m_InFingerGuide)
        {
            if (finger != null)
            {
                StopCoroutine(finger);
            }

            m_GuideManager.Hide();

            m_InFingerGuide = false;
        }
    }

}
