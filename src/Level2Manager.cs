/*
 * Runs a timed race level: a 20-second countdown is shown as mm:ss. The level fails when the
 * countdown reaches zero or when the static wayPointFail flag is raised, and succeeds when the
 * static mission2Complete flag is set from outside this class. On success it adds 2000 once to the
 * saved "Money" PlayerPrefs value; on failure it freezes time and loads an interstitial ad once.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Level2Manager : MonoBehaviour {

    public Text mission1;
    public Text gameOverReason;

    public Slider distanceSlider;
    public Image slider;

    public Transform player;

    public float distance;
    public float actualDistance;

    public static float raceTimer;
    public Text raceTime;
    public string timerFormatted;

    public bool gameOver;
    public bool gameEnding;
    public static bool wayPointFail;
    bool gameComplete;

    public GameObject gameOverPanel;
    public GameObject gamePanel;
    public GameObject missionCompletePanel;

    public Transform greyCar;
    

    public GameObject cameraHotel;

    public float timer;
    public bool runningAdvert;

    public static bool vanEnd;

    public GameObject parkArrow;
    public GameObject parkArrow2;

    public static bool mission2Complete;
    public static int wayPointCount;

   



    // Use this for initialization
    void Start()
    {
        

        mission1.text = "Race through the waypoints to get to the finish line. REWARD = G$2000";
        timer = 0;
        runningAdvert = false;
        mission2Complete = false;
        Time.timeScale = 1.0f;
        raceTimer = 20;
        wayPointCount = 0;
        wayPointFail = false;
        gameEnding = false;

    }

    // Update is called once per frame
    void Update()
    {

        if (!gameOver)
        {
            timer = timer + 1 * Time.deltaTime;
           
            
        }
        if (timer > 2)
        {
            gamePanel.SetActive(true);
            Destroy(cameraHotel);
        }

        // The countdown runs regardless of gameOver, but once GameOver sets timeScale to 0,
        // deltaTime is 0, so it stops moving.
        raceTimer -= 1 * Time.deltaTime;
        // gameEnding makes the out-of-time branch fire once, even though raceTimer stays at or
        // below zero.
        if (raceTimer <= 0 && !gameEnding)
        {
            gameEnding = true;
            gameOverReason.text = "Out of time. Must go faster";
            GameOver();
        }

        // This runs every frame while the flag stays true; the runningAdvert check inside GameOver
        // keeps the ad load to one.
        if (wayPointFail == true)
        {
            gameOverReason.text = "Did not get all waypoints. Try Again!";
            GameOver();
        }

        TimeSpan t = TimeSpan.FromSeconds(raceTimer);

        // Only minutes and seconds are shown, and TimeSpan.Seconds truncates; e.g. 19.6 s
        // remaining shows 00:19.
        timerFormatted = string.Format("{0:00}:{1:00}", t.Minutes, t.Seconds);

        raceTime.text = timerFormatted; 


        if(mission2Complete == true)
        {
            GameComplete();
        }
        
    }
    

    void GameOver()
    {
        gameOver = true;
        Time.timeScale = 0;
        gameOverPanel.SetActive(true);

        Debug.Log("Gameover");
       
        if (runningAdvert == false)
        {
            Debug.Log("runningAd");
            runningAdvert = true;
            Advert();
        }

    }

    void GameComplete()
    {
        // gameComplete makes the reward and panel happen once, because mission2Complete stays true
        // and Update keeps calling this method.
        if (!gameComplete)
        {
            gameComplete = true;
            mission1.text = "Mission Complete";
            missionCompletePanel.SetActive(true);

            Time.timeScale = 0.0f;

            // GetInt returns 0 when Money was never saved, so the first reward yields 2000.
            int money = PlayerPrefs.GetInt("Money");
            money += 2000;
            PlayerPrefs.SetInt("Money", money);
        }

    }

    void Advert()
    {

        AdmobAd.Instance().LoadInterstitialAd();

        Debug.Log("Advert");

    }

}
