using UnityEngine;

public class MoneyScript : MonoBehaviour {

    public int moneyValue;

	// Use this for initialization
	void Start () {

        moneyValue = Random.Range(10, 200);
        
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
