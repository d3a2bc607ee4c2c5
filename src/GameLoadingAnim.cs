/*
 * Loops a loading graphic. Each cycle tweens its local x to 0 over m_Duration seconds, then snaps
 * it back to the position recorded in Start, repeating until the object is disabled or destroyed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameLoadingAnim : MonoBehaviour {
    [SerializeField]
    public Image m_LoadingUI;
    [SerializeField]
    private float m_Duration = 1.2f;
    Vector3 OriPos;
	// Use this for initialization
	void Start () {
        OriPos = m_LoadingUI.transform.localPosition;
        StartCoroutine(LoadingAnim());
	}

    IEnumerator LoadingAnim()
    {
        while (true)
        {
            LeanTween.moveLocalX(m_LoadingUI.gameObject, 0,m_Duration);
            yield return new WaitForSeconds(m_Duration);
            m_LoadingUI.transform.localPosition = OriPos;
        }
    }
}
