using UnityEngine;

public class LaserSight : MonoBehaviour {

    public LineRenderer lineRenderer;
    
	// Use this for initialization
	void Start () {

        lineRenderer = GetComponent<LineRenderer>();
       
	}
	
	// Update is called once per frame
	void Update () {
        Vector3 targetPos = new Vector3(0, 0, 1000);
        lineRenderer.SetPosition(1, targetPos);
    }
}
