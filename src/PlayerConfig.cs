/*
 * Crab settings for the match, reached through the static instance that Awake sets.
 */
using UnityEngine;

public class PlayerConfig : MonoBehaviour
{
    public static PlayerConfig instance;

    public float StunDuration;
    public float DifferenceInSizeToEatOtherCrab;

    void Awake()
    {
        instance = this;
    }
}
