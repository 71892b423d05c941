/*
 * On Start, plays the victory animation and skins the crab with the winning player's sprite set.
 */
using UnityEngine;

public class VictoryCrab : MonoBehaviour
{
    [SerializeField]
    private Animator bodyAnim;
    [SerializeField]
    private CrabSpritesSelector selector;

    void Start()
    {
        bodyAnim.SetTrigger("victory");
        selector.SetSprites(GameStateManager.Winner);
    }
}
