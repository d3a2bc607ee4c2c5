/*
 * Loops the object through four local moves, x to -230, y to -26, x to -246 and y to -18, each a
 * 0.2 s tween followed by an equal wait, so the moves run one after another.
 */
using UnityEngine;
using System.Collections;

public class GameMagnifierAni : MonoBehaviour
{

	// Use this for initialization
    void OnEnable()
    {
        StartCoroutine(ShowAni());
	}

    IEnumerator ShowAni()
    {
        while (true)
        {
            LeanTween.moveLocalX(gameObject, -230, 0.2f);
            yield return new WaitForSeconds(0.2f);
            LeanTween.moveLocalY(gameObject, -26, 0.2f);
            yield return new WaitForSeconds(0.2f);
            LeanTween.moveLocalX(gameObject, -246, 0.2f);
            yield return new WaitForSeconds(0.2f);
            LeanTween.moveLocalY(gameObject, -18, 0.2f);
            yield return new WaitForSeconds(0.2f);
        }
    }
}
