/*
 * Moves a crab by applying the input as a force scaled by a speed taken from a curve keyed on the
 * crab's Size; the rigidbody's mass comes from a curve the same way. Force is applied only when
 * CanMove holds: the crab is not locked in an interaction, has no movement blockers and is not
 * stunned.
 */
using UnityEngine;
using Rewired;

[RequireComponent(typeof(Rigidbody2D))]
public class CrabMovement : MonoBehaviour
{
    [SerializeField]
    private AnimationCurve m_SpeedBasedOnSize;
    [SerializeField]
    private AnimationCurve m_MassBasedOnSize;
    [SerializeField]
    public float m_Speed;

    public bool CanMove
    {
        get
        {
            return !mInteractionHandler.LockedInInteraction() && mCrab.BlockingMovement.Count == 0 && !mCrab.Stunned;
        }
    }

    Rigidbody2D mRigid;
    UnitInteractionHandler mInteractionHandler;
    Crab mCrab;
    Size mSize;
    void Awake()
    {
        mRigid = GetComponent<Rigidbody2D>();
        mInteractionHandler = GetComponent<UnitInteractionHandler>();
        mCrab = GetComponent<Crab>();
        mSize = GetComponent<Size>();
    }

    void Update ()
    {
        // Mass and speed are re-read from the curves every frame, so a size change takes effect at
        // once.
        GetComponent<Rigidbody2D>().mass = m_MassBasedOnSize.Evaluate( mSize.Value );
        m_Speed = m_SpeedBasedOnSize.Evaluate( mSize.Value );
    }

    public void ApplyMovement( Vector2 input )
    {
        if( CanMove )
        {
            mRigid.AddForce( input * m_Speed, ForceMode2D.Force );
        }
    }
}
