using UnityEngine;

public class EndFlag : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}

	// detect the trigger
	void OnTriggerEnter (Collider col) 
	{
		// This checks the other collider's tag. Only entering something tagged EndFlag completes
		// mission 2.
		if (col.transform.tag == "EndFlag") 
		{
			Level2Manager.mission2Complete = true;
		}
	}
}
