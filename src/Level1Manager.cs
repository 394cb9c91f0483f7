/*
 * Drives the van-following level: it counts elapsed time, measures the player-to-van distance into
 * a slider that is green only in a middle band, and ends the game if the gap gets too small or too
 * large. Mission text moves through stages held in the static mission1Stage, which InVanTrigger
 * and the static vanEnd flag advance; this class never sets stages 3 or 4 itself. GameOver freezes
 * time, shows the reason, and requests an interstitial ad once.
 */
using UnityEngine;
using UnityEngine.UI;

public class Level1Manager : MonoBehaviour {

    public Text mission1;
    public Text gameOverReason;

    public Slider distanceSlider;
    public Image slider;

    public Transform yellowVan;
    public Transform player;

    public float distance;
    public float actualDistance;

    public bool gameOver;

    public GameObject gameOverPanel;
    public GameObject gamePanel;
    public GameObject missionCompletePanel;

    public GameObject cameraHotel;

    public float timer;
    public bool runningAdvert;

    public static bool vanEnd;

    public GameObject parkArrow;
    public GameObject parkArrow2;

    public static int mission1Stage;
 

    // Use this for initialization
    void Start () {

        mission1.text = "A van leaving the hotel has a familiar driver. Get In The Van and stay close.";
        timer = 0;
        runningAdvert = false;
        vanEnd = false;
        mission1Stage = 0;
        Time.timeScale = 1.0f;
        
    }
	
	// Update is called once per frame
	void Update () {

        if (!gameOver)
        {
            // The timer only advances while the game is not over.
            timer = timer + 1 * Time.deltaTime;

            if (yellowVan)
            {
                distance = Vector3.Distance(yellowVan.position, player.position);

                // Subtracting 25 shifts the raw gap so the slider reads 0 at 25 units apart; e.g.
                // a raw distance of 60 shows 35, which is inside the green band.
                actualDistance = distance - 25;

                distanceSlider.value = actualDistance;

                // Green applies only for an adjusted gap of 25 to 75, i.e. a raw distance of 50 to
                // 100.
                if (actualDistance < 25 || actualDistance > 75)
                {
                    slider.color = Color.red;
                }
                else
                {
                    slider.color = Color.green;
                }

                // Failure comes at an adjusted gap of 0 or less or 100 or more, i.e. a raw
                // distance of 25 or less or 125 or more.
                if (actualDistance <= 0 || actualDistance >= 100)
                {
                    GameOver();
                }
            }

        }
       

        if(timer > 7)
        {
            gamePanel.SetActive(true);
            Destroy(cameraHotel);
        }

        // vanEnd must be set while in stage 1; advancing to stage 2 inside this block makes it run
        // only once.
        if(vanEnd == true && mission1Stage == 1)
        {
            mission1.text = "Park the van at the area shown and enter the shipping yard.";
            parkArrow.SetActive(true);
            mission1Stage = 2;
        }

        if(mission1Stage == 3)
        {
            mission1.text = "Shoot the driver, take the money and drive the van back the hotel.";
            parkArrow.SetActive(false);
            parkArrow2.SetActive(true);
        }
        if(mission1Stage == 4)
        {
            mission1.text = "Mission Complete";
            parkArrow2.SetActive(false);
            missionCompletePanel.SetActive(true);

            // timeScale 0 freezes the scene behind the completion panel.
            Time.timeScale = 0.0f;
        }

    }

    public void InVanTrigger()
    {
        mission1.text = "Stay close but not too close";
        mission1Stage = 1;
    }

    void GameOver()
    {
        gameOver = true;
        Time.timeScale = 0;
        gameOverPanel.SetActive(true);

        Debug.Log("Gameover");
        // A raw distance below 50 can only come from the too-close limit (25 or less), so the
        // message picks that reason; otherwise the player fell behind.
        if (distance < 50)
        {
            gameOverReason.text = "You got too close and spooked the driver!";
        }
        else
        {
            gameOverReason.text = "You lost him. Try and keep up!";
        }
        
        // runningAdvert stops a repeated GameOver call from loading a second ad.
        if(runningAdvert == false)
        {
            Debug.Log("runningAd");
            runningAdvert = true;
            Advert();
        }
       
    }

    void Advert()
    {
        
        AdmobAd.Instance().LoadInterstitialAd();

        Debug.Log("Advert");
       
    }

}
