/*
 * Drives the spa flow's category bar and the drags that start in the scene. InitCategory builds
 * one button per category from SpaData and selects Cleanser. A click or a SpaNextSignal hides the
 * nozzle view; in its hide callback SetCategory prepares the character, syncs button highlights,
 * dispatches SpaCategorySignal and scrolls the bar to the selected button. SetNext also records
 * the finished category and adds progress. A scene drag that misses the UI and plant colliders
 * either drags the nozzle, if the nozzle was touched, or turns the character around its vertical
 * axis while SpaData.Instance.canDrag is set.
 */
using UnityEngine;
using TabTale;
using ZenmeNia;
using System.Collections.Generic;

using System;
using UnityEngine.UI;

public class SpaCategoryControl : GameView
{
    [Inject]
    public SpaNextSignal m_NextSingal{ set; get;}

    [Inject]
    public DragGestureSignal dragGestureSignal{ set; get;}

    [Inject]
    public SpaCategorySignal m_CategorySignal{set;get;}

    [Inject]
    public ProcessBarAddSignal m_ProcessAddSignal{ set; get;}


    /// <summary>
    /// Button shown as selected. A click sets it before the nozzle finishes hiding, and
    /// CheckSelectStates sets it again when the category is applied. CheckScorll reads it, so it
    /// must be set before a scroll check runs.
    /// </summary>
    public SpaCategoryButton m_SelectedButton;
    List<SpaCategoryButton> m_ButtonList;
    /// <summary>
    /// Categories completed through SetNext, each stored once. The list is created in Start, so
    /// SetNext must not run before Start.
    /// </summary>
    List<SpaCategory> m_FinishList;
    /// <summary>
    /// Category the scene is set up for. It changes only in SetCategory, which runs after the
    /// nozzle hides, so for a moment it can differ from m_SelectedButton.
    /// </summary>
    SpaCategory m_Category = SpaCategory.Cleanser;
    bool m_Finished = false;

    [SerializeField]
    Collider m_UICollider;
    [SerializeField]
    Collider m_PlantCollider;
    [SerializeField]
    TallenorScrollControl m_CategoryScroll;
    [SerializeField]
    SpaPlantControl m_PlantControl;
    [SerializeField]
    public GameSpaNozzleItemView m_NozzleView;
    [SerializeField]
    Camera UICamera;

    bool isUGUITouched; 

    /// <summary>
    /// The two drag modes are exclusive. They are chosen when a gesture starts and both are cleared
    /// when it ends.
    /// </summary>
    bool m_IsDragRotating = false;
    bool m_InDragNozzle = false;
    protected override void AddListeners()
    {
        base.AddListeners ();
        m_NextSingal.AddListener(SetNext);
        dragGestureSignal.AddListener((OnSceneDrag));

    }
    protected override void RemoveListeners()
    {
        base.RemoveListeners ();
        m_NextSingal.RemoveListener(SetNext);
        dragGestureSignal.RemoveListener(OnSceneDrag);
    }

    /// <summary>
    /// The first call creates the buttons under the scroll grid in SpaData.GetCategory order and
    /// selects Cleanser as its button is made. Later calls reselect the first button, which does
    /// nothing if that button is already selected.
    /// </summary>
    public void InitCategory()
    {
        if(m_ButtonList == null)
        {
            m_ButtonList = new List<SpaCategoryButton>();
            SpaCategory[] cs = SpaData.GetCategory();
            for(int i=0;i<cs.Length;i++)
            {
                SpaCategory c = cs[i];
                SpaCategoryButton button = SpaCategoryButton.Create(c,m_CategoryScroll.GridGroup.transform);
                button.onCategoryClick = OnCategoryClick;
                if(button.Category == SpaCategory.Cleanser)
                {
                    OnCategoryClick(button);
                }
                m_ButtonList.Add(button);
            }
            // Sizes the scroll content once every button exists.
            m_CategoryScroll.InitSize();
        }
        else
        {
            OnCategoryClick(m_ButtonList[0]);
        }
    }
    protected override void Awake ()
    {
        base.Awake ();
    }
    // Use this for initialization
    protected override void Start () 
    {
        base.Start();

        // Finish tracking starts empty each time the view starts.
        m_FinishList = new List<SpaCategory>();
    }

