/*
 * Fills a 0 to 100 progress bar with stars that fly into a title icon. Each ProcessBarAddSignal
 * value goes to PlayStar, which splits it across a scene-dependent number of stars spawned 0.4
 * seconds apart into free slots under StarTempRoot. When a star begins to fly, its StartMoveEvent
 * takes it out of mListStars. When it lands, its EndMoveEvent calls AddStatusValue, which clamps
 * at 100, animates the fill and the counter text, pulses the icon, and opens the skill popup on
 * first reaching 100. Taps and drags over stars send them early and toggle the shared canRotate
 * flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TabTale;
using UnityEngine;
using UnityEngine.UI;

public class GameProcessBarManager : GameView
{
    [Inject]
    public ProcessBarAddSignal m_AddSignal { get; set; }

    /// <summary>
    /// The same type is injected twice: this property is used only for canRotate, and globalData is
    /// used for the scene and role.
    /// </summary>
    [Inject]
    public Game.GameGlobalData m_GameData { get; set; }

    [Inject]
    public ZenmeNia.DragGestureSignal dragGestureSignal { get; set; }

    [Inject]
    public ZenmeNia.DownEventSignal downGestureSignal { get; set; }

    [Inject]
    public Game.GameGlobalData globalData { get; set; }

    [Inject]
    public ZenmeNia.TallenorSceneModuleBase sceneModule { get; set; }

    [SerializeField]
    Image Title_Star;

    [SerializeField]
    Image slider;

    /// <summary>
    /// Kept within 0 to 100 by AddStatusValue and SetStatusValue.
    /// </summary>
    public int StatusValue { get; set; }

    public GameObject StarTempRoot;

    [SerializeField]
    private Text m_ValueText;

    private float parStartY = -126f;      // 起始y座标 (设置的时候要注意Image的Pivot值 !!!!
    private float parEndY = 126f;         // 结束y座标
    private float parDistance;             // 起始y座标与结束y座标之间的距离
    /// <summary>
    /// Sum of every score passed to PlayStar; GetUnusedStar starts its count from it.
    /// </summary>
    int NeedAddStatusValue = 0;              //增加的状态值

    //默认有5个飞星
    private Vector3[] mStatusValueObjsPos = new Vector3[5] {
        new Vector3(-200, -5),
        new Vector3(-100, -5),
        new Vector3(0, -5),
        new Vector3(100, -5),
        new Vector3(200, -5)
    };

    /// <summary>
    /// Stars that have been spawned but are not yet flying; their KeyIndex values mark which slots
    /// are taken.
    /// </summary>
    List<GameMoveStar> mListStars = new List<GameMoveStar>();

    [SerializeField]
    bool autoShowSkillPopup = true;

    string mStarParticleName = "Particle_Star_ProcessBar";

    int m_TargetScore = 20;
    /// <summary>
    /// Scenes not listed in InitIconCounts keep this default of 3.
    /// </summary>
    int m_IconCount = 3;

    Vector3 m_TitleStarScale;

    string spriteName = string.Empty;

    Coroutine mStarCoroutine;

    bool IsPlayStar = false;

    protected override void Start()
    {
        base.Start();
        InitIconCounts();
        SetIconSprite();
        m_TitleStarScale = Title_Star.transform.localScale;
        // 126 minus -126 gives 252.
        parDistance = parEndY - parStartY;
    }

    protected override void AddListeners()
    {
        base.AddListeners();
        m_AddSignal.AddListener(PlayStar);
        dragGestureSignal.AddListener(OnSceneDrag);
        downGestureSignal.AddListener(OnSceneDown);
    }

    protected override void RemoveListeners()
    {
        base.RemoveListeners();
        m_AddSignal.RemoveListener(PlayStar);
        dragGestureSignal.RemoveListener(OnSceneDrag);
        downGestureSignal.RemoveListener(OnSceneDown);
    }

    /// <summary>
    /// Clamps first, then sets the fill directly without animation.
    /// </summary>
    protected void SetStatusValue()
    {
        if(StatusValue >= 100)
        {
            StatusValue = 100;
        }
        float percent = StatusValue / 100f;
        slider.fillAmount = percent;
    }

    void InitIconCounts()
    {
        switch (globalData.CurSceneID)
        {
            case Game.TallenorSceneID.Clinic:
            case Game.TallenorSceneID.Spa:
            case Game.TallenorSceneID.Hairsalon:
                m_IconCount = 5;
                break;

            case Game.TallenorSceneID.Makeup:
            case Game.TallenorSceneID.DressupHiphop:
            case Game.TallenorSceneID.DressupBallet:
                m_IconCount = 3;
                break;
        }
    }

    /// <summary>
    /// Roles other than Ballet and HipHop leave spriteName unchanged.
    /// </summary>
    void SetIconSprite()
    {
        if (globalData.curRole == Game.GameRoleID.Ballet)
            spriteName = "star_ballet";
        else if (globalData.curRole == Game.GameRoleID.HipHop)
            spriteName = "star_hiphop";
  
        ZenmeNia.TallenorSprite.SetSprite(Title_Star, spriteName, true);
    }

    /// <summary>
    /// The duration is five seconds per full bar, clamped to 0.15 to 0.8 seconds. For example,
    /// going from a fill of 0.4 to a value of 60 gives 1.0, which is clamped to 0.8; going from 0.5
    /// to 52 gives 0.1, which is raised to 0.15.
    /// </summary>
    private void PlaySliderAnim(int beforeValue)
    { 
        // Cancels any running tween so that the new one starts from the current fill instead of
        // competing with it.
        LeanTween.cancel(slider.gameObject);

        //assume that the percent by 5 points to speed
        float v = (StatusValue / 100f - slider.fillAmount);
        float time = 5f * v;
        time = Mathf.Clamp(time, 0.15f, 0.8f);

        float endValue = StatusValue / 100f;

        // At 100, the tween aims 0.05 past full and the callback caps at 1. The fill therefore
        // reaches exactly 1, and the text, which truncates, shows 100/100 before the tween ends.
        if(StatusValue >= 100)
            endValue += 0.05f;

        LeanTween.value(slider.gameObject, (float percent) =>
        {
            if (percent > 1)
                percent = 1;
            
            slider.fillAmount = percent;
            int value = (int)(slider.fillAmount * 100);
            m_ValueText.text = string.Format("{0}/100", value.ToString());

        }, slider.fillAmount, endValue, time).setOnComplete(()=> {

            // Only the add that crosses into 100 opens the popup.
            if (autoShowSkillPopup && beforeValue < 100 && StatusValue == 100)
            {
                ShowSkillPopup();
            }
            
        });
    }

    public void ShowSkillPopup()
    {
        ZenmeNia.TallenorMainController.Instance.popManager.CloseAllModals();
        ZenmeNia.TallenorMainController.ShowPopup("SkillLevelPopup", IModalMaskType.NonMasked);
    }

    /// <summary>
    /// For example, 90 plus 15 clamps to 100, animates from 90 and opens the popup; a later add at
    /// 100 skips the animation but still pulses the icon.
    /// </summary>
    public void AddStatusValue(int pAddValue)
    {
        int beforeValue = StatusValue;
        StatusValue += pAddValue;
        if (StatusValue >= 100)
        {
            StatusValue = 100;
        }

        if (beforeValue < 100)
            PlaySliderAnim(beforeValue);

        StarItweenScale();
    }

    /// <summary>
    /// Spawns a particle under the icon, then scales it to 1.3 times the stored base in 0.08
    /// seconds and back in 0.15 seconds. Returning to the stored scale keeps rapid pulses from
    /// compounding.
    /// </summary>
    void StarItweenScale()
    {
        var particle = ZenmeNia.TallenorLoad.InstantiateOrCreate(mStarParticleName, Title_Star.transform);
        LeanTween.scale(Title_Star.gameObject, m_TitleStarScale * 1.3f, 0.08f).setOnComplete(() => {
            LeanTween.scale(Title_Star.gameObject, m_TitleStarScale, 0.15f);
        });
    }

    /// <summary>
    /// A value of 0 or less gives 0, values from 1 to 8 pass through, and anything above 8 gives 7.
    /// </summary>
    protected int SingRoomRandomStarValue(int mAllValue)
    {
        int mRetRoomValue = 0;
        if (mAllValue <= 0)
            return mRetRoomValue;
        else if (mAllValue <= 8)
            mRetRoomValue = mAllValue;
        else
            mRetRoomValue = 7;
        return mRetRoomValue;
    }

    /// <summary>
    /// Integer Random.Range excludes its maximum: 6 gives 4 or 5, 5 gives 4, and anything above 8
    /// gives 4 to 7.
    /// </summary>
    protected int RandomStarValue(int mAllValue)
    {
        int mRetRoomValue = 0;
        if (mAllValue <= 0)
            return mRetRoomValue;
        else if (mAllValue <= 4)
            mRetRoomValue = mAllValue;
        else if (mAllValue <= 8) //4--8 个房间
            mRetRoomValue = UnityEngine.Random.Range(4, mAllValue);
        else
            mRetRoomValue = UnityEngine.Random.Range(4, 8);
        return mRetRoomValue; ;
    }

    /// <summary>
    /// Every signal starts its own coroutine, and mStarCoroutine holds only the latest one.
    /// </summary>
    public void PlayStar(int value)
    {
        m_TargetScore = value;
        mStarCoroutine = StartCoroutine(StartPlayStar(m_IconCount, m_TargetScore));
    }

    IEnumerator StartPlayStar(int starCount, int targetScore)
    {
        NeedAddStatusValue += targetScore;

        // Returns before spawning anything if the running total is zero or negative.
        if (NeedAddStatusValue <= 0)
            yield break;

        IsPlayStar = true;

        // Integer split with the remainder going to the last star: 20 over 3 stars gives 6, 6 and
        // 8, and 2 over 3 gives 0, 0 and 2.
        int starValue = targetScore / starCount;

        while (starCount > 0)
        {          
            if (starCount == 1) // 最后一个
                starValue = targetScore;

            starCount--;
            CreatDropStar(starValue);
            targetScore -= starValue;
            yield return new WaitForSeconds(0.4f);
        }

        IsPlayStar = false;
    }

    string GetStarPath()
    {
        return "processbar_movestar";
    }

    /// <summary>
    /// Picks a free slot, jitters x by up to 20 units, and spawns the star after StarTempRoot's
    /// other children. The callbacks are wired after init and replace the star's empty defaults.
    /// </summary>
    protected void CreatDropStar(int starValue)
    {
        int mIndex = GetRandomIndex();

        Vector3 starPosVec = (Vector3)mStatusValueObjsPos[mIndex];
        float randomOffset = UnityEngine.Random.Range(-20f, 20f);

        starPosVec += new Vector3(randomOffset, 0, 0);

        GameObject starObj = ZenmeNia.TallenorLoad.InstantiateOrCreate(GetStarPath(), StarTempRoot.transform);
        starObj.SetActive(true);
        starObj.transform.localScale = Vector3.one;
        starObj.transform.localPosition = starPosVec;
        starObj.transform.SetAsLastSibling();

        GameMoveStar star = starObj.GetComponentInChildren<GameMoveStar>();

        star.SetSprite(spriteName);
        star.init(starPosVec, Title_Star.transform, starValue, mIndex);
        star.StartMoveEvent = RemoveStar;
        star.EndMoveEvent = AddStatusValue;

        mListStars.Add(star);
    }

    /// <summary>
    /// Drops the slots taken by waiting stars and picks one of the remaining slots uniformly. If
    /// all five are taken, it falls back to CCRandom.Range, so stars may share a slot.
    /// </summary>
    int GetRandomIndex()
    {
        int ret = 0;

        List<int> randomNums = new List<int>() { 0, 1, 2, 3, 4 };
        foreach (GameMoveStar star in mListStars)
        {
            if (randomNums.Contains(star.KeyIndex))
            {
                randomNums.Remove(star.KeyIndex);
            }
        }

        int count = randomNums.Count;
        if (count == 0)
        {
            return CCRandom.Range(0, 5);
        }
        ret = randomNums[UnityEngine.Random.Range(0, count)];
        return ret;
    }

    /// <summary>
    /// 移动开始时移除
    /// </summary>
    public void RemoveStar(GameMoveStar pStar)
    {
        if (mListStars.Contains(pStar))
        {
            mListStars.Remove(pStar);
        }
    }

    /// <summary>
    /// Adds the values of GameMoveStar objects under the UI camera that have not yet landed to the
    /// running total.
    /// </summary>
    int GetUnusedStar()
    {
        int ret = NeedAddStatusValue;

        GameMoveStar[] stars = ZenmeNia.TallenorMainController.UICamera.GetComponentsInChildren<GameMoveStar>();
        foreach (var item in stars)
        {
            if (!item.isAdded)
            {
                ret += item.m_StatusValue;
            }
        }
        return ret;
    }

    public void InitState()
    {
        StatusValue = 0;
        SetStatusValue();
    }

    /// <summary>
    /// Sends every star under the pointer, then checks whether rotation can be re-enabled.
    /// </summary>
    private void OnSceneDown(FingerDownEvent pDownEvent)
    {
        List<GameMoveStar> stars = CCCollider.GetComponents<GameMoveStar>(ZenmeNia.TallenorMainController.UICamera, Input.mousePosition);
        foreach (var star in stars)
        {
            star.MoveToEnd();
        }

        CheckRotateEnable();
    }

    private void OnSceneDrag(DragGesture pDragGesture)
    {
        switch (pDragGesture.Phase)
        {
            case ContinuousGesturePhase.Started:
            case ContinuousGesturePhase.Updated:
                // Rotation is turned off only when the drag touches a star, and turned back on
                // when the drag ends.
                List<GameMoveStar> stars = CCCollider.GetComponents<GameMoveStar>(ZenmeNia.TallenorMainController.UICamera, Input.mousePosition);
                foreach (var star in stars)
                {
                    star.MoveToEnd();
                    m_GameData.canRotate = false;
                }
                break;

            case ContinuousGesturePhase.Ended:
                m_GameData.canRotate = true;
                break;
        }
    }

    private void CheckRotateEnable()
    {
        // Re-enables rotation only once StarTempRoot has no children left.
        if (StarTempRoot.transform.childCount == 0)
            m_GameData.canRotate = true;
    }
}
