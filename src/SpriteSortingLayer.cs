/*
 * Sorts an object's sprites and particle renderers by height. Awake records each child renderer's
 * authored sortingOrder as an offset, and every LateUpdate adds a base derived from world y. The
 * same base is passed to nested ChildSpriteSortingLayer components, so a whole hierarchy sorts as
 * one.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pairs a renderer with its authored order, which is kept as an offset from the height base.
/// </summary>
public class SpriteOrder
{
    public SpriteRenderer Renderer;
    public int InternalSortOrder;

    public SpriteOrder(SpriteRenderer sr, int order) {
        Renderer = sr;
        InternalSortOrder = order;
    }
}

public class ParticleEffectOrder
{
    public ParticleSystem PS;
    public int InternalSortOrder;

    public ParticleEffectOrder(ParticleSystem ps, int order) {
        PS = ps;
        InternalSortOrder = order;
    }
}

public class SpriteSortingLayer : MonoBehaviour {
    private List<SpriteOrder> mSpriteOrder = new List<SpriteOrder>();
    private List<ParticleEffectOrder> mParticleOrder = new List<ParticleEffectOrder>();

    private void Awake() {
        var renderers = GetComponentsInChildren<SpriteRenderer>(true);
        foreach (var sr in renderers) {
            mSpriteOrder.Add(new SpriteOrder(sr, sr.sortingOrder));
        }

        var particleEffects = GetComponentsInChildren<ParticleSystem>(true);
        foreach (var ps in particleEffects) {
            mParticleOrder.Add(new ParticleEffectOrder(ps, ps.GetComponent<Renderer>().sortingOrder));
        }
    }

    protected virtual void LateUpdate() {
        // Lower y draws in front: y 1.5 gives (100-1.5)*100 = 9850, while y 2 gives 9800.
        int startingOrder = (int) ((100f - transform.position.y) * 100f);
        HandleSortOrder(startingOrder);
    }

    protected void HandleSortOrder(int startingOrder) {
        foreach (var so in mSpriteOrder) {
            // The null check skips renderers destroyed since Awake.
            if (so.Renderer != null) {
                so.Renderer.sortingOrder = so.InternalSortOrder + startingOrder;
            }
        }

        foreach (var ppo in mParticleOrder) {
            if (ppo.PS != null) {
                ppo.PS.GetComponent<Renderer>().sortingOrder = ppo.InternalSortOrder + startingOrder;
            }
        }

        // Children found here receive this base instead of computing their own.
        var childLayers = GetComponentsInChildren<ChildSpriteSortingLayer>();
        foreach (var child in childLayers) {
            if (child != this) {
                child.HandleSortOrder(startingOrder);
            }
        }
    }
    
    public void AddChildRenderer(SpriteRenderer renderer, int startingSortOrder) {
        mSpriteOrder.Add(new SpriteOrder(renderer, startingSortOrder));
    }
    
    public void RemoveFromChildren(SpriteRenderer renderer)
    {
        // Walks backwards so RemoveAt does not skip entries, and removes every record for that
        // renderer.
        for (int i = mSpriteOrder.Count - 1; i >= 0; i--)
        {
            if (mSpriteOrder[i].Renderer == renderer)
            {
                mSpriteOrder.RemoveAt(i);
            }
        }
    }
}
