/*
 * Holds one static position other scripts can share; Start and Update are empty.
 */
using UnityEngine;

public class Global : MonoBehaviour {

	public static Vector3 lastPlayerPosition;

	void Start () {
	
	}

	void Update () {
	
	}
}
