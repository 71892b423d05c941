/*
 * Each use pulls every Food with a Rigidbody2D within m_Radius toward the shell. magnetEffect is
 * shown only in frames in which UsePower ran.
 */
using UnityEngine;

public class ShellPowerFoodMagnet : ShellPower
{
    public LayerMask m_LayersToCheck;
    public float m_PullForce;
    public float m_Radius;
    public AnimationCurve m_DistanceCurve;

    public GameObject magnetEffect;
    
    private bool used = false;

    public override void UsePower()
    {
        Collider2D[] cols = Physics2D.OverlapCircleAll(transform.position, m_Radius);
        foreach (Collider2D col in cols)
        {
            if (col.gameObject.GetComponent<Food>() != null && col.gameObject.GetComponent<Rigidbody2D>() != null)
            {
                Vector3 closestPos = col.bounds.ClosestPoint(transform.position);
                Vector3 dir = (transform.position - closestPos).normalized;
                // The pull is the curve read at the normalized distance to the collider's nearest
                // bounds point; for example, 3 units away with radius 6 reads the curve at 0.5.
                float amount = m_DistanceCurve.Evaluate(Vector3.Distance(closestPos, transform.position) / m_Radius) * m_PullForce;
                col.gameObject.GetComponent<Rigidbody2D>().AddForce(amount * dir);
            }
        }
        used = true;
    }

    void LateUpdate()
    {
        if (magnetEffect != null)
            magnetEffect.SetActive(used);
        // Reset after each LateUpdate, so the effect stays active only in frames where the power
        // was used.
        used = false;
    }
};
