/*
 * Runs a play session: Start resets the shared static state, reads saved money and begins spawning
 * police at rotating points once per second up to a cap. EnterVehicle and ExitVehicle swap
 * cameras, control panels, the "Player" tag and currentTarget between the walking player and the
 * static vehicle, so the two calls must alternate. Update watches the static gameOver flag to end
 * the game once, while Pause, UnPause, Retry and Quit change the time scale or load scenes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{
    public GameObject player, vehicleCamera, playerCamera;

    public static GameObject vehicle;

    public GameObject enterVehicleButton;

    public GameObject vehicleSelected;

    public static GameObject currentTarget;

    public GameObject vehicleControls, playerControls;

    public GameObject gameOverPanel;

    public GameObject pausePanel;

    public static bool gameOver;

    public bool gameEnding;

    public static bool acceleratorOn;

    public static bool inVehicle;

    public static int money;

    public Text moneyText;

    GameObject policeClone;

    public GameObject policePrefab;

    public Transform[] characterSpawn;


    public int currentSpawn;

    /// <summary>
    /// This is static, so Start resets it and each scene load spawns its own police.
    /// </summary>
    public static float spawnCount;

    public GameObject enterVehicleBtn;

    public float maxSpawn = 15;

    private Vector3 characterHidePosition = new Vector3 (0, -10, 0);



    void Start()
    {
        QualitySettings.SetQualityLevel(0);
        // Time scale carries over between scene loads, so this undoes the zero set by EndGame or
        // Pause when Retry reloads the scene.
        Time.timeScale = 1;
        gameEnding = false;
        gameOver = false;
        money = PlayerPrefs.GetInt("Money");
        inVehicle = false;
        currentTarget = player;
        currentSpawn = 0;
        spawnCount = 0;

        StartCoroutine("SpawnCharacter");
    }

    void Update()
    {
        // Loads build index 0 on any frame the key is held.
        if (Input.GetKey("escape"))
        {
            Application.LoadLevel(0);
        }
        vehicleSelected = vehicle;

        if (gameOver)
        {
            EndGame();
        }

    }

    void FixedUpdate()
    {
        // Re-read from saved prefs every physics step, so the displayed amount follows whatever
        // value was last saved.
        money = PlayerPrefs.GetInt ("Money");
        moneyText.text = "" + money;
    }

    public void EnterVehicle()
    {
        inVehicle = true;
        player.tag = "Untagged";

		// The player stays active but is parked below the ground at the hide position; ExitVehicle
		// moves it back beside the vehicle.
		player.transform.position = characterHidePosition;

        playerCamera.SetActive(false);
        vehicleCamera.SetActive(true);

        // The static vehicle must already be set here, or these component lookups throw.
        vehicle.GetComponent<RCCCarControllerV2>().enabled = true;
        vehicle.GetComponent<RCCCarControllerV2>().KillOrStartEngine(1);

        vehicleCamera.GetComponent<RCCCarCamera>().playerCar = vehicle.transform;
        // A vehicle flagged as neither car nor truck keeps whatever distance and height the camera
        // last had.
        if (vehicle.GetComponent<VehicleScript>().isCar)
        {
            vehicleCamera.GetComponent<RCCCarCamera>().distance = 6.8f;
            vehicleCamera.GetComponent<RCCCarCamera>().height = 2.5f;
            vehicleCamera.GetComponent<RCCCarCamera>().heightOffset = 1.2f;
        }
        else if (vehicle.GetComponent<VehicleScript>().isTruck)
        {
            vehicleCamera.GetComponent<RCCCarCamera>().distance = 10;
            vehicleCamera.GetComponent<RCCCarCamera>().height = 6;
            vehicleCamera.GetComponent<RCCCarCamera>().heightOffset = 3;
        }
        playerControls.SetActive(false);
        vehicleControls.SetActive(true);

        // Moving the "Player" tag onto the vehicle lets tag-based lookups follow whatever is
        // currently being controlled.
        vehicle.tag = "Player";
        currentTarget = vehicle;

        vehicle.AddComponent<RaceCarScript>();
    }

    public void ExitVehicle()
    {
        inVehicle = false;
        player.SetActive(true);

        

        player.tag = "Player";

        playerCamera.SetActive(true);
        vehicleCamera.SetActive(false);

        // The door point is read and the engine stopped before vehicle is set to null below;
        // moving these after that line would throw.
        Vector3 exitPosition = vehicle.transform.FindChild("DoorSpawn").position;
        player.transform.position = exitPosition;

        playerControls.SetActive(true);
        vehicleControls.SetActive(false);

        vehicle.GetComponent<RCCCarControllerV2>().KillOrStartEngine(0);

        vehicle.tag = "Vehicle";

        currentTarget = player;

        // Removes the component added by EnterVehicle, so repeated enter and exit cycles do not
        // stack copies.
        Destroy(vehicle.GetComponent<RaceCarScript>());

        vehicle = null;

        enterVehicleBtn.SetActive(false);
    }

    public void Accelerate()
    {
    }

    public void NotAccelerateCar()
    {
    }

    public void Braking()
    {
    }

    public void NotBraking()
    {
    }

    public void BrakingReset()
    {
    }

    public void EndGame()
    {
        // Update calls this on every frame while gameOver is true; this guard makes the panel and
        // the ad request happen only once.
        if (!gameEnding)
        {
            gameEnding = true;
            Time.timeScale = 0;
            gameOverPanel.SetActive(true);

			Advert();

        }
    }

    public void Quit()
    {
        Application.LoadLevel("Title");

		Advert();
    }

    public void Retry()
    {
        Application.LoadLevel(Application.loadedLevel);
    }

    public void Pause()
    {
        Time.timeScale = 0;
        pausePanel.SetActive(true);
    }

    public void UnPause()
    {
        Time.timeScale = 1;
        pausePanel.SetActive(false);
    }

    private void Advert()
    {
        AdmobAd.Instance().LoadInterstitialAd();

        Debug.Log ("Advert");
    }


    IEnumerator SpawnCharacter()
    {
        // Each run spawns one clone, advances the spawn index round-robin, waits and starts a
        // fresh run; with three points the order is 0, 1, 2, 0, and the chain stops once
        // spawnCount reaches maxSpawn.
        if (spawnCount < maxSpawn) 
        {
            policeClone = Instantiate (policePrefab, characterSpawn [currentSpawn].position, Quaternion.identity) as GameObject;
            spawnCount++;

            if (currentSpawn == characterSpawn.Length - 1) 
            {
                currentSpawn = 0;
            } 
            else 
            {
                currentSpawn++;
            }

            // This wait uses scaled time, so spawning halts while Pause or EndGame hold the time
            // scale at zero.
            yield return new WaitForSeconds (1f);

            StartCoroutine ("SpawnCharacter");
        }
    }
}
