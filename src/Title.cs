/*
 * Title screen logic: on start it seeds missing PlayerPrefs keys (GraphicLevel 0, Money 100),
 * applies the saved quality level and shows the money total. The graphics buttons set the quality,
 * save it and disable only the button for the active level, so Start and the three setters leave
 * the buttons in the same state. The panel methods play named animator states, and the level
 * methods load a scene and then request an interstitial advert.
 */
using UnityEngine;
using UnityEngine.UI;

public class Title : MonoBehaviour {

    public Animator graphicsPanelAnim, missionsPanelAnim;

    public Button graphicLow, graphicMed, graphicHigh;
    public Text moneyText;

	// Use this for initialization
	void Start () {
        if (!PlayerPrefs.HasKey("GraphicLevel"))
        {
            PlayerPrefs.SetInt("GraphicLevel", 0);
        }


        // Only the stored values 0, 1 and 3 match a branch; any other value leaves the current
        // quality unchanged and all three buttons enabled.
        if (PlayerPrefs.GetInt("GraphicLevel") == 0)
        {
            graphicLow.interactable = false;
            QualitySettings.SetQualityLevel(0);
        }
        else if (PlayerPrefs.GetInt("GraphicLevel") == 1)
        {
            graphicMed.interactable = false;
            QualitySettings.SetQualityLevel(1);
        }
        else if (PlayerPrefs.GetInt("GraphicLevel") == 3)
        {
            graphicHigh.interactable = false;
            QualitySettings.SetQualityLevel(3);
        }

        if (!PlayerPrefs.HasKey("Money"))
        {
            PlayerPrefs.SetInt("Money", 100);
        }

        // Shows the saved total; VehicleCollider rewrites the same "Money" key whenever a money
        // pickup is collected.
        moneyText.text = "" + PlayerPrefs.GetInt("Money");
	
	}
	
	// Update is called once per frame
	void Update () {

        

	}

    public void Play()
    {

        // Loads the scene at build index 1; the load is not immediate, so Advert below still runs
        // in this call.
        Application.LoadLevel(1);
        Advert();
        

    }

    public void GraphicsIn()
    {

        graphicsPanelAnim.Play("GraphicsIn");

    }

    public void GraphicsOut()
    {

        graphicsPanelAnim.Play("GraphicsOut");

    }

    public void MissionsIn()
    {

        missionsPanelAnim.Play("MissionsIn");

    }

    public void MissionsOut()
    {

        missionsPanelAnim.Play("MissionsOut");

    }

    public void GraphicsLow()
    {

        QualitySettings.SetQualityLevel(0);
        PlayerPrefs.SetInt("GraphicLevel", 0);
        graphicLow.interactable = false;
        graphicMed.interactable = true;
        graphicHigh.interactable = true;

    }

    public void GraphicsMed()
    {

        QualitySettings.SetQualityLevel(1);
        PlayerPrefs.SetInt("GraphicLevel", 1);
        graphicLow.interactable = true;
        graphicMed.interactable = false;
        graphicHigh.interactable = true;

    }

    public void GraphicsHigh()
    {

        QualitySettings.SetQualityLevel(3);
        PlayerPrefs.SetInt("GraphicLevel", 3);
        graphicLow.interactable = true;
        graphicMed.interactable = true;
        graphicHigh.interactable = false;

    }

    public void Level1()
    {

        Application.LoadLevel("Mission1New");
        Advert();

    }

    public void Level2()
    {

        Application.LoadLevel("Mission2New");
        Advert();

    }

    private void Advert()
    {

        AdmobAd.Instance().LoadInterstitialAd();
        Debug.Log("Advert");
    }
}
