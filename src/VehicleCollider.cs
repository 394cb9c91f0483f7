/*
 * Lets the player claim nearby vehicles and collect money: while on foot, overlapping a
 * "Vehicle"-tagged collider stores its root in GameManager.vehicle and retags that root "Player",
 * and leaving it undoes both. Money pickups add their value to GameManager.money and save it under
 * the "Money" key that the title screen reads.
 */
using UnityEngine;

public class VehicleCollider : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerStay(Collider col)
    {

        if (col.transform.tag == "Vehicle" && !GameManager.inVehicle)
        {

            Debug.Log("Vehicle: " + col.transform.root.name);
            GameManager.vehicle = col.transform.root.gameObject;
            col.transform.root.tag = "Player";

        }

        if (col.transform.name == "Money(Clone)")
        {

            Debug.Log("Monies");
            GameManager.money += col.transform.gameObject.GetComponent<MoneyScript>().moneyValue;
            PlayerPrefs.SetInt("Money", GameManager.money);
            Destroy(col.transform.gameObject);

        }

    }

    void OnTriggerExit(Collider col)
    {

        if (col.transform.root.gameObject == GameManager.vehicle && !GameManager.inVehicle)
        {
            col.transform.root.tag = "Vehicle";
            GameManager.vehicle = null;
        }

    }



}
