// Stand-in for the car controller package's camera: it keeps behind and above the player's car.
using UnityEngine;

public class RCCCarCamera : MonoBehaviour
{
    public Transform playerCar;
    public float distance = 6f;
    public float height = 2f;
    public float heightOffset = 1f;

    void LateUpdate()
    {
        if (!playerCar)
            return;

        transform.position = playerCar.position - playerCar.forward * distance + Vector3.up * height;
        transform.LookAt(playerCar.position + Vector3.up * heightOffset);
    }
}
