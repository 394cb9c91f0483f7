/*
 * Runs a second timed waypoint race with a 10 second limit and 12 waypoints. Start reads or seeds
 * the Race3Best record and starts the mission. Update counts timer down and raceTime up, and when
 * timer runs out GameOver leads to the time-up panel. Once the static finished flag is set, it
 * shows the result and stores a lower raceTime only if waypointCount is zero or less. Reset
 * restores the counters and loads an interstitial ad.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Race3 : MonoBehaviour
{
	DonePlayerHealth playerHealth;

	public GameObject player, mainCamera, gamePanel, gameOverPanel, missionFinishPanel, missionPanel, playerControlsPanel, vehicleControlsPanel;
	public bool missionStarted, missionFailed;
    public static bool finished;
    /// <summary>
    /// Static and public, so every Race3 shares this countdown.
    /// </summary>
    public static float timer;
    public float raceTime;

	/// <summary>
	/// Start and Reset both set this to 12, and a finish counts as a win only once it is 0 or less.
	/// </summary>
	public static float waypointCount = 12;
	public Text missionHeader, missionText, time, bestTime, endTime, endBestTime, missionCompleteHeader, missionCompleteText, gameOverText1, gameOverText2;

	public float displayWaypointCount;

	void Start()
	{
		Debug.Log ("On Start : Race 3");
		player = GameObject.FindGameObjectWithTag ("Player");
		playerHealth = player.GetComponent<DonePlayerHealth> ();

		timer = 10;
		finished = false;
		raceTime = 0;
		waypointCount = 12;

		if (!PlayerPrefs.HasKey ("Race3Best"))
		{
			// 10000 marks "no record yet", and anything from 9999 up is shown as --:--.
			PlayerPrefs.SetFloat ("Race3Best", 10000);
			bestTime.text = "Best: --:--";
		} 
		else
		{
			if (PlayerPrefs.GetFloat ("Race3Best") < 9999)
			{
				System.TimeSpan t = System.TimeSpan.FromSeconds(PlayerPrefs.GetFloat ("Race3Best"));
				string displayTime = string.Format("{0:00}:{1:00}", t.Minutes, t.Seconds);
				bestTime.text = "Best: " + displayTime;
			} 
			else
			{
				bestTime.text = "Best: --:--";
			}
		}

		StartMission ();
	}

	void Update()
	{
		if (missionStarted) {
			if (!finished) {
				// timer falls from 10 while raceTime rises from 0, both in scaled time.
				timer -= 1f * Time.deltaTime;
				raceTime += 1f * Time.deltaTime;
				displayWaypointCount = waypointCount;

				System.TimeSpan t = System.TimeSpan.FromSeconds (timer);
				string displayTime = string.Format ("{0:00}:{1:00}", t.Minutes, t.Seconds);
				time.text = displayTime;

				// GameOver stops the mission, and the not-started branch then draws the time-up
				// panel on every frame.
				if (timer <= 0) {
					GameOver ();
				}
			} 
			else {
				Debug.Log ("Race 3 finished");
				// Because missionStarted is cleared and finished stays set, this block runs only
				// once.
				missionStarted = false;
				gamePanel.SetActive (false);
				missionPanel.SetActive (false);
				playerControlsPanel.SetActive (false);
				vehicleControlsPanel.SetActive (false);
				missionFinishPanel.SetActive (true);
				Time.timeScale = 0.5f;

				// Any waypoints left mark the race as failed and leave the record untouched.
				if (waypointCount <= 0) {
					// Only a strictly faster run replaces the stored best.
					if (raceTime < PlayerPrefs.GetFloat ("Race3Best")) {
						PlayerPrefs.SetFloat ("Race3Best", raceTime);
					}

					// For example, a raceTime of 62.8 s shows as 01:02.
					System.TimeSpan t = System.TimeSpan.FromSeconds (raceTime);
					string displayTime = string.Format ("{0:00}:{1:00}", t.Minutes, t.Seconds);
					endTime.text = "Time: " + displayTime;

					missionCompleteHeader.text = "Finished";
					missionCompleteHeader.color = Color.green;
					missionCompleteText.text = "Race Time: " + displayTime;
				}
				else {
					endTime.text = "Time: --:--";

					missionCompleteHeader.text = "Failed Race";
					missionCompleteHeader.color = Color.red;
					missionCompleteText.text = "Did not get all waypoints!";
				}


				System.TimeSpan t2 = System.TimeSpan.FromSeconds (PlayerPrefs.GetFloat ("Race3Best"));
				string displayTime2 = string.Format ("{0:00}:{1:00}", t2.Minutes, t2.Seconds);
				endBestTime.text = "Best: " + displayTime2;

				missionFinishPanel.GetComponent <CanvasGroup> ().alpha += 0.2f * Time.deltaTime;
			}
		}
		else {
			// After GameOver this repeats each frame, raising the panel alpha by 0.2 per scaled
			// second.
			if (!finished) {
				gamePanel.SetActive (false);
				missionPanel.SetActive (false);
				playerControlsPanel.SetActive (false);
				vehicleControlsPanel.SetActive (false);
				missionFinishPanel.SetActive (true);

				missionCompleteHeader.text = "Time Up. To Slow!";
				missionCompleteHeader.color = Color.red;
				missionFinishPanel.GetComponent <CanvasGroup> ().alpha += 0.2f * Time.deltaTime;
			}
		}
	}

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

		missionHeader.text = "Street Race 3";
		missionText.text = "Get all waypoints";
	}

	public IEnumerator FailedMission()
	{
		yield return new WaitForSeconds (3);
	}

	public void Reset()
	{
		// Start does not run again when the object comes back, so Reset puts back the starting
		// values, hides this object and re-enables every direct child.
		timer = 10;
		raceTime = 0;
		waypointCount = 12;
		missionStarted = false;
		finished = false;
		gameObject.SetActive (false);

		foreach (Transform child in transform) {
			child.gameObject.SetActive (true);
		}

		Advert ();
	}

	void Advert()
	{
		// Loads an interstitial via the AdmobAd singleton without showing it.
		AdmobAd.Instance().LoadInterstitialAd();
		Debug.Log ("Advert");
	}
}
