/*
 * Keeps the list of player crabs behind a static instance and reports the size of the smallest one
 * still alive.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerManager : MonoBehaviour
{
    public static PlayerManager instance;

    public List<Crab> m_Players = new List<Crab>();

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The smallest size among the players still alive.
    /// </summary>
    public float GetGameSize()
    {
        float smallest = float.MaxValue;
        foreach( Crab player in m_Players )
        {
            // Destroyed crabs compare equal to null and are skipped; with none left,
            // float.MaxValue is returned.
            if( player != null )
            {
                smallest = Mathf.Min( smallest, player.GetComponent<Size>().Value );
            }
        }
        return smallest;
    }
}
