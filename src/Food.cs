/*
 * Makes an object edible by any interactor with a larger Size. Starting the interaction disables
 * its hitboxes, strips its physics and runs a coroutine that pulls it to the crab's mouth. On
 * arrival it feeds the crab's Stomach, parents itself to the mouth, shrinks to zero and destroys
 * itself. Setting FinishedEating makes ContinueInteraction return false, which ends the
 * interaction.
 */
using UnityEngine;
using UnityEngine.Rendering;

[RequireComponent(typeof(Size))]
public class Food : MonoBehaviour, IInteractable
{
    public float Value;
    public bool BeingEaten;
    public bool FinishedEating;
    public Color crumbColor1;
    public Color crumbColor2;
    
    private Size mSize;
    private CrabAnimator mTargetCrab;
    private Stomach mTargetStomach;
    private Transform mTransform;

    /// <summary>
    /// These are the flight time to the mouth, the distance that counts as arrival, and the length
    /// of the shrink before destruction.
    /// </summary>
    const float MOVE_TO_MOUTH_DURATION = 0.3f;
    const float REACHED_MOUTH_DISTANCE = .25f;
    const float EAT_TWEEN_LENGTH = 0.4f;

    private void Awake()
    {
        mSize = GetComponent<Size>();
        mTransform = transform;
    }

    /// <summary>
    /// Stops MoveToCrab from launching a second flight coroutine.
    /// </summary>
    private bool doingCoroutine = false;
    
    private Crab mCrab;

    /// <summary>
    /// If the food is destroyed while tied to a crab, for example after the delayed Destroy, the
    /// crab's current interaction is cleared.
    /// </summary>
    private void OnDestroy()
    {
        if (mCrab != null)
        {
            mCrab.GetComponent<UnitInteractionHandler>().ClearInteraction(this);
        }
    }
    
    public bool CanInteract(GameObject interactor)
    {
        if (BeingEaten)
        {
            return false;
        }
        
        Size interactorSize = interactor.GetComponent<Size>();
        // Only strictly larger interactors can eat, so equal sizes are refused; an interactor
        // without a Size is refused too.
        return interactorSize != null && mSize.Value < interactorSize.Value;
    }

    public IInteractable StartInteraction(GameObject interactor)
    {
        BeingEaten = true;

        foreach (var hitbox in GetComponentsInChildren<NeutralHitbox>())
        {
            hitbox.GetComponent<Collider2D>().enabled = false;
        }
        
        Rigidbody2D rigid = GetComponent<Rigidbody2D>();
        if (rigid != null)
        {
            Destroy(rigid);
        }
        
        Collider2D interactionCollider = GetComponent<Collider2D>();
        if (interactionCollider != null)
        {
            Destroy(interactionCollider);
        }
        MoveToCrab(interactor.GetComponent<Crab>());
        return this;
    }

    public bool ContinueInteraction(GameObject interactor)
    {
        return !FinishedEating;
    }

    public void CancelInteraction(GameObject interactor)
    {
        BeingEaten = false;
    }

    public Transform GetTransform()
    {
        return mTransform;
    }

    private void MoveToCrab(Crab crab)
    {
        mCrab = crab;
        mTargetStomach = crab.GetComponent<Stomach>();
        mTargetCrab = crab.GetComponentInChildren<CrabAnimator>();
        foreach (var sr in GetComponentsInChildren<SpriteRenderer>())
        {
            sr.sortingLayerName = MapConfig.instance.m_FoodEatingLayer;
        }
        if (!doingCoroutine) StartCoroutine(HandleMoveTowardsCrab());
    }

    private void OnReachedMouth()
    {
        // Disabling the component makes the check after the loop in HandleMoveTowardsCrab skip a
        // second OnReachedMouth.
        enabled = false;
        
        if (mTargetStomach != null)
        {
            mTargetStomach.Feed(Value);
        }
        
        mTargetCrab.OnFoodReachedMouth(this);
        
        transform.parent = mTargetCrab.MouthTransform;
        Pixelplacement.Tween.LocalScale(transform, Vector3.zero, EAT_TWEEN_LENGTH,0, null, Pixelplacement.Tween.LoopType.None, null, null, true);
        Destroy(gameObject, EAT_TWEEN_LENGTH);
        // Setting this makes ContinueInteraction return false, so the handler drops the
        // interaction.
        FinishedEating = true;
        Instantiate(AudioConfig.instance.EatSFXprefab);
    }

    System.Collections.IEnumerator HandleMoveTowardsCrab()
    {
        doingCoroutine = true;
        float timePassed = 0;
        var startPos = transform.position;
        // The lerp runs from 0 to 1 over 0.3 s.
        while (timePassed < MOVE_TO_MOUTH_DURATION)
        {
            timePassed += Time.deltaTime;
            if (mTargetCrab != null)
            {
                // A sort order 20 above the mouth keeps the food drawn in front of it during the
                // flight.
                GetComponentInChildren<SpriteRenderer>().sortingOrder = mTargetCrab.MouthSortOrder + 20;
                // Example: after 0.15 s the food sits halfway between its start and the mouth's
                // current position.
                transform.position = Vector3.Lerp(startPos, mTargetCrab.MouthTransform.position, (timePassed / MOVE_TO_MOUTH_DURATION));
                if (Vector2.Distance(transform.position, mTargetCrab.MouthTransform.position) < REACHED_MOUTH_DISTANCE)
                {
                    OnReachedMouth();
                    yield break;
                }
            }
            yield return null;
        }

        // If the timed loop ends without the distance check firing, arrival is forced here.
        if (mTargetCrab != null && enabled)
        {
            OnReachedMouth();
        }
    }
    
    private void Update()
    {
        
    }
}
