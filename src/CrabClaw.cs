/*
 * Eases a claw's local position and rotation toward an optional world-space target given by
 * SetTarget. Without a target it returns to the pose it had at Awake. The position target is
 * clamped to m_MaxLocalDistance from that start position, in parent space.
 */
using UnityEngine;

public class CrabClaw : MonoBehaviour
{
    public float m_MaxLocalDistance;
    public float m_MoveSpeed;

    /// <summary>
    /// The initial local x,y, which is added to the target point when aiming the rotation.
    /// </summary>
    private Vector2 m_Offset;
    private Vector2 mTarget;
    private bool mHasTarget;
    private Vector3 mStartPosition;
    private Vector3 mStartRotation;

    private void Awake()
    {
        mStartPosition = transform.localPosition;
        mStartRotation = transform.rotation.eulerAngles;
        m_Offset = new Vector2(transform.localPosition.x, transform.localPosition.y);
    }

    void LateUpdate()
    {
        Vector3 target = DetermineTarget();
        // The lerp factor is capped at 1, so a long frame or a high m_MoveSpeed cannot push the
        // claw past the target.
        transform.localPosition = Vector3.Lerp(transform.localPosition, target, Mathf.Min(1f, Time.deltaTime * m_MoveSpeed));
        transform.rotation = Quaternion.Slerp(transform.rotation, DetermineRotation(), Time.deltaTime * m_MoveSpeed);
    }

    public void SetTarget(Vector2 target, bool isTarget)
    {
        mTarget = target;
        mHasTarget = isTarget;
    }

    Vector3 DetermineTarget()
    {
        if (!mHasTarget)
        {
            return mStartPosition;
        }

        Vector3 globalPos = mTarget;
        Vector3 localTarget = transform.parent.InverseTransformPoint(globalPos);
        float dist = Vector3.Distance(localTarget, mStartPosition);
        // Example: with max 2 and a target 4 units away, percent is 0.5 and the claw lands 2 units
        // out; a nearer target gives percent 1 and is reached exactly.
        float percent = Mathf.Min(1f, m_MaxLocalDistance / dist);
        return Vector3.Lerp(mStartPosition, localTarget, percent);
    }

    Quaternion DetermineRotation()
    {
        if (!mHasTarget)
        {
            return Quaternion.Euler(mStartRotation);
        }

        var look = mHasTarget ? mTarget + m_Offset : new Vector2(transform.position.x, transform.position.y) + Vector2.down;
        var pos = transform.position;
        Vector3 direction = (new Vector3(look.x, look.y) - pos).normalized;
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        return Quaternion.AngleAxis(angle, Vector3.forward);
    }
}