    /// <summary>
    /// Clicking the button that is already selected does nothing. When switching away from another
    /// button, the character faces the camera, and leaving Nosestrip stops the blinking nose guide.
    /// The drag and paste flags are reset at once, but the category is applied only in the nozzle's
    /// hide callback, which then clears the drag button state.
    /// </summary>
    void OnCategoryClick(SpaCategoryButton button)
    {
        if (m_SelectedButton == button)
            return;
        if (m_SelectedButton != null)
        {
            m_SelectedButton.SetUnSelected();
        }
        button.SetSelected();
        if(m_SelectedButton != null)
        {
            SpaData.CharacterControl.FaceToCamera();
            if(m_SelectedButton.Category == SpaCategory.Nosestrip)
            {
                SpaNosestripControl nose = FindObjectOfType<SpaNosestripControl>();
                nose.StopsGuide();
            }
        }
        m_SelectedButton = button;
        SpaData.Instance.canDrag = true;
        SpaData.Instance.isPasteMask = false;
        m_NozzleView.Hide(()=>{
            SetCategory(button.Category);
            Game.CCDragButton.Clear();
        });
        SpaData.CharacterControl.SetEyeOpenEnable(true);
    }

    /// <summary>
    /// Handler for SpaNextSignal. It marks the category finished and resets the drag flags. After
    /// Perfume it also hides the plant. Once the nozzle has hidden, it moves on to
    /// category.GetNext().
    /// </summary>
    public void SetNext(SpaCategory category)
    {
        SetFinished(category);
        SpaData.Instance.canDrag = true;
        SpaData.Instance.isPasteMask = false;

        if (category == SpaCategory.Perfume) {
            m_PlantControl.Hide ();
        }
        m_NozzleView.Hide(()=>{
            SpaCategory next = category.GetNext();
            SetCategory(next);
        });
    }

    /// <summary>
    /// Resets the character's detail paint kit before every switch. Only Cleanser, Mask, Pimple,
    /// Concealer and Pouch get setup here. Mask runs both the cleanser and mask data setup and
    /// reuses InitCleaner. Every category is then broadcast through SpaCategorySignal, on which
    /// SpaPlantControl swaps its plant, and the bar scrolls to the selection.
    /// </summary>
    void SetCategory(SpaCategory category)
    {
        SpaData.CharacterControl.DetailPaintKit.Reset();
        
        m_Category = category;
        CheckSelectStates();
        if (category == SpaCategory.Cleanser)
        {
            SpaData.Instance.InitCleanserData();
            SpaData.CharacterControl.InitCleaner ();
        }
        else if(category == SpaCategory.Mask)
        {
            SpaData.Instance.InitCleanserData();
            SpaData.Instance.InitMaskData();
            SpaData.CharacterControl.InitCleaner ();
        }
        else if(category == SpaCategory.Pimple)
        {
            SpaData.CharacterControl.InitPimple ();
        }
        else if(category == SpaCategory.Concealer)
        {
            SpaData.CharacterControl.InitConcealer ();
        }
        else if(category == SpaCategory.Pouch)
        {
            SpaData.CharacterControl.ShowPouchGuide ();
            SpaData.CharacterControl.InitPouch ();
        }
        m_CategorySignal.Dispatch(category);
        CheckScorll();
    }

    /// <summary>
    /// Highlights only the button that matches m_Category and makes it the selected button. This
    /// keeps the highlight right when the category changes through SetNext instead of a click.
    /// </summary>
    void CheckSelectStates()
    {
        foreach(SpaCategoryButton button in m_ButtonList)
        {
            if(button.Category == m_Category)
            {
                button.SetSelected();
                m_SelectedButton = button;
            }
            else
            {
                button.SetUnSelected();
            }
        }
    }

    /// <summary>
    /// Each category counts once. Its first finish adds 13 to the progress bar and checks for
    /// completion; repeats do nothing.
    /// </summary>
    void SetFinished(SpaCategory category)
    {
        if (!m_FinishList.Contains(category))
        {
            m_FinishList.Add(category);
            m_ProcessAddSignal.Dispatch(13);
            CheckAllFinished();
        }
    }

