/*
 * Runs the "White Van Man" mission as a stage machine held in the static mission1Stage, which
 * Mission1Waypoints triggers advance: stage 2 is stopping in the zone, 3 is entering the yard, 4
 * is killing four soldiers, 5 is driving the van out, and 6 is completion. While the mission runs,
 * Update times the attempt, shows the follow-distance slider until stage 3, and ends in slowed
 * time with the finish or game-over panel. A completion time below the saved Mission1Best replaces
 * it. MissionManager calls StartMission and Reset around each run; Reset restores the van and
 * counters, deactivates this object, and loads an ad.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

public class Mission1 : MonoBehaviour {

    public GameObject player;
    public Text mission1;
    public Text gameOverReason;

    public Slider distanceSlider;
    public Image slider;

    public Transform yellowVan;
    public Vector3 vanStartPos;
    public Quaternion vanStartRot;

    public float distance;
    public float actualDistance;

    public bool gameOver;

    public GameObject gameOverPanel;
    public GameObject gamePanel;
    public GameObject missionCompletePanel;
    public GameObject missionFinishPanel;

    public float timer;

    public static bool vanEnd;

    public GameObject waypoint1;
    public GameObject waypoint2;
    public GameObject waypoint3;

    public static int mission1Stage;

    DonePlayerHealth playerHealth;


    //Mission Panels
    public GameObject missionPanel;
    public GameObject playerControlsPanel;
    public GameObject VehicleControlsPanel;

    public bool missionStarted;
    public bool missionFailed;
    public static bool finished;

    public Text missionHeader;
    public Text missionText;
    public Text time;
    public Text bestTime;
    public Text endTime;
    public Text endBestTime;
    public Text missionCompleteHeader;
    public Text missionCompleteText;

    public Text gameOverText1;
    public Text gameOverText2;

    //Soldiers
    public GameObject soldier1;
    public GameObject soldier2;
    public GameObject soldier3;
    public GameObject soldier4;

    public bool soldier1Dead;
    public bool soldier2Dead;
    public bool soldier3Dead;
    public bool soldier4Dead;




    // Use this for initialization
    void Start () {
        Debug.Log("On Start : Starting Mission 2 Most Wanted");
        player = GameObject.FindGameObjectWithTag("Player");
        playerHealth = player.GetComponent<DonePlayerHealth>();

        mission1Stage = 0;
        // 10000 marks that no best time exists yet; any stored value of 9999 or more is shown as
        // --:--.
        if (!PlayerPrefs.HasKey("Mission1Best")) PlayerPrefs.SetFloat("Mission1Best", 10000f);

        vanEnd = false;
        // The start pose is kept so Reset can put the van back.
        vanStartPos = yellowVan.position;
        vanStartRot = yellowVan.rotation;

        if (!PlayerPrefs.HasKey("Mission1Best"))
        {
            PlayerPrefs.SetFloat("Mission1Best", 10000);
            bestTime.text = "Best: --:--";
        }
        else if (PlayerPrefs.GetFloat("Mission1Best") < 9999)
        {
            // e.g. a stored best of 125.4 s shows "Best: 02:05".
            TimeSpan t1 = TimeSpan.FromSeconds(PlayerPrefs.GetFloat("Mission1Best"));
            string bestTimeFormatted = string.Format("{0:00}:{1:00}", t1.Minutes, t1.Seconds);
            bestTime.text = "Best: " + bestTimeFormatted;
        }
        else
        {
            bestTime.text = "Best: --:--";
        }

        // Start begins the mission on first activation; MissionManager also calls StartMission
        // right after activating this object.
        StartMission();

    }
	
	// Update is called once per frame
	void Update () {

        if (missionStarted)
        {
            if (!gameOver)
            {
                timer = timer + 1 * Time.deltaTime;
                TimeSpan t = TimeSpan.FromSeconds(timer);
                string timerFormatted = string.Format("{0:00}:{1:00}", t.Minutes, t.Seconds);
                time.text = timerFormatted;

                if (yellowVan && mission1Stage < 3)
                {
                    // The player is looked up by tag every frame, so the distance is measured to
                    // whichever object carries the Player tag at that moment.
                    player = GameObject.FindGameObjectWithTag("Player");

                    distance = Vector3.Distance(yellowVan.position, player.transform.position);

                    // The same band as the level managers: green for a raw gap of 50 to 100,
                    // failure at a raw gap of 25 or less or 125 or more; e.g. a raw gap of 130
                    // gives 105 and fails.
                    actualDistance = distance - 25;

                    distanceSlider.value = actualDistance;

                    if (actualDistance < 25 || actualDistance > 75)
                    {
                        slider.color = Color.red;
                    }
                    else
                    {
                        slider.color = Color.green;
                    }

                    if (actualDistance <= 0 || actualDistance >= 100)
                    {
                        // This only sets the flag; the failed-state branch below handles it from
                        // the next frame on.
                        gameOver = true;
                    }
                }
                else
                {
                    // Once the van is gone or stage 3 is reached, the slider image is disabled and
                    // its value parked at the middle value 50.
                    slider.enabled = false;
                    distanceSlider.value = 50;
                }

            }
            else if (gameOver)
            {


                // Clearing missionStarted stops Update from entering this whole block after this
                // frame.
                missionStarted = false;

                Debug.Log("Mission1 Failed");

               
                // Half timeScale keeps the scene moving slowly behind the panel instead of
                // freezing it.
                Time.timeScale = 0.5f;
                gamePanel.SetActive(false);
                missionPanel.SetActive(false);
                playerControlsPanel.SetActive(false);


                missionFinishPanel.SetActive(true);

                // A raw distance under 50 means the too-close limit was hit; otherwise the too-far
                // limit was hit.
                if (distance < 50)
                {
                    missionCompleteText.text = "You got too close and spooked the driver!";
                }
                else
                {
                    missionCompleteText.text = "You lost him. Try and keep up!";
                }

                missionCompleteHeader.text = "Mission Failed";
                missionCompleteHeader.color = Color.red;        

                missionFinishPanel.GetComponent<CanvasGroup>().alpha += 0.2f * Time.deltaTime;

            }

            // Death is checked apart from the distance failure and uses the separate game-over
            // panel rather than the finish panel.
            if (playerHealth.health <= 0)
            {


                missionStarted = false;

                
                Time.timeScale = 0.5f;
                gamePanel.SetActive(false);
                missionPanel.SetActive(false);
                playerControlsPanel.SetActive(false);


                gameOverPanel.SetActive(true);
                gameOverText1.text = "You died!";
                gameOverText1.color = Color.red;


                gameOverPanel.GetComponent<CanvasGroup>().alpha += 0.2f * Time.deltaTime;

            }



            // Stage text and waypoint markers are applied every frame for the current stage, and
            // each stage hides the markers that earlier stages turned on.
            if (mission1Stage == 1)
            {
                missionText.text = "Follow the Van";
                waypoint1.SetActive(true);

            }
            else if(mission1Stage == 2)
            {
                missionText.text = "Stop in the zone & get out of car";
            }
            else if (mission1Stage == 3)
            {
                missionText.text = "Enter the yard";
                waypoint1.SetActive(false);
                waypoint2.SetActive(true);

            }
            else if (mission1Stage == 4)
            {
                missionText.text = "Take out the soldiers";
                waypoint1.SetActive(false);
                waypoint2.SetActive(false);

                // A soldier counts as dead when its Animator's Dead bool is true; all four must be
                // dead to reach stage 5.
                soldier1Dead = soldier1.GetComponent<Animator>().GetBool("Dead");
                soldier2Dead = soldier2.GetComponent<Animator>().GetBool("Dead");
                soldier3Dead = soldier3.GetComponent<Animator>().GetBool("Dead");
                soldier4Dead = soldier4.GetComponent<Animator>().GetBool("Dead");

                if(soldier1Dead && soldier2Dead && soldier3Dead && soldier4Dead)
                {
                    mission1Stage = 5;
                }


            }
            else if (mission1Stage == 5)
            {
                missionText.text = "Get the van and drive out of there!";
                waypoint3.SetActive(true);
            }
            else if (mission1Stage == 6)
            {
                missionStarted = false;
                Debug.Log("Mission 1 Complete");


                // A lower time is better; with the 10000 default, any completion under 10000
                // seconds becomes the first best.
                if (timer < PlayerPrefs.GetFloat("Mission1Best"))
                {
                    PlayerPrefs.SetFloat("Mission1Best", timer);
                }


                

                Time.timeScale = 0.5f;
                gamePanel.SetActive(false);
                missionPanel.SetActive(false);
                playerControlsPanel.SetActive(false);
                VehicleControlsPanel.SetActive(false);

                missionFinishPanel.SetActive(true);

                // e.g. a 185.7 s run shows 03:05.
                TimeSpan t1 = TimeSpan.FromSeconds(timer);
                string timeFormatted = string.Format("{0:00}:{1:00}", t1.Minutes, t1.Seconds);
                endTime.text = "Time: " + timeFormatted;


                TimeSpan t = TimeSpan.FromSeconds(PlayerPrefs.GetFloat("Mission1Best"));
                string bestTimeFormatted = string.Format("{0:00}:{1:00}", t.Minutes, t.Seconds);
                endBestTime.text = "Best Mission Time: " + bestTimeFormatted;

                missionCompleteHeader.text = "Mission 1 Complete";
                missionCompleteHeader.color = Color.green;
                missionCompleteText.text = "Mission Time: " + timeFormatted;

                missionFinishPanel.GetComponent<CanvasGroup>().alpha += 0.2f * Time.deltaTime;


            }
        }
        
    }

    /// <summary>
    /// This only sets the flag and the texts; the timer and stage are zeroed by Reset, not here.
    /// </summary>
    public void StartMission()
    {

        missionStarted = true;

        missionHeader.text = "White Van Man";
        missionText.text = "Follow the Van";
    }

    /// <summary>
    /// Start runs only once per component, so after reactivation only MissionManager's StartMission
    /// call restarts the mission; that is why the timer and stage are zeroed here.
    /// </summary>
    public void Reset()
    {
        Debug.Log("Resetting Mission1");
        timer = 0;
        missionStarted = false;
        finished = false;
        gameOver = false;
        mission1Stage = 0;
        yellowVan.gameObject.SetActive(true);


        yellowVan.position = vanStartPos;
        yellowVan.rotation = vanStartRot;
        // The van's WaypointProgressTracker is reset so the van follows its route from the
        // beginning again.
        yellowVan.transform.gameObject.GetComponent<WaypointProgressTracker>().Reset();

        // Deactivating this object stops Update until MissionManager activates it again.
        gameObject.SetActive(false);
        Advert();
    }

    void Advert()
    {

        AdmobAd.Instance().LoadInterstitialAd();

        Debug.Log("Advert");

    }

}
