using UnityEngine;

/// <summary>
/// Something a crab can take in its interaction area: food, a smaller crab or a shell.
/// UnitInteractionHandler starts one at a time and polls it until it ends.
/// </summary>
public interface IInteractable
{
    bool CanInteract( GameObject interactor );
    IInteractable StartInteraction( GameObject interactor );
    bool ContinueInteraction( GameObject interactor );
    void CancelInteraction( GameObject interactor );
    Transform GetTransform();
}
