/*
 * Runs a timed street race whose countdown, finished flag and remaining-waypoint count are static,
 * so the vehicle trigger script changes them directly as waypoints and the finish line are hit.
 * Start seeds or shows the stored best time and begins the mission. Update then counts the clock
 * down and the race time up until the finish flag is set or the clock runs out, and it shows the
 * matching result panel. Reset restores the start values and loads an interstitial ad.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

public class Race4 : MonoBehaviour
{
    private DonePlayerHealth playerHealth;
    public GameObject player;
    public GameObject mainCamera;
    public GameObject gamePanel;
    public GameObject gameOverPanel;
    public GameObject missionFinishPanel;
    public GameObject missionPanel;
    public GameObject playerControlsPanel;
    public GameObject vehicleControlsPanel;
    public bool missionStarted;
    public bool missionFailed;
    public static bool finished;
    /// <summary>
    /// Seconds left on the countdown. It starts at 10, and each waypoint hit in RaceCarScript adds
    /// 5, so reaching waypoints quickly keeps the race alive.
    /// </summary>
    public static float timer;
    public float raceTime;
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
    public float displayWaypointCount;
    /// <summary>
    /// Waypoints still to collect. Start and Reset set it to 13 and each hit subtracts one, so a
    /// run only counts as finished when it is 0 or lower at the finish line.
    /// </summary>
    public static float waypointCount = 12;

    void Start()
    {
        Debug.Log("On Start : Race 3");
        player = GameObject.FindGameObjectWithTag("Player");
        playerHealth = player.GetComponent<DonePlayerHealth>();

        timer = 10f;
        finished = false;
        raceTime = 0f;
        waypointCount = 13;

        // 10000 marks "no best yet". Only stored values below 9999 are shown, so the sentinel
        // displays as --:--.
        if (!PlayerPrefs.HasKey("Race4Best"))
        {
            PlayerPrefs.SetFloat("Race4Best", 10000);
            bestTime.text = "Best: --:--";
        }
        else if (PlayerPrefs.GetFloat("Race4Best") < 9999)
        {
            TimeSpan result = TimeSpan.FromSeconds(PlayerPrefs.GetFloat("Race4Best"));
            // Only the Minutes and Seconds components are shown, so 75.4 seconds appears as 01:15
            // and any whole hours are dropped.
            string convert = string.Format("{0:00}:{1:00}", result.Minutes, result.Seconds);
            bestTime.text = "Best: " + convert;
        }
        else
        {
            bestTime.text = "Best: --:--";
        }
        StartMission();
    }

    void Update()
    {
        if (missionStarted)
        {
            if (finished != true)
            {
                timer -= 1 * Time.deltaTime;
                raceTime += 1 * Time.deltaTime;
                displayWaypointCount = waypointCount;

                TimeSpan result = TimeSpan.FromSeconds(timer);
                string convert = string.Format("{0:00}:{1:00}", result.Minutes, result.Seconds);
                time.text = convert;

                // The countdown check runs only while finished is false, so crossing the finish
                // line stops the clock even with time left.
                if (timer <= 0)
                {
                    GameOver();
                }
            }
            else
            {
                Debug.Log("Race 4 finished");
                // Clearing missionStarted makes this result block run in a single frame. On later
                // frames the two flags keep Update out of both branches.
                missionStarted = false;

                gamePanel.SetActive(false);
                missionPanel.SetActive(false);
                playerControlsPanel.SetActive(false);
                vehicleControlsPanel.SetActive(false);
                missionFinishPanel.SetActive(true);

                Time.timeScale = 0.5f;
                    
                if (waypointCount <= 0)
                {
                    // The stored best is only lowered when every waypoint was taken; a failed run
                    // leaves it unchanged.
                    if (raceTime < PlayerPrefs.GetFloat("Race4Best"))
                    {
                        PlayerPrefs.SetFloat("Race4Best", raceTime);
                    }

                    TimeSpan result = TimeSpan.FromSeconds(raceTime);
                    string convert = string.Format("{0:00}:{1:00}", result.Minutes, result.Seconds);
                    endTime.text = "Time: " + convert;

                    missionCompleteHeader.text = "Finished";
                    missionCompleteHeader.color = Color.green;
                    missionCompleteText.text = "Race Time: " + convert;
                }
                else
                {
                    endTime.text = "Time: --:--";

                    missionCompleteHeader.text = "Failed Race";
                    missionCompleteHeader.color = Color.red;
                    missionCompleteText.text = "Did not get all waypoints!";
                }
                TimeSpan result2 = TimeSpan.FromSeconds(PlayerPrefs.GetFloat("Race4Best"));
                string convert2 = string.Format("{0:00}:{1:00}", result2.Minutes, result2.Seconds);
                endBestTime.text = "Best: " + convert2;

                missionFinishPanel.GetComponent<CanvasGroup>().alpha += 0.2f * Time.deltaTime;
            }
        }
        else if (finished == false)
        {
            gamePanel.SetActive(false);
            missionPanel.SetActive(false);
            playerControlsPanel.SetActive(false);
            vehicleControlsPanel.SetActive(false);
            missionFinishPanel.SetActive(true);

            missionCompleteHeader.text = "Time Up. To Slow!";
            missionCompleteHeader.color = Color.red;

            missionFinishPanel.GetComponent<CanvasGroup>().alpha += 0.2f * Time.deltaTime;
        }
    }

    /// <summary>
    /// Stops the race when the countdown hits zero. It leaves finished false, so the next Update
    /// takes the time-up branch.
    /// </summary>
    void GameOver()
    {
        missionStarted = false;
        time.text = "00:00";
        time.color = Color.red;

        missionCompleteHeader.text = "Time Up. Must Go Faster. Try Again";
        missionCompleteHeader.color = Color.red;
        Time.timeScale = 0.5f;
    }

    public void StartMission()
    {
        missionStarted = true;

        missionHeader.text = "Street Race 4";
        missionText.text = "Get all waypoints";
    }

    public IEnumerator FailedMission()
    {
        yield return new WaitForSeconds(3);
    }

    /// <summary>
    /// Deactivating this object stops Update. Its direct children are switched back on but stay
    /// hidden until this object is activated again.
    /// </summary>
    public void Reset()
    {
        timer = 10f;
        raceTime = 0f;
        waypointCount = 13;
        missionStarted = false;
        finished = false;

        gameObject.SetActive(false);
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(true);
        }
        Advert();
    }

    void Advert()
    {
        AdmobAd.Instance().LoadInterstitialAd();
        Debug.Log("Advert");
    }
}
