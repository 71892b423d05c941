/*
 * A component whose Start and Update are empty, so it has no behaviour.
 */
using UnityEngine;


public class UnitHealth : MonoBehaviour
{
    void Start()
    {
         
    }

    void Update()
    {
        
    }
}
