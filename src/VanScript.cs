using UnityEngine;

public class VanScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnCollisionEnter(Collision col)
    {



        if (col.transform.name == "VanEnd")
        {

            Destroy(col.transform.gameObject);
            Mission1.vanEnd = true;
            Level1Manager.vanEnd = true;
            Invoke("Kill", 1f);

        }


    }

    void Kill()
    {

        Destroy(gameObject);

    }
}
