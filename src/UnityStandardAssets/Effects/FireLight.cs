using UnityEngine;

namespace UnityStandardAssets.Effects
{
    public class FireLight : MonoBehaviour
    {
        //This script is used to flicker a light sporadically and make it
        //follow a small path around its center.
        // This is used for the small flickering background lights as well as fires

        float m_Rnd;
        Light m_Light;
        bool m_Burning = true;


        // Use this for initialization
        void Start()
        {
            // A random offset into the noise field keeps separate lights from flickering in step.
            m_Rnd = Random.value*100;
            m_Light = GetComponent<Light>();
        }


        // Update is called once per frame
        void Update()
        {
            if (m_Burning)
            {
                // Perlin noise stays near 0..1, so intensity stays roughly between 0 and 2.
                m_Light.intensity = 2*Mathf.PerlinNoise(m_Rnd + Time.time, m_Rnd + 1 + Time.time * 1f);
                float cx = Mathf.PerlinNoise(m_Rnd + Time.time*2f, m_Rnd + 1 + Time.time*2f) - 0.5f;
                float cy = Mathf.PerlinNoise(m_Rnd + 2 + Time.time*2f, m_Rnd + 3 + Time.time*2f) - 0.5f;
                float cz = Mathf.PerlinNoise(m_Rnd + 4 + Time.time*2f, m_Rnd + 5 + Time.time*2f) - 0.5f;
                // Each axis moves by -0.5..0.5, so the light wanders in a unit box one unit above
                // its parent.
                transform.localPosition = Vector3.up + new Vector3(cx, cy, cz)*1f;
            }
        }

        public void Extinguish()
        {
            m_Burning = false;
            m_Light.enabled = false;
        }
    }
}
