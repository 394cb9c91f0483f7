using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.Effects
{
    public class ExplosionPhysicsForce : MonoBehaviour
    {
        //Here's a regular script that will use explosion physics to the attached
        //game objects when the game starts with the force of an explosion.
        //It starts in a coroutine so it can wait a frame for the ParticleSystemMultiplier
        //to work before multiplying the radius and power just like the effect itself.


        public float explosionForce = 4.0f;


        private IEnumerator Start()
        {
            // wait one frame because some explosions instantiate debris which should then
            // be pushed by physics force
            yield return null;

            // The radius and impulse scale with the same multiplier as the particle effect. With a
            // multiplier of 2 the radius is 20 and the impulse is 8.
            float multiplier = GetComponent<ParticleSystemMultiplier>().multiplier;
            float r = 10*multiplier;
            var cols = Physics.OverlapSphere(transform.position, r);
            var rigidbodies = new List<Rigidbody>();
            foreach (var col in cols)
            {
                // A rigidbody with several colliders is listed once, so it gets one impulse rather
                // than one per collider.
                if (col.attachedRigidbody != null && !rigidbodies.Contains(col.attachedRigidbody)) {
                    rigidbodies.Add(col.attachedRigidbody);
                }
            }
            foreach (var rb in rigidbodies)
            {
                rb.AddExplosionForce(explosionForce*multiplier, transform.position, r, 1*multiplier, ForceMode.Impulse);
            }

        }
    }
}
