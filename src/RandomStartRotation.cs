/*
 * Gives the object a random Z rotation from 0 to 360 degrees on Start.
 */
using UnityEngine;

public class RandomStartRotation : MonoBehaviour
{
    void Start ()
    {
        transform.localRotation = Quaternion.Euler(0f, 0f, Random.value * 360f);
    }
}
