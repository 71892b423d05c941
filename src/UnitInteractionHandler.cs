/*
 * Drives a crab's interactions. In each frame with no active interaction and no stun, it collects
 * the IInteractable objects overlapping a circle and starts the first one whose CanInteract
 * accepts. While an interaction is active, ContinueInteraction is polled until it returns false.
 * Interactables can also end it early through ClearInteraction.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnitInteractionHandler : MonoBehaviour
{
    [SerializeField]
    private LayerMask m_InteractionLayers;
    [SerializeField]
    private CircleCollider2D m_InteractionArea;

    [SerializeField]
    private List<IInteractable> InteractionTargets;

    private const int INITIAL_COLLIDER_ARRAY_SIZE = 1000;
    /// <summary>
    /// A static buffer shared by every handler; overlaps beyond 1000 are dropped by the
    /// non-allocating query.
    /// </summary>
    private static readonly Collider2D[] sColliders = new Collider2D[INITIAL_COLLIDER_ARRAY_SIZE];

    public IInteractable CurrentInteraction { get; private set; } = null;

    private Crab mCrab;

    private void Awake()
    {
        InteractionTargets = new List<IInteractable>();
        mCrab = GetComponent<Crab>();
    }

    public void AttemptInteract()
    {
        // No new interaction starts while one is running or while the crab's BlockingInteraction
        // collection has entries.
        if (CurrentInteraction != null || mCrab.BlockingInteraction.Count > 0)
        {
            return;
        }
        foreach (var interactable in InteractionTargets)
        {
            if (interactable != null && interactable.CanInteract(gameObject))
            {
                // The value returned by StartInteraction becomes the current interaction; targets
                // are tried in overlap order.
                CurrentInteraction = interactable.StartInteraction(gameObject);
                break;
            }
        }
    }

    internal void ClearInteraction(IInteractable interactable)
    {
        // Clears only when the caller is the current interaction, so a callback from any other
        // object does nothing.
        if (CurrentInteraction == interactable)
        {
            CurrentInteraction = null;
        }
    }

    public void CancelInteraction()
    {
        if (CurrentInteraction != null)
        {
            CurrentInteraction.CancelInteraction(gameObject);
        }
        CurrentInteraction = null;
    }

    public bool LockedInInteraction()
    {
        return CurrentInteraction != null && CurrentInteraction.GetTransform() != null;
    }

    private void Update()
    {
        // The transform check catches destroyed interactables: their interface reference stays
        // non-null, but their Transform compares equal to null.
        if (CurrentInteraction != null && CurrentInteraction.GetTransform() != null)
        {
            HandleInteraction();
        }
        else
        {
            if (!mCrab.Stunned)
            {
                CheckForInteractionTarget();
                AttemptInteract();
            }
        }

    }

    private void OnDestroy()
    {
        CurrentInteraction?.CancelInteraction(gameObject);
    }

    private void HandleInteraction()
    {
        bool stillInteracting = CurrentInteraction.ContinueInteraction(gameObject);
        if (!stillInteracting)
        {
            CurrentInteraction = null;
        }
    }

    private void CheckForInteractionTarget()
    {
        // The radius uses only the x component of the area's world scale; for example, radius 0.5
        // at scale 2 checks 1 unit.
        int numCols = Physics2D.OverlapCircleNonAlloc(m_InteractionArea.transform.position, m_InteractionArea.radius * m_InteractionArea.transform.lossyScale.x, sColliders,
            m_InteractionLayers);
        // The target list is rebuilt on every scan and skips this crab's own object.
        InteractionTargets.Clear();
        for (int i = 0; i < numCols; i++)
        {
            var col = sColliders[i].gameObject;
            if (col != gameObject)
            {
                var interactable = col.GetComponent<IInteractable>();
                if (interactable != null)
                {
                    InteractionTargets.Add(interactable);
                }
            }
        }
    }

}
