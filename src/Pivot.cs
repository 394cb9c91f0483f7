/*
 * A camera rig that, only while the game is not playing, moves to its target and keeps the child
 * camera on the pivot's local z axis; its own Follow override does nothing.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Pivot : FollowTarget
{
    protected Transform cam;
    protected Transform pivot;
    protected Vector3 lastTargetPosition;

    protected virtual void Awake()
    {
        // A Camera must exist under this object, and its parent transform is used as the pivot.
        cam = GetComponentInChildren<Camera>().transform;
        pivot = cam.parent;
    }

    protected override void Start()
    {
        base.Start();
    }

    protected virtual void Update()
    {
        if (!Application.isPlaying)
        {
            if (target != null)
            {
                Follow(999);
                lastTargetPosition = target.position;
            }

            // Reset the x and y coordinates of the camera position:
            if (Mathf.Abs(cam.localPosition.x) > 0.5f || Mathf.Abs(cam.localPosition.y) > 0.5f)
            {
                cam.localPosition = Vector3.Scale(cam.localPosition, Vector3.forward);
            }

            // Scaling by Vector3.forward zeroes local x and y and keeps only z.
            cam.localPosition = Vector3.Scale(cam.localPosition, Vector3.forward);
        }
    }

    protected override void Follow(float deltaTime)
    {

    }
}
