/*
 * Empty Start and Update, so attaching this adds no behaviour.
 */
using UnityEngine;

public class BulletAudio : MonoBehaviour {

    void Start()
    {
    }

    void Update()
    {

    }      
}
