/*
 * On start, disables any Collider2D and scales the object by NormalizedScale over Duration. It
 * then restores the original scale and re-enables the collider.
 */
using System.Collections;
using UnityEngine;

public class TweenScaleOnEnable : MonoBehaviour
{
    public float Duration;
    public AnimationCurve NormalizedScale;

    private Vector3 mStartScale;

    private IEnumerator Start()
    {
        if (GetComponent<Collider2D>() != null)
        {
            GetComponent<Collider2D>().enabled = false;
        }

        mStartScale = transform.localScale;
        float timePassed = 0f;
        while (timePassed < Duration)
        {
            timePassed += Time.deltaTime;
            // The curve is sampled at elapsed/Duration. The last frame can pass 1, so the final
            // scale is set exactly after the loop.
            transform.localScale = mStartScale * NormalizedScale.Evaluate(timePassed / Duration);
            yield return null;
        }

        transform.localScale = mStartScale;
        if (GetComponent<Collider2D>() != null)
        {
            GetComponent<Collider2D>().enabled = true;
        }
    }
}
