/*
 * A root tagged Vehicle entering this trigger sets Level1Manager.mission1Stage: parkArea 1 gives
 * stage 3, parkArea 2 gives stage 4.
 */
using UnityEngine;

public class ParkArea : MonoBehaviour {

	public int parkArea;

	void Start () {
	
	}
	
	void Update () {
	
	}

	void OnTriggerEnter(Collider col){
		if (col.transform.root.tag == "Vehicle" && parkArea == 1) {
			Debug.Log ("Parked");
			Level1Manager.mission1Stage = 3;
		}
		if (col.transform.root.tag == "Vehicle" && parkArea == 2) {
			Debug.Log ("Parked");
			Level1Manager.mission1Stage = 4;
		}
	}

}
