// Stand-in for Unity's built-in components (animator, light, line, particles, audio, camera, sprite, canvas group, nav agent): state only.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public string playing { get; private set; }

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;
        /// <summary>
        /// The trigger stays true until set otherwise, unlike Unity, where a transition consumes
        /// it.
        /// </summary>
        public void SetTrigger(string name) => bools[name] = true;
        public void Play(string stateName) => playing = stateName;
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public class LineRenderer : Component
    {
        Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position)
        {
            if (index >= positions.Length)
            {
                // The array grows on demand, unlike Unity, which needs positionCount set first.
                System.Array.Resize(ref positions, index + 1);
            }
            positions[index] = position;
        }

        public Vector3 GetPosition(int index) => positions[index];
    }

    public class ParticleSystem : Component
    {
        public float startSize = 1f, startSpeed = 1f, startLifetime = 1f;
        public bool enableEmission = true;

        public bool isPlaying { get; private set; }

        public void Clear() { }
        public void Play() => isPlaying = true;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
    }

    public class Camera : Behaviour
    {
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        internal bool hasDestination;
        Vector3 target;

        public Vector3 destination
        {
            get => hasDestination ? target : transform.position;
            set => SetDestination(value);
        }

        public bool SetDestination(Vector3 target)
        {
            this.target = target;
            hasDestination = true;
            // Always succeeds, unlike Unity, which returns false when no path can be requested.
            return true;
        }

        public float remainingDistance => hasDestination ? Vector3.Distance(transform.position, target) : 0f;

        internal void Move(float deltaTime)
        {
            Vector3 to = target - transform.position;
            float dist = to.magnitude, step = speed * deltaTime;
            if (!hasDestination || step <= 0)
            {
                return;
            }
            // Moves straight at the target with no path or obstacles, unlike Unity's navmesh
            // agent.
            transform.position = dist <= step ? target : transform.position + to * (step / dist);
            if (to.x * to.x + to.z * to.z > 1e-8f)
            {
                transform.rotation = Quaternion.LookRotation(new Vector3(to.x, 0, to.z));
            }
        }
    }
}
