using UnityEngine;
using Xunit;

public class EatingTests : SceneTest
{
    [Fact]
    public void CrabEatsSmallerFood()
    {
        Crab crab = Scene.Crab(0, 2f, Vector2.zero);
        Food food = Scene.Food(1f, 4f, new Vector2(1.6f, 0f));
        Transform mouth = crab.GetComponentInChildren<CrabAnimator>().MouthTransform;
        RunUntil(() => food.FinishedEating);
        Assert.True(Vector3.Distance(food.transform.position, mouth.position) < 0.25f);
        Assert.Equal(4f, crab.GetComponent<Stomach>().AmountInStomach);
        Assert.Equal(1, Scene.Spawned("EatSFX"));
        Run(0.2f);
        // After it is eaten, the food shrinks and is then destroyed.
        Assert.InRange(food.transform.localScale.x, 0.01f, 0.99f);
        RunUntil(() => !food);
        Assert.True(mouth.GetComponent<Animator>().GetBool("eating"));
        ParticleSystem.MinMaxGradient crumbs = crab.GetComponentInChildren<ParticleSystem>().main.startColor;
        Assert.Equal(food.crumbColor1, crumbs.colorMin);
        Assert.Equal(food.crumbColor2, crumbs.colorMax);
    }

    [Fact]
    public void FoodAsBigAsTheCrabIsLeftAndTheSmallerBesideItEaten()
    {
        Crab crab = Scene.Crab(0, 2f, Vector2.zero);
        // The size-2 food equals the crab's size 2 and is left alone; only the size-1 food is
        // eaten.
        Food same = Scene.Food(2f, 4f, new Vector2(0f, 1.6f));
        Food small = Scene.Food(1f, 4f, new Vector2(1.6f, 0f));
        RunUntil(() => small.FinishedEating);
        Run(0.5f);
        Assert.True(same.GetComponent<Collider2D>().enabled);
    }

    [Fact]
    public void FullStomachGrowsTheCrab()
    {
        Crab crab = Scene.Crab(0, 2f, Vector2.zero);
        Stomach stomach = crab.GetComponent<Stomach>();
        // Feeding 12 to a size-2 crab spends 10 to grow it to size 3 and leaves 2; the bar then
        // shows 2 of the 15 that a size-3 stomach holds, which is 0.133.
        stomach.Feed(12f);
        Run(0.1f);
        Assert.Equal(3f, Size(crab));
        Assert.Equal(2f, stomach.AmountInStomach);
        Assert.True(Body(crab).GetBool("grow"));
        Assert.Equal(1, Scene.Spawned("SizeUpSFX"));
        // While it grows, movement and interaction are blocked; after 0.5 s its scale matches the
        // size curve at 3 and nothing blocks specials.
        Assert.NotEmpty(crab.BlockingMovement);
        Assert.NotEmpty(crab.BlockingInteraction);
        Run(0.5f);
        Assert.Equal(Scene.SizeCurve.Evaluate(3f), crab.transform.localScale.x, 3);
        Assert.Empty(crab.BlockingSpecial);
        Transform fill = crab.GetComponentInChildren<ProgressBar>().GetComponentInChildren<SpriteRenderer>().transform;
        Assert.Equal(2f / 15f, fill.localScale.x, 3);
    }

    [Fact]
    public void BigCrabEatsSmallCrab()
    {
        Crab red = Scene.Crab(0, 3f, Vector2.zero);
        Crab blue = Scene.Crab(1, 1f, new Vector2(2f, 0f));
        RunUntil(() => blue.BeingEaten);
        Run(0.1f);
        Assert.False(blue.GetComponent<CrabMovement>().enabled);
        Assert.True(Vector3.Distance(blue.transform.position, red.transform.position) < 2f);
        RunUntil(() => !blue);
        Assert.Equal(1f, red.GetComponent<Stomach>().AmountInStomach);
        ParticleSystem.MinMaxGradient crumbs = red.GetComponentInChildren<ParticleSystem>().main.startColor;
        // The eaten crab adds 1 to the stomach and gives the crumbs Color.red and Color.white.
        Assert.Equal(Color.red, crumbs.colorMin);
        Assert.Equal(Color.white, crumbs.colorMax);
        Assert.Equal(1, Scene.Spawned("EatenSFX"));
    }

    [Fact]
    public void CrabIsEatenOnlyWithTheMarginAndNotWhileStunned()
    {
        // The size-3 crab eats neither the stunned size-1 crab nor the size-2 crab, which is too
        // close to it in size.
        Scene.Crab(0, 3f, Vector2.zero);
        Crab stunned = Scene.Crab(1, 1f, new Vector2(2f, 0f));
        Crab tooBig = Scene.Crab(1, 2f, new Vector2(-2f, 0f));
        stunned.ApplyStun();
        Run(0.5f);
        Assert.True(stunned.GetComponent<Collider2D>().enabled);
        Assert.True(tooBig.GetComponent<Collider2D>().enabled);
    }
}
