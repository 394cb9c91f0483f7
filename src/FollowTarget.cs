using UnityEngine;

/// <summary>
/// Base of the camera rigs: each LateUpdate it hands the frame's time to Follow while a target is set.
/// </summary>
public abstract class FollowTarget : MonoBehaviour
{
    public Transform target;

    protected virtual void Start()
    {
    }

    void LateUpdate()
    {
        if (target != null)
        {
            Follow(Time.deltaTime);
        }
    }

    protected abstract void Follow(float deltaTime);
}
