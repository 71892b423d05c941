using UnityEngine;

public class ProgressBar : MonoBehaviour
{
    [SerializeField]
    private Transform m_Fill;

    /// <summary>
    /// Scales the fill's x to the progress, clamped to 0..1.
    /// </summary>
    public void SetProgress( float progress )
    {
        Vector3 scale = m_Fill.localScale;
        scale.x = Mathf.Clamp01( progress );
        m_Fill.localScale = scale;
    }
}
