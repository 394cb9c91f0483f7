using UnityEngine;

public class VehicleScript : MonoBehaviour {

    public bool isCar, isTruck;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