    /// <summary>
    /// Sets m_Finished once eight distinct categories are recorded; the flag then stays set.
    /// </summary>
    void CheckAllFinished()
    {
        if (m_Finished)
            return;
        if (m_FinishList.Count == 8)
        {
            m_Finished = true;
        }
    }


    /// <summary>
    /// Scrolls the grid vertically so the selected button stays in view. subPosY is the button's Y
    /// offset added to the grid's Y. Example: grid at posY 100 and button at -900 give subPosY
    /// -800, which is below -690. Then newPos = 100 - (-800 + 710) + 79 = 269, and the move takes
    /// |100 - 269| / 100 * 0.3 = 0.507 seconds.
    /// </summary>
    public void CheckScorll()
    {
        GridLayoutGroup group = m_CategoryScroll.GridGroup;
        float posY = group.transform.localPosition.y;
        Vector2 size = group.cellSize;

        float scrollY = m_CategoryScroll.GetComponent<RectTransform>().GetHeight(); 
        float subPosY = posY + m_SelectedButton.transform.localPosition.y;

        if(subPosY < -690)
        {
            float newPos = posY - (subPosY + 710) + 79;
            // Move time is 0.3 seconds for every 100 units of travel.
            float moveTime = Mathf.Abs(posY - newPos)/100*0.3f;
            CCAction.MoveLocalY(group.gameObject,newPos, moveTime);
        }
        else if(subPosY > 0)
        {
            float newPos = posY - Mathf.Abs(m_SelectedButton.transform.localPosition.y + 158);
            // Whenever the button would sit above the top, the grid goes back to Y 0.
            newPos = 0;
            float moveTime = Mathf.Abs(posY - newPos)/100*0.3f;
            CCAction.MoveLocalY(group.gameObject,newPos,moveTime);
        }
    }
    /// <summary>
    /// At gesture start, a touch on the UI or plant collider returns with both drag modes off, so
    /// the rest of that gesture is ignored. Otherwise a touch on the nozzle starts a nozzle drag
    /// and any other touch rotates the character. In the Nosestrip category a scene touch also
    /// stops the nose guide.
    /// </summary>
    void OnSceneDrag(DragGesture pDragGesture)
    {
        switch(pDragGesture.Phase)
        {
        case ContinuousGesturePhase.Started:
            {
                isUGUITouched = CCCollider.IsTouchCollider (UICamera, m_UICollider);
                if(isUGUITouched)
                    return;
                isUGUITouched = CCCollider.IsTouchCollider(UICamera,m_PlantCollider);
                if(isUGUITouched)  
                    return ;
                m_InDragNozzle = m_NozzleView.IsTouch();
                if(m_InDragNozzle)
                {
                    m_NozzleView.DragStart();
                }
                else
                {
                    m_IsDragRotating = true;
                }
                if(m_Category == SpaCategory.Nosestrip)
                {
                    SpaNosestripControl nose = FindObjectOfType<SpaNosestripControl>();
                    nose.StopsGuide();
                }
            }
            break;
        case ContinuousGesturePhase.Updated:
            {
                if(m_IsDragRotating)
                {
                    // Rotation applies only while canDrag is set. A horizontal move of 10 units
                    // turns the character by -3 degrees around Y.
                    if(SpaData.Instance.canDrag)
                        SpaData.CharacterControl.Character.transform.Rotate(0, -pDragGesture.DeltaMove.x * 0.3f, 0);
                }
                else if(m_InDragNozzle)
                {
                    m_NozzleView.OnDrag(pDragGesture.Position);
                }
            }
            break;
        case ContinuousGesturePhase.Ended:
            {
                // Finishes a nozzle drag before both modes are cleared.
                if(m_InDragNozzle)
                {
                    m_NozzleView.DragEnd();
                    m_InDragNozzle = false;
                }
                isUGUITouched = false;
                m_IsDragRotating = false; 
            }
            break;
        default:
            break;
        }
    }
}
