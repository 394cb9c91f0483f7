using UnityEngine;

public class WaterCollide : MonoBehaviour {



    // Use this for initialization
    void Start()
    {



    }

    // Update is called once per frame
    void Update()
    {



    }

    void OnCollisionEnter(Collision col)
    {


        if (col.transform.root.tag == "Vehicle" || col.transform.root.tag == "Player")
        {

            Debug.Log("WaterHit");
            GameManager.gameOver = true;
        }


    }


}
