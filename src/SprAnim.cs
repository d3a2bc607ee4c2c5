/*
 * Each time the object is enabled, its Image sprite is swapped through m_Sprites every 0.2
 * seconds, wrapping back to the first sprite.
 */
using UnityEngine;
using System.Collections;
using ZenmeNia;
using UnityEngine.UI;

public class SprAnim : MonoBehaviour
{
    public Sprite[] m_Sprites;

    private void OnEnable()
    {
        StartCoroutine(play());
    }

    private IEnumerator play()
    {
        int index = 0;
        while (index < m_Sprites.Length)
        {
            transform.GetComponent<Image>().sprite = m_Sprites[index];
            index += 1;
            yield return new WaitForSeconds(0.2f);
            // Wrapping to 0 keeps the loop running for any non-empty array; an empty array exits
            // at once.
            if (index == m_Sprites.Length) index = 0;
        }
    }
}
