using UnityEngine;

namespace UnityStandardAssets.Effects
{
    public class ExtinguishableParticleSystem : MonoBehaviour
    {
        //This script will cause a particle system to stop emitting after
        //being told to extinguish
        
        public float multiplier = 1;

        ParticleSystem[] m_Systems;


        void Start ()
        {
            // Systems are gathered once here, so children added after Start keep emitting when
            // Extinguish is called.
            m_Systems = GetComponentsInChildren<ParticleSystem>();
        }


        public void Extinguish()
        {
            foreach (var system in m_Systems)
            {
                system.enableEmission = false;
            }
        }

    }
}
