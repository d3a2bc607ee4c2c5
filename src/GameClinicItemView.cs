/*
 * Drag view for a clinic item built directly on Unity's pointer and drag interfaces. Pressing sets
 * shiledObj's image raycastTarget true and releasing sets it false. Beginning a drag hides this
 * item's own image and shows TargetGameObject. Ending a drag puts the target back at the local
 * position captured in OnRegister, hides it and shows the image again. OnDrag does nothing, so the
 * target does not follow the pointer here.
 */
using System.Collections;
using System.Collections.Generic;
using TabTale;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using ZenmeNia;
using Game;

public class GameClinicItemView : GameView, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler
{

    [Inject]
    public GameGlobalData gameData { get; set; }

    [Inject]
    public SoundManager soundManager { get; set; }

    public GameClinicItemId itemId;

    public GameObject mLockedObj;
    public GameObject mGetFreeObj;
    public GameObject mCompleteObj;

    /// <summary>
    /// Starts true; SetIsCanDrag is the only code here that changes it.
    /// </summary>
    bool IsCanDrag = true;
    public GameObject selfGameObject;
    public GameObject TargetGameObject;
    public Sprite TargetSprite;
    public GameObject trigger;

    public Vector3 offset;
    public Vector2 rangeVec = new Vector2(-440f, -300f);
    private Vector3 initPosition;
    private bool mIsUnlocked;
    private Camera UICamera;
    public GameObject shiledObj;

    private Vector3 mRayStartPos;
    private Vector3 mRayEndPos;
    private GameClinicSickItemView mGameClinicSickItemView;
    private RaycastHit[] mRays;

    public void OnPointerDown(PointerEventData eventData)
    {
        if (IsCanDrag)
        {

        }
        // The shield's raycastTarget is set true on every press, whether or not dragging is
        // allowed.
        shiledObj.GetComponent<Image>().raycastTarget = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (IsCanDrag)
        {
        
        }
        shiledObj.GetComponent<Image>().raycastTarget=false;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (IsCanDrag)
        {
            selfGameObject.GetComponent<Image>().enabled = false;
            TargetGameObject.SetActive(true);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
   
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (IsCanDrag)
        {
            // The target is moved back before it is hidden, so the next drag shows it at its start
            // position.
            TargetGameObject.transform.localPosition = initPosition;
            TargetGameObject.SetActive(false);
            selfGameObject.GetComponent<Image>().enabled = true;
        }
    }

    void OnDragFinish()
    {
        shiledObj.GetComponent<Image>().raycastTarget = false;
        // Plays the item's finishing motion; ids without a case, such as Spray, do nothing beyond
        // releasing the shield.
        switch (itemId)
        {
            case GameClinicItemId.Injector:
                // Injector snaps to (125,20), bounces in to (110,10) over 0.5 s and hides child
                // "injector_04". After a 2 s delay it returns to (125,20) over 0.3 s and shows
                // that child again.
                TargetGameObject.transform.localPosition = new Vector2(125f, 20f);
                LeanTween.moveLocal(TargetGameObject, new Vector3(110f, 10f, 0f), 0.5f).setEase(LeanTweenType.easeInBounce).onComplete = () =>
                {
                    Transform tSyringeNeedle = TargetGameObject.transform.Find("injector_04");
                    if (tSyringeNeedle != null)
                    {
                        tSyringeNeedle.gameObject.SetActive(false);
                    }
                    LeanTween.moveLocal(TargetGameObject, new Vector3(125f, 20f, 0f), 0.3f).setDelay(2.0f).onComplete = () =>
                    {
                        if (tSyringeNeedle != null)
                        {
                            tSyringeNeedle.gameObject.SetActive(true);
                        }
                    };
                };
                break;
            case GameClinicItemId.Termomete:
                // Termomete starts at (-30,51), rises to y 57 over 0.3 s after a 0.3 s delay, then
                // returns to y 51 after a 2.2 s delay and activates child "termomete_03".
                TargetGameObject.transform.localPosition = new Vector3(-30f, 51f, 0f);
                Transform tThermometerHead = TargetGameObject.transform.Find("termomete_03");
                LeanTween.moveLocal(TargetGameObject, new Vector3(-30f, 57f, 0f), 0.3f).setDelay(0.3f).onComplete = () =>
                {
                    LeanTween.moveLocal(TargetGameObject, new Vector3(-30f, 51f, 0f), 0.3f).setDelay(2.2f).onComplete = () =>
                    {
                        if (tThermometerHead != null)
                        {
                            tThermometerHead.gameObject.SetActive(true);
                        }
                    };
                };
                break;
            case GameClinicItemId.Pill:
                TargetGameObject.SetActive(false);
                // Pill makes its own image fully transparent instead of disabling it, so
                // OnEndDrag's re-enable leaves it invisible.
                selfGameObject.GetComponent<Image>().color = Color.clear;
                break;
            case GameClinicItemId.IceBag:
                TargetGameObject.SetActive(false);
                break;

        }
    }

    protected override void OnRegister()
    {
        base.OnRegister();

        // Captured at registration; OnEndDrag returns the target here.
        initPosition = TargetGameObject.transform.localPosition;

        mLockedObj.SetActive(false);
        mGetFreeObj.SetActive(false);

        // Requires a scene object named "Camera_UI" with a Camera component.
        UICamera = GameObject.Find("Camera_UI").GetComponent<Camera>();
    }

    protected override void OnUnRegister()
    {
        UICamera = null;
        base.OnUnRegister();
    }

    private void SetIsCanDrag(bool isCanDrag)
    {
        IsCanDrag = isCanDrag;
        // Starts MoveBack by name; the MoveBack defined here ends at once.
        StartCoroutine("MoveBack");
    }

    IEnumerator MoveBack()
    {
        yield break;
    }
}
