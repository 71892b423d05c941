/*
 * Publishes itself as the static instance and each frame backs the camera off along z so that the
 * full map height fits on screen.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class CameraManager : MonoBehaviour
{
    public static CameraManager instance;

    public Camera m_Camera;
    public float m_AspectRatio;
    
    void Awake()
    {
        instance = this;
        UpdateAspectRatio();
    }

    private void Update()
    {
        UpdateAspectRatio();

        // Half the map height divided by tan(half the vertical FOV) is the distance at which that
        // height exactly fills the view.
        float distanceToFit = MapManager.instance.GetMapDimensions().y * 0.5f / Mathf.Tan(m_Camera.fieldOfView * 0.5f * Mathf.Deg2Rad);

        m_Camera.transform.position = new Vector3(0f, 0f, -distanceToFit);
    }

    private void UpdateAspectRatio()
    {
        m_AspectRatio = (float)Screen.width / (float)Screen.height;
    }
}
