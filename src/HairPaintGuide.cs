/*
 * Animates a tutorial hand along a four-point path twice with LeanTween inside a coroutine,
 * pausing 0.3 s after each pass, and then hides it. m_PathTrans needs at least four entries.
 * HideGuide stops the sequence early.
 */
using System.Collections;
using UnityEngine;

public class HairPaintGuide : MonoBehaviour
{

    [SerializeField]
    private GameObject m_MoveHand;
    [SerializeField]
    private float time;
    [SerializeField]
    private Transform[] m_PathTrans;

    private Coroutine m_GuideCoroutine;

    public void PlayGuide()
    {
        m_MoveHand.SetActive(true);
        // Cancels any tween still running on the hand, so a restart does not leave two moves
        // fighting over its position.
        LeanTween.cancel(m_MoveHand);
        Vector3[] ayyay = new Vector3[]{
                m_PathTrans[0].position ,
                m_PathTrans[1].position ,
                m_PathTrans[2].position ,
                m_PathTrans[3].position
        };

        // Only one guide sequence runs at a time. Restarting stops the previous coroutine before
        // starting a new one.
        if (m_GuideCoroutine != null)
        {
            StopCoroutine(m_GuideCoroutine);
        }

        m_GuideCoroutine = StartCoroutine(Guide(ayyay));
    }

    IEnumerator Guide(Vector3[] ayyay)
    {
        m_MoveHand.transform.position = ayyay[0];
        m_MoveHand.gameObject.SetActive(true);
        LeanTween.move(m_MoveHand, ayyay, time);
        // Each pass takes time plus 0.3 s, so with time = 1 the hand disappears after about 2.6 s.
        yield return new WaitForSeconds(time);
        yield return new WaitForSeconds(0.3f);

        // Snaps back to the first point so the second pass starts from the same place as the
        // first.
        m_MoveHand.transform.position = ayyay[0];
        LeanTween.move(m_MoveHand, ayyay, time);
        yield return new WaitForSeconds(time);
        yield return new WaitForSeconds(0.3f);

        m_MoveHand.gameObject.SetActive(false);
    }

    public void HideGuide()
    {
        if (m_GuideCoroutine != null)
        {
            StopCoroutine(m_GuideCoroutine);
            // The tween is cancelled only when a coroutine was ever started, but the hand is
            // hidden in every case.
            LeanTween.cancel(m_MoveHand);
        }
        m_MoveHand.SetActive(false);

    }
}
