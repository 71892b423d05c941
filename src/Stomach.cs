/*
 * Stores food and, once the stored amount reaches FoodToGrow evaluated at the current size, spends
 * that much and raises Size by one.
 */
using UnityEngine;

[RequireComponent(typeof(Size))]
public class Stomach : MonoBehaviour
{
    public AnimationCurve FoodToGrow;
    public float AmountInStomach = 0f;

    private Size mSize;

    private void Awake()
    {
        mSize = GetComponent<Size>();
    }

    private void Update()
    {
        if (FoodToGrow.Evaluate(mSize.Value) <= AmountInStomach)
        {
            Grow();
        }
    }

    public void Feed(float amount)
    {
        AmountInStomach += amount;
    }

    public float GetProgressPercent()
    {
        return AmountInStomach / FoodToGrow.Evaluate(mSize.Value);
    }

    private void Grow()
    {
        float foodNeeded = FoodToGrow.Evaluate(mSize.Value);
        // Example: needing 10 while holding 13 leaves 3; growth happens at most once per frame.
        AmountInStomach = Mathf.Max(0f, AmountInStomach - foodNeeded);
        GetComponent<Size>().Value++;
    }
}
