/*
 * Sets its own height-based sort order only when no ancestor has a SpriteSortingLayer; otherwise
 * that ancestor's HandleSortOrder passes its base down to this component.
 */
using UnityEngine;

public class ChildSpriteSortingLayer : SpriteSortingLayer
{
    protected override void LateUpdate()
    {
        if (transform.parent == null || transform.parent.GetComponentInParent<SpriteSortingLayer>() == null)
        {
            int startingOrder = (int)((100f - transform.position.y) * 100f);
            HandleSortOrder(startingOrder);
        }
    }
}
