/*
 * Plays a looping hand gesture on a UI Image. It flips through m_Sprites, tweens the object to
 * m_ToPos, then hides it and snaps it back, three times. It then pauses five seconds and repeats.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MakeupGestureMove : MonoBehaviour
{

    [SerializeField]
    Sprite[] m_Sprites;
    [SerializeField]
    float m_Time = 0.2f;
    public Vector3 m_ToPos;


    Image m_Image;

    void Start()
    {
        m_Image = GetComponent<Image>();
    }

    void Update()
    {
    }
    Coroutine hand;
    Vector3 oriPos;
    IEnumerator PlayAnimation(bool _yield = false)
    {
        if (_yield)
        {
            yield return new WaitForSeconds(5);
        }
        oriPos = transform.position;
        while (true)
        {
            // With three sprites and m_Time 0.2, each stroke takes 0.6 + 0.7 + 0.2 = 1.5 seconds,
            // so a burst of three lasts 4.5 seconds before the five-second pause.
            int count = 3;
            while (count > 0)

            {
                m_Image.enabled = true;
                for (int i = 0; i < m_Sprites.Length; i++)
                {
                    m_Image.sprite = m_Sprites[i];
                    yield return new WaitForSeconds(m_Time);
                }
                LeanTween.move(gameObject, m_ToPos, 0.5f);
                yield return new WaitForSeconds(0.7f);
                m_Image.enabled = false;
                transform.position = oriPos;
                yield return new WaitForSeconds(0.2f);
                --count;
            }
            yield return new WaitForSeconds(5);
        }

    }

    public void StartGesture(bool _yield = false)
    {
        // Stopping the old coroutine first keeps a single loop driving the hand.
        if (hand != null)
        {
            StopCoroutine(hand);
        }
        this.hand = StartCoroutine(PlayAnimation(_yield));
    }

    public void stop()
    {
        this.transform.position = oriPos;
        m_Image.enabled = false;
        StopCoroutine(hand);
        LeanTween.cancel(gameObject);
    }

}
