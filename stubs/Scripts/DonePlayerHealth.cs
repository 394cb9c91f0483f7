// Stand-in for the sample player health script: the health that enemy fire lowers.
using UnityEngine;

public class DonePlayerHealth : MonoBehaviour
{
    public float health = 100f;
}
