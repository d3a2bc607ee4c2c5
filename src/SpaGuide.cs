/*
 * Turns on every guide icon, then hides those whose indices are listed. A null list changes
 * nothing, and the guide starts inactive.
 */
using UnityEngine;


using System.Collections.Generic;


public class SpaGuide : MonoBehaviour
{
    [SerializeField]
    List<GameObject> m_Icons;
    void Start()
    {
        gameObject.SetActive(false);
    }
    public void InitState(List<int> list)
    {
        if(list == null)
            return;
        foreach(GameObject go in m_Icons)
        {
            go.SetActive(true);
        }
        foreach(int index in list)
        {
            m_Icons[index].SetActive(false);
        }
    }
}
