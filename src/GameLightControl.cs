/*
 * Cycles this mesh's material colour through full-saturation hues, advancing 3 degrees each frame.
 */
using UnityEngine;

public class GameLightControl : MonoBehaviour 
{
    [SerializeField]
    private float m_HSV_H = 0;

	// Use this for initialization
	void Start () 
    {
        // Zero means pick a random start hue; the int overload gives 1 to 358.
        if(m_HSV_H == 0)
        {
            m_HSV_H = Random.Range(1, 359);
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
        m_HSV_H += 3;
        if (m_HSV_H >= 360)
        {
            m_HSV_H = 1;
        }

        Color color = Color.HSVToRGB(m_HSV_H/360.0f, 1.0f, 1.0f);
        GetComponent<MeshRenderer>().material.SetColor("_Color", color);
	}
}
