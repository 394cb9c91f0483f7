// Stand-in for the car controller package's controller: the engine state that GameManager starts and kills. Driving is not simulated.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
    public bool engineRunning;

    public void KillOrStartEngine(int state)
    {
        engineRunning = state == 1;
    }
}
