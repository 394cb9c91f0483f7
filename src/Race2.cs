/*
 * Runs an untimed carpark race. Start reads or seeds the Race2Best record and starts the mission.
 * Update counts timer up until the static finished flag is set. It then saves a lower time as the
 * new best and shows the finish panel with this run's time and the best. Reset zeroes the timer,
 * hides this object and re-enables its children.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Race2 : MonoBehaviour
{
	DonePlayerHealth playerHealth;

	public GameObject player, gamePanel, missionFinishPanel, missionPanel, playerControlsPanel, vehicleControlsPanel;
	public bool missionStarted, missionFailed;
	public static bool finished;
	/// <summary>
	/// Elapsed seconds of the current run, counted up from 0.
	/// </summary>
	public float timer;

	public Text missionHeader, missionText, time, bestTime, endTime, endBestTime, missionCompleteHeader, missionCompleteText;

	void Start()
	{
		Debug.Log ("On Start : Starting Multi Storey Race");
		player = GameObject.FindGameObjectWithTag ("Player");
		playerHealth = player.GetComponent<DonePlayerHealth> ();

		timer = 0;
		finished = false;

		if (!PlayerPrefs.HasKey ("Race2Best"))
		{
			// A missing record is seeded with 10000, and stored values of 9999 or more show as
			// --:--.
			PlayerPrefs.SetFloat ("Race2Best", 10000);
			bestTime.text = "Best: --:--";
		} 
		else
		{
			if (PlayerPrefs.GetFloat ("Race2Best") < 9999)
			{
				System.TimeSpan t = System.TimeSpan.FromSeconds(PlayerPrefs.GetFloat ("Race2Best"));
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
				// Counts up in scaled time and shows minutes and seconds only, so 90.7 s shows as
				// 01:30.
				timer += 1f * Time.deltaTime;

				System.TimeSpan t = System.TimeSpan.FromSeconds (timer);
				string displayTime = string.Format ("{0:00}:{1:00}", t.Minutes, t.Seconds);
				time.text = displayTime;
			} 
			else {
				// Clearing missionStarted makes this branch run once, and there is no failure
				// path, so every finish is checked against the record.
				missionStarted = false;
				Debug.Log ("Race2 finished");
				// Only a strictly lower time replaces the record; an equal time leaves it
				// unchanged.
				if (timer < PlayerPrefs.GetFloat("Race2Best"))
				{
					PlayerPrefs.SetFloat ("Race2Best", timer);
				}

				Time.timeScale = 0.5f;
				gamePanel.SetActive (false);
				missionPanel.SetActive (false);
				playerControlsPanel.SetActive (false);
				vehicleControlsPanel.SetActive (false);
				missionFinishPanel.SetActive (true);

				System.TimeSpan t = System.TimeSpan.FromSeconds (timer);
				string displayTime = string.Format ("{0:00}:{1:00}", t.Minutes, t.Seconds);
				endTime.text = "Time: " + displayTime;

				System.TimeSpan t2 = System.TimeSpan.FromSeconds (PlayerPrefs.GetFloat("Race2Best"));
				string displayTime2 = string.Format ("{0:00}:{1:00}", t2.Minutes, t2.Seconds);
				endBestTime.text = "Best: " + displayTime2;

				missionCompleteHeader.text = "Finished";
				missionCompleteHeader.color = Color.green;
				missionCompleteText.text = "Race Time: " + displayTime;

				missionFinishPanel.GetComponent <CanvasGroup> ().alpha += 0.2f * Time.deltaTime;
			}
		}
	}

	public void StartMission()
	{
		missionStarted = true;

		missionHeader.text = "Carpark Race";
		missionText.text = "Get to the top!";
	}

	public IEnumerator FailedMission()
	{
		yield return new WaitForSeconds (3);
	}

	public void Reset()
	{
		// Start does not run again on reactivation, so Reset restores timer and the flags directly
		// before hiding this object and re-enabling every direct child.
		timer = 0;
		missionStarted = false;
		finished = false;
		gameObject.SetActive (false);

		foreach (Transform child in transform) {
			child.gameObject.SetActive (true);
		}
	}
}
