using UnityEngine;

public class MapConfig : MonoBehaviour
{
    public static MapConfig instance;

    /// <summary>
    /// Sorting layer given to whatever is being eaten.
    /// </summary>
    public string m_FoodEatingLayer;

    void Awake()
    {
        instance = this;
    }
}
