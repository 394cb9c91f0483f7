using UnityEngine;

namespace UnityStandardAssets.Effects
{
    public class ParticleSystemMultiplier : MonoBehaviour
    {
        //This script simply scales up all the values on the particle system
        //components in the same game object and its children

        public float multiplier = 1;


        void Start ()
        {
            var systems = GetComponentsInChildren<ParticleSystem>();
            foreach (var system in systems)
            {
                system.startSize *= multiplier;
                system.startSpeed *= multiplier;
                // Lifetime scales by the midpoint of multiplier and 1, so a multiplier of 3 gives
                // double the lifetime.
                system.startLifetime *= Mathf.Lerp(multiplier, 1, 0.5f);
                // The system is restarted so the scaled values apply from the first particle.
                system.Clear();
                system.Play();
            }
        }
    }
}
