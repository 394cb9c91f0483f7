using UnityEngine;

public class TrafficLight : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnCollisionEnter(Collision col)
    {

        transform.GetComponent<Rigidbody>().useGravity = true;

    }
}
