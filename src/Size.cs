/*
 * Holds one float size, used in eating comparisons, stomach growth and the shell size range
 * checks.
 */
using UnityEngine;

public class Size : MonoBehaviour {
    public float Value;
}
