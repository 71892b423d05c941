/*
 * Holds the map's width and height, set in the inspector, and shares them through a static
 * instance.
 */
using UnityEngine;

public class MapManager : MonoBehaviour
{
    public static MapManager instance;

    [SerializeField]
    private Vector2 m_MapDimensions;

    void Awake()
    {
        instance = this;
    }

    public Vector2 GetMapDimensions()
    {
        return m_MapDimensions;
    }
}
