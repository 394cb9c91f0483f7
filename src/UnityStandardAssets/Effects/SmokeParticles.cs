/*
 * On start, picks one clip from extinguishSounds at random and plays it on this object's
 * AudioSource; the integer Random.Range excludes its upper bound, so any index is valid.
 */
using UnityEngine;

namespace UnityStandardAssets.Effects
{
    public class SmokeParticles : MonoBehaviour
    {
        public AudioClip[] extinguishSounds; 	// Sounds to play upon extinguishing the fire 


        void Start()
        {
            GetComponent<AudioSource>().clip = extinguishSounds[Random.Range(0, extinguishSounds.Length)];
            GetComponent<AudioSource>().Play();
        }
    }
}
