/*
 * A trigger volume that advances Mission1's static stage when the van or the player enters it; the
 * wayPoint number set on each instance chooses which transition it performs.
 */
using UnityEngine;

public class Mission1Waypoints : MonoBehaviour {

    public int wayPoint;
    public GameObject yellowVan;
    // Use this for initialization
    void Start () {
		
	}

    // Update is called once per frame
    void Update()
    {

        
    }

    void OnTriggerEnter(Collider col)
    {
        // The van reaching waypoint 1 moves the mission to stage 2; waypoint 10 deactivates the
        // van.
        if (col.transform.tag == "YellowVan")
        {
            if (wayPoint == 1)
            {
                Debug.Log("Mission1: Stage 2");
                Mission1.mission1Stage = 2;
            }
            if (wayPoint == 10)
            {
                Debug.Log("YelloVanDestroy");
                yellowVan.SetActive(false);
            }
            
           
        }

        // These checks match on the collider's root object name, so any child collider of the
        // Player object counts.
        if (col.transform.root.name == "Player")
        {
            if (wayPoint == 1)
            {
                Debug.Log("Mission1: Stage 3");
                Mission1.mission1Stage = 3;
            }
            if (wayPoint == 2)
            {
                Debug.Log("Mission1: Stage 3");
                Mission1.mission1Stage = 4;
            }
        }

        // Waypoint 3 accepts either the Player tag or the Player name on the root, and sets stage
        // 6, which completes the mission.
        if (col.transform.root.tag == "Player" || col.transform.root.name == "Player")
        {
            if(wayPoint == 3)
            {
                Debug.Log("Mission1: Complete");
                Mission1.mission1Stage = 6;
            }
        }
    }

}
