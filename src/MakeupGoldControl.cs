/*
 * Plays a coin burst when a gold purchase signal arrives. Three gold prefabs fly from m_Icon to
 * the button's m_GoldTrans while shrinking, and touch stays disabled until the burst ends.
 * readyToMoveGold stores the target and the button in fields that the coroutines read.
 */
using System.Collections;
using ZenmeNia;
using TabTale;
using UnityEngine;

public class MakeupGoldControl : GameView
{
    [SerializeField]
    Transform m_Icon;

    Transform m_Target;

    MakeupDragButton m_Button;

    [Inject]
    public MakeupGoldBuySignal goldBuySignal
    {
        get;
        set;
    }

    protected override void AddListeners()
    {
        base.AddListeners();

        goldBuySignal.AddListener(readyToMoveGold);
    }

    protected override void RemoveListeners()
    {
        goldBuySignal.RemoveListener(readyToMoveGold);


        base.RemoveListeners();
    }

    void readyToMoveGold(MakeupDragButton button)
    {
        m_Target = button.m_GoldTrans;
        m_Button = button;
        StartCoroutine(PlayGoldAnim());

    }

    IEnumerator PlayGoldAnim()
    {
		TallenorMainController.Instance.TouchEnable = false;

        int tGoldCount = 3;
        // Coins start at 0, 0.3 and 0.6 seconds. Only the last is awaited, and it ends at 1.4
        // seconds. Touch returns 0.67 seconds later, at about 2.07 seconds.
        while (tGoldCount >= 1)
        {
			if (tGoldCount == 1) {
				yield return StartCoroutine (GoldMoveAnim ());
			} else {
				StartCoroutine (GoldMoveAnim ());
				yield return new WaitForSeconds (0.3f);
			}
            tGoldCount--;
        }
		yield return new WaitForSeconds(0.67f);

		TallenorMainController.Instance.TouchEnable = true;
    }

    IEnumerator GoldMoveAnim()
    {
		float moveTime = 0.8f;

		GameObject tGold = TallenorLoad.Instantiate("Gold_Prefab", transform, TallenorLoad.TransStayOption.Non);
		tGold.transform.position = m_Icon.position;
        tGold.transform.localScale = Vector3.one * 0.8f;

        // The target position is passed when the tween starts, and the coin is destroyed as its
        // 0.8-second flight ends while shrinking from 0.8 to 0.3 scale.
        LeanTween.move(tGold, m_Target.position, moveTime).setEase(LeanTweenType.easeInCubic);
        LeanTween.scale(tGold, Vector3.one * 0.3f, moveTime).setEase(LeanTweenType.easeInCubic);
        yield return new WaitForSeconds(moveTime);
        Destroy(tGold);
    }
}
