using UnityEngine;
using UnityStandardAssets.Vehicles.Car;

public class MiniMap : MonoBehaviour
{

    public GameObject target; 

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 targetPosition = target.transform.position;
        targetPosition.y = 50f;

        transform.position = targetPosition;
    }
}
