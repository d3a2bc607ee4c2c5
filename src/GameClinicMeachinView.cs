/*
 * X-ray machine tool whose drag shows the machine following the pointer with sound "5.06" playing.
 * When the drag ends, the machine is reset and hidden, and every bone collider and its matching
 * duanlie object is switched off. openBoneGame plays the machine animation for a matching
 * Perspective target and scales a bone panel in. addCount tallies cures; after SickCount of them,
 * DelayCloseBoneGame shows the completion object and shrinks the open bone panel away. The back
 * button also closes an open bone panel through the same coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using TabTale;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using ZenmeNia;
using Game;

public class GameClinicMeachinView : GameView, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler, IBackButtonListener
{

    [Inject]
    public GameGlobalData gameData { get; set; }

    [Inject]
    public SoundManager soundManager { get; set; }

    [Inject]
    public IBackButtonService backButtonService { get; set; }

    public GameClinicItemId itemId;

    public GameObject selfObj;
    public GameObject mLockedObj;
    public GameObject mCompleteObj;
    public GameObject mGetFreeObj;

    bool IsCanDrag = true;
    public GameObject TargetGameObject;
    public GameObject Trriger;
    private Vector3 initPosition;
    private Camera UICamera;
    /// <summary>
    /// Number of addCount calls needed before the completion object is shown; default 5.
    /// </summary>
    public int SickCount=5;
    private Vector3 lastPosition = Vector3.zero;
    private int cureSickCount;
    /// <summary>
    /// Indexed in parallel with bones and boneColliders, so each array needs at least as many
    /// entries as the loops below iterate over.
    /// </summary>
    public GameObject[] duanlie;
    public GameObject[] bones;
	[SerializeField]
	GameObject m_BoneMask;
    public GameObject[] boneColliders;
    public GameObject shiledObj;
    public GameObject maskObj;
    private Vector3 mBgOriginPos;

    public void OnPointerDown(PointerEventData eventData)
    {
        shiledObj.GetComponent<Image>().raycastTarget = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        shiledObj.GetComponent<Image>().raycastTarget = false;
    }

    protected override void OnRegister()
    {
        base.OnRegister();

        initPosition = TargetGameObject.transform.localPosition;

        mLockedObj.SetActive(false);
        mGetFreeObj.SetActive(false);

        UICamera = GameObject.Find("Camera_UI").GetComponent<Camera>();

        // The mask is zeroed locally and its world position saved; OnDrag re-applies that position
        // each frame so it stays put.
        maskObj.transform.localPosition = Vector3.zero;
        mBgOriginPos = maskObj.transform.position;

		// The machine stays hidden until a drag begins.
		TargetGameObject.SetActive (false);

        // Paired with the unsubscribe in OnUnRegister so a destroyed view stops receiving back
        // presses.
        SubscribeToBackButtonEvent();
    }

    protected override void OnUnRegister()
    {
        UnSubscribeFromBackButtonEvent();
        UICamera = null;
        base.OnUnRegister();
    }

    private void SetIsCanDrag(bool isCanDrag)
    {
        IsCanDrag = isCanDrag;
        StartCoroutine("MoveBack");
    }

    IEnumerator MoveBack()
    {
        // Only runs when dragging is allowed and the machine is out (own image disabled); it
        // tweens back for 0.5 s, waits the same time, then snaps, hides and restores the image.
        if (IsCanDrag && selfObj.GetComponent<Image>().enabled == false)
        {
            LeanTween.moveLocal(TargetGameObject, initPosition, 0.5f);
            yield return new WaitForSeconds(0.5f);
            TargetGameObject.transform.localPosition = initPosition;
            TargetGameObject.SetActive(false);
            selfObj.GetComponent<Image>().enabled = true;
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (IsCanDrag)
        {
            selfObj.GetComponent<Image>().enabled = false;
            TargetGameObject.SetActive(true);

            // If the Music layer is muted, the machine's own child AudioSource is muted too.
            if (soundManager.IsLayerMuted(SoundLayer.Music) && TargetGameObject.GetComponentInChildren<AudioSource>() != null)
            {
                TargetGameObject.GetComponentInChildren<AudioSource>().mute = true;
            }

            // "5.06" is stopped on drag end and again at the start of openBoneGame.
            soundManager.PlaySound(new List<string>() { "5.06" }, SoundLayer.Main, true);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (IsCanDrag)
        {
            TargetGameObject.transform.localPosition = initPosition;
            soundManager.StopSound(new List<string>() { "5.06" }, SoundLayer.Main);
            TargetGameObject.SetActive(false);
            selfObj.GetComponent<Image>().enabled = true;
            // Iterates boneColliders.Length entries and indexes duanlie by the same index.
            for (int i = 0; i < boneColliders.Length; i++)
            {
                boneColliders[i].SetActive(false);
                duanlie[i].gameObject.SetActive(false);
            }
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (IsCanDrag)
        {
            TargetGameObject.transform.position = UICamera.ScreenToWorldPoint(eventData.position);

            // Subtracting (70,-70,0) moves the machine 70 units left and 70 units up from the
            // pointer in local space.
            TargetGameObject.transform.localPosition -= new Vector3(70, -70, 0f);

            maskObj.transform.position = mBgOriginPos;
        }
    }
    /// <summary>
    /// Stops the drag sound, then acts only when the sick item's id matches and the id is
    /// Perspective. The animation runs at speed 1.3, and the four waits total 0.75 s
    /// (0.13+0.25+0.24+0.13). The machine is then hidden, the Panel_Category scroll is disabled if
    /// found, and bones[index] scales from 0.1 to 1 over 0.5 s.
    /// </summary>
    IEnumerator openBoneGame(GameClinicSickItemView SickItemData,int index)
    {
        soundManager.StopSound(new List<string>() { "5.06" }, SoundLayer.Main);
        if (itemId == SickItemData.itemId)
        {
            if (itemId == GameClinicItemId.Perspective)
            {
				TargetGameObject.GetComponent<Animation>()["ClinicMeachinAnim"].speed = 1.3f;
                TargetGameObject.GetComponent<Animation>().Play();
                yield return new WaitForSeconds(0.13f);
                yield return new WaitForSeconds(0.25f);
                yield return new WaitForSeconds(0.24f);
                yield return new WaitForSeconds(0.13f);
                TargetGameObject.transform.localPosition = initPosition;
                TargetGameObject.SetActive(false);
                selfObj.GetComponent<Image>().enabled = true;
                if (GameObject.Find("Panel_Category") != null)
                {
                    GameObject.Find("Panel_Category").GetComponent<ScrollRect>().enabled = false;
                }

                bones[index].SetActive(true);
				m_BoneMask.SetActive (true);
                //begin动画
				bones[index].transform.localScale = Vector3.one * 0.1f;
				LeanTween.scale(bones[index].GetComponent<RectTransform>(), Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBack);
				yield return new WaitForSeconds(0.5f);
            }
        }
    }

    void addCount()
    {
        // With SickCount 5, the fifth call reaches 5 and, if any bone panel is open, schedules the
        // close after 0.5 s.
        cureSickCount++;
        if (cureSickCount >= SickCount)
        {
            foreach (var bone in bones)
            {
                if (bone.activeSelf)
                {
                    StartCoroutine("DelayCloseBoneGame",0.5f);
                    break;
                }
            }
        }
    }

    void CloseBoneGame()
    {
        // Used by the back button with no delay; the completion object appears only if the cure
        // count had already reached SickCount.
        StartCoroutine("DelayCloseBoneGame", 0f);
    }

    IEnumerator DelayCloseBoneGame(float time)
    {
        yield return new WaitForSeconds(time);
        // The count is reset whether or not completion was reached, so closing early discards
        // progress.
        if (cureSickCount >= SickCount)
        {
            mCompleteObj.SetActive(true);
        }
        cureSickCount = 0;
        shiledObj.GetComponent<Image>().raycastTarget = false;
        // Only the first active bone is closed, with its fracture and collider switched off,
        // shrunk to 0.1 over 0.5 s and then hidden; the loop stops there.
        for (int i = 0; i < bones.Length; i++)
        {
            if (bones[i].activeSelf)
            {
                duanlie[i].gameObject.SetActive(false);
                boneColliders[i].SetActive(false);
				LeanTween.scale(bones[i].GetComponent<RectTransform> (), Vector3.one * 0.1f, 0.5f).setEase (LeanTweenType.easeInBack);
				yield return new WaitForSeconds(0.5f);
				bones[i].SetActive(false);
                break;
            }
        }
		m_BoneMask.SetActive (false);
    }

	#region back_event

	public void SubscribeToBackButtonEvent()
	{
		backButtonService.AddListener(this);
	}
	
	public void UnSubscribeFromBackButtonEvent()
	{
		backButtonService.RemoveListener(this);
	}
	
	/// <summary>
	/// Returns true and closes the bone game only when some bone panel is open; otherwise it
	/// returns false and changes nothing.
	/// </summary>
	public bool HandleBackButtonPress()
	{
		bool flag = false;
		
		for (int i = 0; i < bones.Length; i++) 
		{
			if (bones[i].activeSelf)
			{
				flag = true;
				break;
			}
		}
		
		if (flag)
		{
			CloseBoneGame();
		}
		
		return flag;
	}
	
	#endregion
}
