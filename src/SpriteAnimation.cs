/*
 * Cycles the Image on this object through m_Sprites, showing each sprite for 0.2 seconds and
 * repeating without end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpriteAnimation : MonoBehaviour {

	public Sprite[] m_Sprites;
     
	void Start ()
	{
		StartCoroutine (play ());
	}
	
	void Update ()
	{
	
	}

	IEnumerator play() {
		int i = 0;
		while(i < m_Sprites.Length) {
			this.transform.GetComponent<Image> ().sprite = m_Sprites[i];
			i++;
			yield return new WaitForSeconds(0.2f);
			// Resetting the index keeps the loop endless; an empty array ends it at once.
			if (i==m_Sprites.Length) {
				i=0;
			}
		}
	}
}
