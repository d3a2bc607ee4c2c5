/*
 * Plays the attached Animation after a delay; a delay left at -1 becomes a random value from 0 to
 * 1 second.
 */
using UnityEngine;
using System.Collections;

public class GamePeopleControl : MonoBehaviour 
{
    [SerializeField]
    private float m_Time = -1;

	// Use this for initialization
	void Start () 
    {
	    if(m_Time == -1)
        {
            m_Time = Random.Range(0, 1.0f);
        }

        StartCoroutine(ShowAnimation());
	}

    IEnumerator ShowAnimation()
    {
        yield return new WaitForSeconds(m_Time);
		GetComponent<Animation>().Play();
    }
}
