/*
 * Inspector values for a patrol point's chance of stopping and how long it stops.
 */
using UnityEngine;

public class PatrolWaypoint : MonoBehaviour {

    public float StopProbability = 0.50f;
    public float StopDuration = 3.0f;       //time to stop
    public float StopDurationVariation = 2.0f;
}
