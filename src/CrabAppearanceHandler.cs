using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CrabAppearanceHandler : MonoBehaviour
{
    [SerializeField] //These are to be serializeable at variables in the inspecter
    private float m_ChangeSpeedDuration; //Just store all the things like speed here in one place for ease
    [SerializeField]
    private float m_CrabSpeedCutoffForAnimate;
    [SerializeField]
    private AnimationCurve m_SizeCurve;

    [SerializeField]
    private CrabAnimator mCrabAnimator;
    [SerializeField]
    private ProgressBar m_ProgressBar;

    public bool ChangingSize
    {
        get;
        private set;
    }

    bool changingSize = false;

    float mCurrentShownSize;
    Transform mTransform;
    Size mSize;
    Rigidbody2D mRigid;
    Crab mCrab;
    UnitInteractionHandler mInteractionHandler;
    void Awake() //used for any data referencing or internal variable setting that needs to be performed before start
    {
        mTransform = transform;
        mSize = GetComponent<Size>();
        // Shown size starts at the real size, so spawning plays no growth animation.
        mCurrentShownSize = mSize.Value;
        mCrab = GetComponent<Crab>();
        mRigid = GetComponent<Rigidbody2D>();
        mInteractionHandler = GetComponent<UnitInteractionHandler>();
    }

    void Start()
    {
        // The faction value picks the sprite set, so it must index that list.
        int faction = GetComponent<Faction>().Value;
        GetComponentInChildren<CrabSpritesSelector>().SetSprites( faction );
    }


    void OnDestroy()
    {
        // Clears this handler's blocks in case destruction interrupts HandleGrowth.
        mCrab.SetBlockingAllObject(this, false);
    }

    void Update() //called every frame as a part of Unity's Update
    {
        // Runs one size animation at a time, and never while locked in an interaction. A size
        // change made mid-animation is picked up afterwards, because the shown size differs again.
        if( mCurrentShownSize != mSize.Value && !ChangingSize && !mInteractionHandler.LockedInInteraction() )
        {
            StartCoroutine( HandleGrowth( mCurrentShownSize, mSize.Value ) );
        }

        // The move animation needs speed above the cutoff and no stun.
        mCrabAnimator.SetMoving( mRigid.velocity.magnitude > m_CrabSpeedCutoffForAnimate && !mCrab.Stunned );

        if( mInteractionHandler.CurrentInteraction != null && mInteractionHandler.CurrentInteraction.GetTransform() != null )
        {
            mCrabAnimator.SetClawsTarget( mInteractionHandler.CurrentInteraction.GetTransform().position, true );
        }
        else
        {
            mCrabAnimator.SetClawsTarget( Vector2.zero, false );
        }
        m_ProgressBar.SetProgress( this.GetComponent<Stomach>().GetProgressPercent() );
    }

    IEnumerator HandleGrowth( float currentSize, float targetSize )
    {
        if(mCrab.Shell != null) //Detach the shell if the crab grows (shouldn't happen, but if the crab gets bigger somehow then this can happen)
        {
            mCrab.Shell.DetachAndDestroy();
        }
        // Blocks interaction, specials and movement for the whole animation.
        mCrab.SetBlockingAllObject( this, true );
        ChangingSize = true;

        float timePassed = 0;
        if( currentSize > targetSize ) //getting smaller
        {
            Instantiate( AudioConfig.instance.SizeDownSFXprefab );
            mCrabAnimator.SetShrinking( true );
        }
        else
        {
            mCrabAnimator.SetGrowing( true );
            Instantiate( AudioConfig.instance.SizeUpSFXprefab );
        }
        while( timePassed < m_ChangeSpeedDuration )
        {
            timePassed += Time.deltaTime;

            // Scale is lerped between curved end points. With curve values 1 and 1.5, halfway
            // gives 1.25.
            float curvedStartSize = m_SizeCurve.Evaluate( currentSize );
            float curvedTargetSize = m_SizeCurve.Evaluate( targetSize );
            float curveSize = Mathf.Lerp( curvedStartSize, curvedTargetSize, timePassed / m_ChangeSpeedDuration );
            mTransform.localScale = Vector3.one * curveSize;
            yield return null;
        }

        if( currentSize > targetSize ) //getting smaller
        {
            mCrabAnimator.SetShrinking( false );
        }
        else
        {
            mCrabAnimator.SetGrowing( false );
        }

        // The shown size is updated before unblocking, so a size change made meanwhile starts a
        // new run on the next Update.
        mCurrentShownSize = targetSize;
        // Sets the exact final scale, including when a duration of 0 or less skips the loop.
        mTransform.localScale = Vector3.one * m_SizeCurve.Evaluate( targetSize );

        ChangingSize = false;
        mCrab.SetBlockingAllObject( this, false );
    }
}
