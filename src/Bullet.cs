/*
 * Removes its own object ten seconds after start or on its first collision, whichever comes first,
 * logging the name of what it hit.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {
	
	void Start () 
    {
        Invoke("Destroy", 10);
	}
	

	void Update () {
	
	}

    void Destroy()
    {
        Destroy(this.gameObject);
    }

    void OnCollisionEnter(Collision col)
    {
        Debug.Log("Hit: " + col.transform.name);
        Destroy();
    }
}
