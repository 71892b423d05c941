/*
 * Tracks a crab's stun and what happens when it is eaten. ApplyHit first takes away a worn shell;
 * without one it shrinks the crab, empties its stomach and stuns it, and Update counts the stun
 * down. Through IInteractable, a crab at least DifferenceInSizeToEatOtherCrab larger can eat an
 * unstunned one. StartInteraction runs MoveToCrab, which disables the victim, slides it into the
 * eater's mouth, clears the eater's interaction, feeds the size it captured to the eater's stomach
 * and destroys the victim after a shrink tween.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Pixelplacement;

public class Crab : MonoBehaviour, IInteractable
{
	const float EAT_TWEEN_LENGTH = 0.4f;
    /// <summary>
    /// Each list holds the objects now blocking that ability, and the ability is free only when its
    /// list is empty. Remove takes out one occurrence, so every Add needs a matching Remove with
    /// the same object.
    /// </summary>
    public List<object> BlockingInteraction = new List<object>();
    public List<object> BlockingSpecial = new List<object>();
    public List<object> BlockingMovement = new List<object>();

    public bool BeingEaten = false;

    bool stunned = false;
    public bool Stunned
    {
        get
        {
            return stunned;
        }
        set
        {
            stunned = value;
            // Every assignment is passed to the child CrabAnimator, including the false that
            // Update sets when time runs out.
            GetComponentInChildren<CrabAnimator>().SetStunned( value );
        }
    }
    public float StunnedTime { get; set; }

    public Shell Shell;

    Size mSize;
    Stomach mStomach;
    Transform mTransform;
    void Awake()
    {
        mSize = GetComponent<Size>();
        mStomach = GetComponent<Stomach>();
        mTransform = transform;
    }

    void Update()
    {
        if( Stunned )
        {
            // The stun clears on the first frame the time left reaches zero. For example, a 2 s
            // stun at 0.5 s per frame clears on the fourth frame.
            StunnedTime -= Time.deltaTime;
            Stunned = (StunnedTime > 0);
        }
    }

    /// <summary>
    /// Called in OnTriggerEnter from Bullet
    /// </summary>
    public void ApplyHit()
    {
        // A crab that is already stunned ignores further hits, so this path cannot extend a stun.
        if( !Stunned )
        {
            if( Shell != null ) //If wearing shell, take shell away (destroy it)
            {
                Shell.DetachAndDestroy();
            }
            else //otherwise, stun, remove food from stomach and reduce size
            {
                // A hit never takes size below 1; a size-1 crab is still emptied and stunned.
                if( mSize.Value > 1 )
                {
                    --mSize.Value;
                }
                mStomach.AmountInStomach = 0;
                Stunned = true;
                StunnedTime = PlayerConfig.instance.StunDuration;

                Instantiate(AudioConfig.instance.StunnedSFXprefab);
            }
        }

    }

	/// <summary>
	/// Unlike ApplyHit, this ignores shell, size and stomach, and it restarts an active stun at the
	/// full duration.
	/// </summary>
	public void ApplyStun()
	{
		Stunned = true;
		StunnedTime = PlayerConfig.instance.StunDuration;

		Instantiate(AudioConfig.instance.StunnedSFXprefab);
	}

    public void SetBlockingAllObject( object blocker, bool add )
    {
        if( add )
        {
            BlockingInteraction.Add( blocker );
            BlockingSpecial.Add( blocker );
            BlockingMovement.Add( blocker );
        }
        else
        {
            BlockingInteraction.Remove( blocker );
            BlockingSpecial.Remove( blocker );
            BlockingMovement.Remove( blocker );
        }
    }

    void SetLayer( string layer )
    {
        gameObject.layer = LayerMask.NameToLayer( layer );
    }

    #region IInteractable
    public bool CanInteract( GameObject interactor )
    {
        var otherSize = interactor.GetComponent<Size>();
        // For example, with a difference of 2, a size-3 crab can be eaten only by an interactor of
        // size 5 or more. An interactor without a Size is refused.
        if( (!Stunned) && otherSize != null && ( otherSize.Value >= (mSize.Value + PlayerConfig.instance.DifferenceInSizeToEatOtherCrab) ) ) //opponent is big enough to eat
        {
            return true;
        }
        return false;
    }

    public IInteractable StartInteraction( GameObject interactor ) //called when this is being eaten
    {
        // The interactor is expected to carry a Crab, whose mouth MoveToCrab targets.
        StartCoroutine( MoveToCrab( interactor.GetComponent<Crab>() ) );
        return this;
    }

    public bool ContinueInteraction( GameObject interactor ) //should return true to remain being eaten, false to stop being eaten
    {
        return !BeingEaten;
    }

    public void CancelInteraction( GameObject interactor ) //called when crab is taking Damage
    {
        BeingEaten = false;
    }
    #endregion //IInteractable

    public Transform GetTransform()
    {
        return mTransform;
    }

    IEnumerator MoveToCrab( Crab crab )
    {
        BeingEaten = true;

        // The size is read before anything is disabled, so the eater is fed the size the victim
        // had when eating began.
        float eatenValue = this.GetComponent<Size>().Value;

        MonoBehaviour[] components = this.GetComponentsInChildren<MonoBehaviour>( true );
        // Disables and halts every other child behaviour; this Crab stays enabled because it is
        // running this coroutine.
        foreach( MonoBehaviour comp in components )
        {
            if( ( comp.GetType() != typeof( SpriteRenderer ) ) && 
                ( comp.GetType() != typeof( Transform ) ) && 
                comp != this )
            {
                comp.enabled = false;
                comp.StopAllCoroutines();
            }
        }

        this.GetComponent<Collider2D>().enabled = false;

        CrabAnimator targetCrab = crab.GetComponentInChildren<CrabAnimator>( true );
        Stomach targetStomach = crab.GetComponent<Stomach>();
        SpriteRenderer[] sprites = GetComponentsInChildren<SpriteRenderer>();
        foreach( SpriteRenderer sprite in sprites )
        {
            sprite.sortingLayerName = MapConfig.instance.m_FoodEatingLayer;
        }
        Transform targetTransform = targetCrab.MouthTransform;

        float timePassed = 0;
        Vector3 startPos = this.transform.position;
        // Lerps toward the mouth's current position, so the victim follows a moving eater; at 0.2
        // s into the 0.4 s tween it is halfway. The loop ends early if the eater's animator is
        // gone.
        while( timePassed < EAT_TWEEN_LENGTH && targetCrab != null )
        {
            timePassed += Time.deltaTime;

             this.transform.position = Vector3.Lerp( startPos, targetTransform.position, timePassed / EAT_TWEEN_LENGTH );
		
            yield return null;
        }

        // The eater's interaction is released only if the eater still exists.
        if( crab != null )
        {
            crab.GetComponent<UnitInteractionHandler>().ClearInteraction( this );
        }
        BeingEaten = false;

        OnReachedMouth( eatenValue, targetStomach, targetCrab );
    }

    void OnReachedMouth( float value, Stomach targetStomach, CrabAnimator targetCrab )
    {
        // The victim is parented to the mouth so it follows the eater while it scales to zero over
        // 0.4 s, and it is destroyed when that time is up.
        this.enabled = false;
        if( targetStomach != null )
        {
            targetStomach.Feed( value );
        }
        if( targetCrab != null )
        {
            targetCrab.OnCrabReachedMouth();
            transform.parent = targetCrab.MouthTransform;
        }

        Instantiate( AudioConfig.instance.EatenSFXprefab );

        Tween.LocalScale( transform, Vector3.zero, EAT_TWEEN_LENGTH, 0 );
        Destroy( gameObject, EAT_TWEEN_LENGTH );
        BeingEaten = false;
    }
}
