using UnityEngine;
using Xunit;

public class CrabTests : SceneTest
{
    [Fact]
    public void ShotShrinksStunsAndEmptiesACrabWithoutShell()
    {
        Crab red = Scene.Crab(0, 1f, new Vector2(-4f, 0f));
        ShellPowerGun gun = Worn(red, Scene.GunShell(1, 1, new Vector2(-3f, 0f)));
        Crab blue = Scene.Crab(1, 2f, new Vector2(2f, 0f));
        blue.GetComponent<Stomach>().Feed(3f);
        // Blue has no shell, so the shot hits it directly: its size drops from 2 to 1, its stomach
        // of 3 empties and it is stunned for about one second.
        gun.AttemptUsePower();
        RunUntil(() => blue.Stunned);
        Assert.Equal(1f, Size(blue));
        Assert.Equal(0f, blue.GetComponent<Stomach>().AmountInStomach);
        Assert.Equal(1f, blue.StunnedTime, 1);
        Assert.Equal(1, Scene.Spawned("StunnedSFX"));
        // The shrink flag and its sound appear one frame after the stun.
        Run(FrameTime);
        Assert.True(Body(blue).GetBool("shrink"));
        Assert.Equal(1, Scene.Spawned("SizeDownSFX"));
    }

    [Fact]
    public void HitBreaksAShellFirstKeepsSizeOneAndMissesAStunnedCrab()
    {
        Crab crab = Scene.Crab(0, 1f, Vector2.zero);
        Shell shell = Worn(crab, Scene.PlainShell(1, 1, new Vector2(1f, 0f)));
        // The first hit only breaks the shell, which is gone after one frame, and the crab is not
        // stunned.
        crab.ApplyHit();
        Run(FrameTime);
        Assert.False(shell);
        Assert.False(crab.Stunned);
        Assert.Equal(1, Scene.Spawned("ShellDetroySFX"));
        // With the shell gone and size already 1, this hit stuns without shrinking; the third hit
        // lands while stunned, so the stomach stays at 2 and no second stun sound plays.
        crab.ApplyHit();
        Assert.Equal(1f, Size(crab));
        Assert.True(crab.Stunned);
        crab.GetComponent<Stomach>().Feed(2f);
        crab.ApplyHit();
        Assert.Equal(2f, crab.GetComponent<Stomach>().AmountInStomach);
        Assert.Equal(1, Scene.Spawned("StunnedSFX"));
    }

    [Fact]
    public void StunStopsTheCrabUntilItRunsOut()
    {
        Crab red = Scene.Crab(0, 3f, Vector2.zero);
        Crab blue = Scene.Crab(1, 1f, new Vector2(2f, 0f));
        red.ApplyStun();
        Animator body = Body(red);
        Assert.True(body.GetBool("stun"));
        body.SetBool("stun", false);
        // At 0.9 s the stun still holds: input leaves velocity at zero, does not raise the flag
        // cleared above, and the smaller crab beside red is not eaten yet.
        Run(0.9f);
        red.GetComponent<CrabMovement>().ApplyMovement(new Vector2(1f, 0f));
        Assert.False(body.GetBool("stun"));
        Assert.Equal(Vector2.zero, red.GetComponent<Rigidbody2D>().velocity);
        Assert.True(blue.GetComponent<Collider2D>().enabled);
        // Another 0.2 s takes red past the end of its stun, and it then goes on to eat blue.
        Run(0.2f);
        Assert.False(red.Stunned);
        RunUntil(() => blue.BeingEaten);
    }

    [Fact]
    public void InputMovesTheCrabBySizeSpeedAndMass()
    {
        Crab crab = Scene.Crab(0, 2f, Vector2.zero);
        Run(FrameTime);
        crab.GetComponent<CrabMovement>().ApplyMovement(new Vector2(1f, 0f));
        Rigidbody2D body = crab.GetComponent<Rigidbody2D>();
        Assert.Equal(2f, body.mass);
        // Speed 25 over mass 2, times one 0.02 s frame, gives 0.25 along x.
        Assert.Equal(25f / 2f * FrameTime, body.velocity.x, 4);
        Run(FrameTime);
        Assert.True(crab.transform.position.x > 0f);
        Assert.True(Body(crab).GetBool("moving"));
    }

    [Fact]
    public void NoMovementWhileBlockedOrLockedInAnInteraction()
    {
        Crab crab = Scene.Crab(0, 2f, Vector2.zero);
        CrabMovement movement = crab.GetComponent<CrabMovement>();
        Run(FrameTime);
        // Velocity stays zero in both cases: first with an entry in BlockingMovement, then while
        // the crab is locked into eating the food placed 1.6 away.
        crab.BlockingMovement.Add(this);
        movement.ApplyMovement(new Vector2(1f, 0f));
        crab.BlockingMovement.Remove(this);
        Scene.Food(1f, 1f, new Vector2(1.6f, 0f));
        RunUntil(() => crab.GetComponent<UnitInteractionHandler>().LockedInInteraction());
        movement.ApplyMovement(new Vector2(1f, 0f));
        Assert.Equal(Vector2.zero, crab.GetComponent<Rigidbody2D>().velocity);
    }
}
