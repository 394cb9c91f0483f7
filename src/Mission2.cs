/*
 * Runs the "Cops Most Wanted" survival mission: while active, it feeds the player's position into
 * lastPlayerSighting every frame and counts the time survived. When the player's health drops
 * below zero, it stops, keeps the longest survival time in Mission2Best, slows time to half, and
 * shows the game-over panel with this time and the best time. Reset zeroes the timer, deactivates
 * the object, and loads an ad.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

public class Mission2 : MonoBehaviour {

    DonePlayerHealth playerHealth;
    public DoneLastPlayerSighting lastPlayerSighting;
    public GameObject player;

    public GameObject gamePanel;
    public GameObject gameOverPanel;
    public GameObject missionPanel;
    public GameObject playerControlsPanel;
    public GameObject VehicleControlsPanel;


    public bool missionStarted;
    public bool missionFailed;
    public static bool finished;

    public float timer;

    public Text missionHeader;
    public Text missionText;
    public Text time;
    public Text bestTime;
    public Text endTime;
    public Text endBestTime;
    public Text missionCompleteHeader;
    public Text missionCompleteText;





    // Use this for initialization
    void Start () {
        Debug.Log("On Start : Starting Mission 2 Most Wanted");
        player = GameObject.FindGameObjectWithTag("Player");
        playerHealth = player.GetComponent<DonePlayerHealth>();

        timer = 0;
        // A missing best defaults to 0, because here the stored best is the longest time and any
        // run beats 0.
        if (!PlayerPrefs.HasKey("Mission2Best")) PlayerPrefs.SetFloat("Mission2Best", 0f);

        if (!PlayerPrefs.HasKey("Mission2Best"))
        {
            PlayerPrefs.SetFloat("Mission2Best", 10000);
            bestTime.text = "Best: --:--";
        }
        else if(PlayerPrefs.GetFloat("Mission2Best") < 9999)
        {
            // e.g. a best of 75 s displays "Best: 01:15".
            TimeSpan t1 = TimeSpan.FromSeconds(PlayerPrefs.GetFloat("Mission2Best"));
            string bestTimeFormatted = string.Format("{0:00}:{1:00}", t1.Minutes, t1.Seconds);
            bestTime.text = "Best: " + bestTimeFormatted;
        }
        else
        {
            bestTime.text = "Best: --:--";
        }

        StartMission();

    }
	
	// Update is called once per frame
	void Update () {

        if (missionStarted)
        {
            // The sighting is overwritten every frame, so it always holds the player's current
            // position while the mission runs.
            lastPlayerSighting.position = player.transform.position;

            // Health of exactly 0 still counts as alive here; the end branch needs a negative
            // value.
            if (playerHealth.health >= 0)
            {
                timer = timer + 1 * Time.deltaTime;
                TimeSpan t = TimeSpan.FromSeconds(timer);
                string timerFormatted = string.Format("{0:00}:{1:00}", t.Minutes, t.Seconds);
                time.text = timerFormatted;
            }
            
            else
            {
                missionStarted = false;

                
                Debug.Log("Race2 finished");


                // Higher is better for survival, so a longer run replaces the stored best.
                if (timer > PlayerPrefs.GetFloat("Mission2Best"))
                {
                    PlayerPrefs.SetFloat("Mission2Best", timer);
                }
                

                Time.timeScale = 0.5f;
                gamePanel.SetActive(false);
                missionPanel.SetActive(false);
                playerControlsPanel.SetActive(false);
                VehicleControlsPanel.SetActive(false);

                gameOverPanel.SetActive(true);

                TimeSpan t = TimeSpan.FromSeconds(timer);
                string timeFormatted = string.Format("{0:00}:{1:00}", t.Minutes, t.Seconds);
                endTime.text = "This Time: " + timeFormatted;


                TimeSpan t1 = TimeSpan.FromSeconds(PlayerPrefs.GetFloat("Mission2Best"));
                string bestTimeFormatted = string.Format("{0:00}:{1:00}", t1.Minutes, t1.Seconds);
                endBestTime.text = "Best Time: " + bestTimeFormatted;

                missionCompleteHeader.text = "Mission Over";
                missionCompleteHeader.color = Color.green;
                missionCompleteText.text = "You Lasted: " + timeFormatted;

                // At half timeScale, deltaTime is also halved, so this alpha step is 0.1 times the
                // real frame time.
                gameOverPanel.GetComponent<CanvasGroup>().alpha += 0.2f * Time.deltaTime;


               
            }
        }
    }

    public void StartMission()
    {

        missionStarted = true;

        missionHeader.text = "Cops Most Wanted";
        missionText.text = "kill or be killed!!";
    }

    public IEnumerator FailedMission() 
    {
        

        yield return new WaitForSeconds(3);


    }

    /// <summary>
    /// Reset leaves playerHealth and lastPlayerSighting as they are; the next StartMission only
    /// sets the flag and the texts.
    /// </summary>
    public void Reset()
    {
        timer = 0;
        missionStarted = false;
        finished = false;
        gameObject.SetActive(false);
        Advert();
    }

    void Advert()
    {

        AdmobAd.Instance().LoadInterstitialAd();

        Debug.Log("Advert");

    }

}
