/*
 * Handles the vehicle's trigger contacts for races and missions, using the mission name copied
 * from MissionManager every frame to pick which race's static counters to change. In Race1, Race3
 * and Race4 a tagged waypoint adds 5 seconds, lowers the count, hides the trigger and plays a
 * sound, and the named finish trigger sets that race's finished flag. Race2 reacts only to its
 * finish. Other contacts fall through to counters on Level2Manager.
 */
using UnityEngine;

public class RaceCarScript : MonoBehaviour
{
    public string currentRace;
    public MissionManager missionManager;


    void Start()
    {
        missionManager = GameObject.Find("MissionManager").GetComponent<MissionManager>();
    }

    void Update()
    {
        currentRace = MissionManager.currentSelectdMission;
    }

    void OnTriggerEnter(Collider col)
    {
        if (currentRace == "Race1")
        {
            if (col.transform.tag == "Race1Waypoint")
            {
                Race1.timer += 5;
                Race1.waypointCount--;
                col.gameObject.SetActive(false);
                missionManager.WaypointSound();
            }

            else if (col.transform.name == "Race1Finish")
            {
                Debug.Log("Race 2 Finished");
                Race1.finished = true;
                col.gameObject.SetActive(false);
            }
        }

        else if (currentRace == "Race2" && col.transform.name == "Race2Finish")
        {
            Debug.Log("Race 2 Finished");
            Race2.finished = true;
            col.gameObject.SetActive(false);
        }

        else if (currentRace == "Race3")
        {
            if (col.transform.tag == "Race3Waypoint")
            {
                Race3.timer += 5;
                Race3.waypointCount--;
                col.gameObject.SetActive(false);
                missionManager.WaypointSound();
            }

            else if (col.transform.name == "Race3Finish")
            {
                Debug.Log("Race 3 Finished");
                Race3.finished = true;
                col.gameObject.SetActive(false);
            }
        }

        else if (currentRace == "Race4")
        {
            if (col.transform.tag == "Race4Waypoint")
            {
                Race4.timer += 5;
                Race4.waypointCount--;
                col.gameObject.SetActive(false);
                missionManager.WaypointSound();
            }

            else if (col.transform.name == "Race4Finish")
            {
                Debug.Log("Race 4 Finished");
                Race4.finished = true;
                col.gameObject.SetActive(false);
            }
        }


        else if (col.transform.tag == "RaceWaypoint")
        {
            Debug.Log("PointHit");
            Level2Manager.raceTimer += 5;
            // These waypoints are destroyed rather than deactivated, and the count rises instead
            // of falling.
            Destroy(col.gameObject);
            Level2Manager.wayPointCount += 1;
        }
        else if (col.transform.tag == "EndFlag")
        {
            Debug.Log("GameEnd");
            Destroy(col.gameObject);
            // 13 or more collected waypoints mark the mission complete; 12 at the flag sets the
            // failure flag instead.
            if (Level2Manager.wayPointCount >= 13)
            {
                Level2Manager.mission2Complete = true;
            }
            else
            {
                Level2Manager.wayPointFail = true;
            }
        }

        // This check is separate from the chain above, so a Mission-tagged trigger opens its
        // dialog whatever race is selected.
        if (col.transform.tag == "Mission")
        {
            Debug.Log("Entered Mission");
            missionManager.MissionDialogActive(col.transform.name);
            MissionManager.missionStart = true;
        }
    }
}
