/*
 * Routes the player into missions and races by a name string held in the static
 * currentSelectdMission. MissionDialogActive pauses time, opens the start panel and fills it with
 * text for that name. MissionDialogDeActive cancels, while MissionStart activates the chosen
 * mission object and hides the mission markers. MissionFinished resets the chosen race or
 * Mission1, restores the markers and the matching control panel, and clears the selection.
 * Whenever GameManager reports the player is in a vehicle, these paths turn the player object off
 * again.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionManager : MonoBehaviour {

    public GameObject player;
    public GameObject mainCamera; 

    public GameObject missionStartPanel;
    public GameObject playerControlsPanel;
    public GameObject VehicleControlsPanel;
    public GameObject missionFinishPanel;
    public GameObject gameOverPanel;
    public GameObject gamePanel;
    public GameObject missionPanel;
    public GameObject missionPoints;

    public DoneLastPlayerSighting lastPlayerSighting;
    
    public static string currentSelectdMission;
    public string currentMission;
    public Text missionHeader;
    public Text missionText;
  

    public bool missionPanelActive;
    public static bool missionStart;

    public GameObject mission1;
    public GameObject mission2;

    public GameObject race1;
    public GameObject race2;
    public GameObject race3;
    public GameObject race4;

    GameObject waypointSoundClone;
    public GameObject waypointSoundPrefab;

    public GameManager gameManager;


    // Use this for initialization
    void Start()
    {
        missionPanelActive = false;
        // An empty string means no mission is selected; none of the name checks match it.
        currentSelectdMission = string.Empty;
            
    }

	// Update is called once per frame
	void Update () {


        // This copies the static selection into an instance field every frame; nothing else in
        // this class reads currentMission.
        currentMission = currentSelectdMission;
	}

    public void MissionDialogActive(string mission)
    {
        player.SetActive(true);
        // timeScale 0 freezes the game behind the dialog until MissionDialogDeActive or
        // MissionStart sets it back to 1.
        Time.timeScale = 0;
        missionStartPanel.SetActive(true);
        currentSelectdMission = mission;

        // A name not listed here leaves whatever header and text the panel already had.
        if(mission == "Race1" || mission == "Race3" || mission == "Race4")
        {
            missionHeader.GetComponent<Text>().text = "Start Race?";
            missionText.GetComponent<Text>().text = "Follow the waypoints, be fast and dont look back, get in a car quick the clock is ticking!";
        }
        else if (mission == "Race2")
        {
            missionHeader.GetComponent<Text>().text = "Start Beach Race?";
            missionText.GetComponent<Text>().text = "Get to the end of the beach, be fast and beat the top score";
        }
        else if (mission == "Mission1")
        {
            missionHeader.GetComponent<Text>().text = "Start Mission?";
            missionText.GetComponent<Text>().text = "The driver leaving the hotel triggers a memory. Follow him carefully.";
        }
        else if (mission == "Mission2")
        {
            missionHeader.GetComponent<Text>().text = "Start Mission?";
            missionText.GetComponent<Text>().text = "Most Wanted. The outlaws are after you. They are coming!! Shoot or be shot!";
        }
    }

    public void MissionDialogDeActive()
    {
        
        Time.timeScale = 1;
        missionStartPanel.SetActive(false);
        missionStart = false;


        if(GameManager.inVehicle == true)
        {
            player.SetActive(false);
        }
        
    }

    public void MissionStart()
    {

        Time.timeScale = 1;
        missionStartPanel.SetActive(false);
        missionPoints.SetActive(false);
        missionStart = false;

        // Mission1 and Mission2 are played on foot, so the player is taken out of any vehicle; the
        // races keep the vehicle.
        if(currentSelectdMission == "Mission1")
        {
            missionPanel.SetActive(true);
            mission1.SetActive(true);
            mission1.GetComponent<Mission1>().StartMission();
            if (GameManager.inVehicle)
            {
                gameManager.GetComponent<GameManager>().ExitVehicle();
            }

        }
        // Mission2's StartMission is not called here; its own Start calls it when the object first
        // activates.
        if (currentSelectdMission == "Mission2")
        {
            missionPanel.SetActive(true);
            mission2.SetActive(true);
            if (GameManager.inVehicle)
            {
                gameManager.GetComponent<GameManager>().ExitVehicle();
            }
        }
        if (currentSelectdMission == "Race1")
        {
            missionPanel.SetActive(true);
            race1.SetActive(true);
            race1.GetComponent<Race1>().StartMission();
        }
        if (currentSelectdMission == "Race2")
        {
            missionPanel.SetActive(true);
            race2.SetActive(true);
            race2.GetComponent<Race2>().StartMission();
        }
        if (currentSelectdMission == "Race3")
        {
            missionPanel.SetActive(true);
            race3.SetActive(true);
            race3.GetComponent<Race3>().StartMission();
        }
        if (currentSelectdMission == "Race4")
        {
            missionPanel.SetActive(true);
            race4.SetActive(true);
            race4.GetComponent<Race4>().StartMission();
        }

        // This is checked after the mission blocks, so it reads the vehicle state after any
        // ExitVehicle call above.
        if (GameManager.inVehicle == true)
        {
            player.SetActive(false);
        }
    }

    public void MissionFinished()
    {
        Time.timeScale = 1;
        // Restoring resetPosition undoes the position that Mission2's Update kept writing into the
        // sighting.
        lastPlayerSighting.position = lastPlayerSighting.resetPosition;


        // Each branch resets one mission object and shows the mission markers again; a name with
        // no branch leaves the markers hidden.
        if(currentSelectdMission == "Race1")
        {
            race1.GetComponent<Race1>().Reset();
            missionPoints.SetActive(true);
        }

        if (currentSelectdMission == "Race2")
        {
            race2.GetComponent<Race2>().Reset();
            missionPoints.SetActive(true);
        }

        if (currentSelectdMission == "Race3")
        {
            race3.GetComponent<Race3>().Reset();
            missionPoints.SetActive(true);
        }

        if (currentSelectdMission == "Race4")
        {
            race4.GetComponent<Race4>().Reset();

            missionPoints.SetActive(true);
        }

        if (currentSelectdMission == "Mission1")
        {
            mission1.GetComponent<Mission1>().Reset();

            missionPoints.SetActive(true);
        }


        // The selection is cleared only after the resets, because each branch above reads it.
        currentSelectdMission = string.Empty;

        // The control panel shown matches whether the player is on foot or in a vehicle.
        if (GameManager.inVehicle == false)
        {
            playerControlsPanel.SetActive(true);
        }
        else
        {
            VehicleControlsPanel.SetActive(true);
        }

        missionFinishPanel.SetActive(false);
        gameOverPanel.SetActive(false);
        gamePanel.SetActive(true);

    }

    public void WaypointSound()
    {
        // Each call spawns a new sound object at the camera's position, and the stored clone
        // reference is overwritten each time.
        waypointSoundClone = Instantiate(waypointSoundPrefab, mainCamera.transform.position, Quaternion.identity) as GameObject;
    }
}
