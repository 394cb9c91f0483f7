/*
 * Each frame this reads the player's health from its DonePlayerHealth component, writes it as
 * rounded text, slides the bar's RectTransform left as health falls, and tints the bar from green
 * through yellow to red. Start caches the bar's starting position, so the bar must begin at its
 * full-health spot.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBar : MonoBehaviour {

    public float speed;
    float cachedY;
    float minXValue;
    float maxXValue;
    public float maxHealth;
    public float coolDown;
    float currenthealth;
    bool onCoolDown;

    [SerializeField]
    public RectTransform healthTransform;

    public Text healthText;
    public Image visualHealth;

    public GameObject player;



    // Use this for initialization
    void Start () {
        cachedY = healthTransform.position.y;
        maxXValue = healthTransform.position.x;
        // Full health sits at the starting x, and empty health sits three quarters of the rect
        // width to the left; e.g. width 200 gives x minus 150.
        minXValue = healthTransform.position.x - (healthTransform.rect.width - ( healthTransform.rect.width / 4f));
        currenthealth = maxHealth;

    }
	
	// Update is called once per frame
	void Update () {

        currenthealth = player.GetComponent<DonePlayerHealth>().health;


        HandleHealth();
    }

    private void HandleHealth()
    {

        if (currenthealth > 0)
        {
            healthText.text = "HEALTH: " + Mathf.RoundToInt(currenthealth);
        }
        else
        {
            healthText.text = "HEALTH: 0";
        }
       

        // Maps health linearly onto that x range; with maxHealth 100, health 50 lands halfway
        // between minXValue and maxXValue.
        float xValue = MapValues(currenthealth, 0, maxHealth, minXValue, maxXValue);
        healthTransform.position = new Vector3(xValue, cachedY);

        if(currenthealth > maxHealth / 2)
        {
            // Above half health, red falls from 200 at half to 0 at full while green stays 200;
            // e.g. 75 of 100 gives red 100.
            visualHealth.color = new Color32((byte)MapValues(currenthealth, maxHealth / 2, maxHealth, 200, 0), 200, 0, 255);
        }
        else
        {
            visualHealth.color = new Color32(255, (byte)MapValues(currenthealth, 0, maxHealth / 2, 0, 200), 0, 255);
        }


    }

    float MapValues(float x, float inMin, float inMax, float outMin, float outMax)
    {
        return (x - inMin) * (outMax - outMin) / (inMax - inMin) + outMin;
    }

}
