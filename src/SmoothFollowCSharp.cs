/*
 * Moves the camera behind whatever the player currently controls, either on foot or in the vehicle
 * held in GameManager, and eases yaw and height toward the target each frame. The preset in
 * cameraPosition, cycled by CameraPositionChange, is combined with the target kind (player, car or
 * truck) to pick height and distance.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Smooth Follow CSharp")]
public class SmoothFollowCSharp : MonoBehaviour
{
    public Transform target;
    public Transform playerTarget;
    public int cameraPosition;
    public GameObject cameraViewPoint;
    public float distance = 10.0f;
    public float height = 5.0f;
    public float heightOffset = 1.0f;
    public float heightDamping = 2.0f;
    public float rotationDamping = 3.0f;

    // Place the script in the Camera-Control group in the component menu

    void Start()
    {
        cameraPosition = 1;
    }

    void Update()
    {
        if (!playerTarget)
            return;

        if (GameManager.inVehicle == false)
        {
            target = playerTarget;
        }
        else
        {
            target = GameManager.vehicle.transform;
        }

        // Targets are sorted by root name first. Anything else must carry a VehicleScript, and one
        // that is neither car nor truck keeps the previous frame's height and distance.
        if (target.root.name == "Player")
        {

            if (cameraPosition == 1)
            {
                heightOffset = 6;
                height = 0.3f;
                distance = 3;
            }
            else if (cameraPosition == 2)
            {
                height = 25;
                distance = 2f;
            }
            else if (cameraPosition == 3)
            {
                height = 40;
                distance = 2f;
            }
        }

        else if (target.gameObject.GetComponent<VehicleScript>().isCar)
        {
            if (cameraPosition == 1)
            {
                heightOffset = 2;
                height = 2.5f;
                distance = 6;
            }
            else if (cameraPosition == 2)
            {
                height = 25;
                distance = 2f;
            }
            else if (cameraPosition == 3)
            {
                height = 40;
                distance = 2f;
            }
        }
        else if (target.gameObject.GetComponent<VehicleScript>().isTruck)
        {
            if (cameraPosition == 1)
            {
                heightOffset = 4;
                height = 4;
                distance = 10;
            }
            else if (cameraPosition == 2)
            {
                height = 25;
                distance = 2f;
            }
            else if (cameraPosition == 3)
            {
                height = 40;
                distance = 2f;
            }
        }

        float wantedRotationAngle = target.eulerAngles.y;
        float wantedHeight = target.position.y + height;

        // Damping starts from the camera's own yaw and height. With rotationDamping 3 at 60 frames
        // per second the blend factor is 0.05, so the camera closes 5% of the remaining yaw gap
        // each frame; height uses heightDamping the same way.
        float currentRotationAngle = transform.eulerAngles.y;
        float currentHeight = transform.position.y;

        // Damp the rotation around the y-axis
        currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);

        // Damp the height
        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);

        // Convert the angle into a rotation
        Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

        // Set the position of the camera on the x-z plane to:
        // distance meters behind the target
        transform.position = target.position;
        // The position uses the damped yaw, not the target's. With the car preset (distance 6) and
        // yaw 0, the camera sits 6 units along negative z from the target before its height is
        // replaced by the damped value.
        transform.position -= currentRotation * Vector3.forward * distance;

        // Set the height of the camera
        transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);

        // Always look at the target
        transform.LookAt(target);
    }


    /// <summary>
    /// Cycles 1, 2, 3 and back to 1; any other value is left unchanged, and Start sets 1.
    /// </summary>
    public void CameraPositionChange()
    {
        if (cameraPosition == 1)
        {
            cameraPosition = 2;
        }
        else if (cameraPosition == 2)
        {
            cameraPosition = 3;
        }
        else if (cameraPosition == 3)
        {
            cameraPosition = 1;
        }
    }
}
