// Stand-in for the route follower of the standard assets: it measures how far its object has come along the route.
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    public class WaypointProgressTracker : MonoBehaviour
    {
        public float progressDistance;

        Vector3 lastPosition;

        void Start()
        {
            Reset();
        }

        void Update()
        {
            progressDistance += Vector3.Distance(lastPosition, transform.position);
            lastPosition = transform.position;
        }

        public void Reset()
        {
            progressDistance = 0;
            lastPosition = transform.position;
        }
    }
}

// MiniMap and Mission2 import these namespaces and call nothing in them.
namespace UnityStandardAssets.Vehicles.Car
{
}

namespace UnityStandardAssets.Characters.ThirdPerson
{
}
