// Stand-in for the sample sighting script: where the enemies last saw the player.
using UnityEngine;

public class DoneLastPlayerSighting : MonoBehaviour
{
    public Vector3 position = new Vector3(1000f, 1000f, 1000f);
    public Vector3 resetPosition = new Vector3(1000f, 1000f, 1000f);
}
