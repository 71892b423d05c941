/*
 * Each frame, points the arm's up axis at endPoint and sets its world Y scale to the distance
 * between them. Detaching from the parent makes the scale apply in world space.
 */
using UnityEngine;
public class CrabArm : MonoBehaviour
{
    [SerializeField]
    private Transform endPoint;

    void Update()
    {
        this.transform.up = endPoint.position - this.transform.position;

        float scale = Vector2.Distance( (Vector2)this.endPoint.position, (Vector2)this.transform.position );

        Transform parent = this.transform.parent;
        this.transform.parent = null;
        this.transform.localScale = new Vector2( transform.localScale.x, scale );
        this.transform.parent = parent;
    }
}
