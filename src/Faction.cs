using UnityEngine;

/// <summary>
/// The player's index; it picks the crab's sprite set.
/// </summary>
public class Faction : MonoBehaviour
{
    public int Value;
}
