/*
 * Unity component whose Start and Update are empty.
 */
using UnityEngine;

public class GameCrewRoleSelect : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
	
	}
}
