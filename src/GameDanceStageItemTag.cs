using UnityEngine;

/// <summary>
/// Carries no behaviour; it is used only as a component marker.
/// </summary>
public class GameDanceStageItemTag : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
