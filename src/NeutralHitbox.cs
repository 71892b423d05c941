using UnityEngine;

/// <summary>
/// Hits any crab it enters: shots and food such as shrimp carry one.
/// </summary>
public class NeutralHitbox : MonoBehaviour
{
    public void IgnoreCollision( Collider2D other )
    {
        Physics2D.IgnoreCollision( GetComponent<Collider2D>(), other );
    }

    void OnTriggerEnter2D( Collider2D other )
    {
        Crab crab = other.GetComponent<Crab>();
        if( crab != null )
        {
            crab.ApplyHit();
        }
    }
}
