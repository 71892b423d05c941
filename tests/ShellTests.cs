/*
 * Checks how a crab takes a loose shell and what the power of each worn shell does. Shells are
 * built by Scene helpers from a size range and a position. Worn, from SceneTest, steps frames
 * until the crab holds the shell and the shell is parented to it. Powers are fired directly
 * through AttemptUsePower, and spawned objects are counted with Scene.Spawned.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShellTests : SceneTest
{
    [Fact]
    public void CrabPutsOnALooseShell()
    {
        Crab crab = Scene.Crab(0, 1f, Vector2.zero);
        Shell shell = Scene.PlainShell(1, 2, new Vector2(1f, 0f));
        // Three frames in, the pickup has already scaled the shell above 1.1.
        Run(0.06f);
        Assert.True(shell.transform.localScale.x > 1.1f);
        Worn(crab, shell);
        Transform shellsParent = crab.GetComponentInChildren<CrabAnimator>().ShellsParent;
        Assert.Same(shellsParent, shell.transform.parent);
        Assert.True(Vector3.Distance(shellsParent.position, shell.transform.position) < 0.1f);
        Run(FrameTime);
        // One frame after the shell is worn, it moves to the OnCrab layer and the getshell flag is
        // set.
        Assert.Equal(LayerMask.NameToLayer("OnCrab"), shell.gameObject.layer);
        Assert.True(Body(crab).GetBool("getshell"));
        Assert.Equal(1, Scene.Spawned("ShellNewSFX"));
    }

    [Fact]
    public void APickupCutShortLeavesCrabAndShellFree()
    {
        Crab crab = Scene.Crab(0, 1f, Vector2.zero);
        Shell shell = Scene.PlainShell(1, 2, new Vector2(1f, 0f));
        Run(0.06f);
        // Cancelling in the middle of a pickup leaves the crab with no shell, and it can still
        // take the same shell afterwards.
        crab.GetComponent<UnitInteractionHandler>().CancelInteraction();
        Assert.Null(crab.Shell);
        Worn(crab, shell);
        Crab blue = Scene.Crab(1, 2f, new Vector2(0f, 4f));
        Scene.PlainShell(2, 2, new Vector2(1f, 4f));
        Run(0.06f);
        // Blue is hit while it is taking its shell, and it must still be free to eat the food
        // placed beside it.
        blue.ApplyHit();
        Food food = Scene.Food(1f, 1f, new Vector2(-1.6f, 4f));
        RunUntil(() => food.FinishedEating);
    }

    [Fact]
    public void ShellIsTakenOnlyInItsSizeRangeAndOneAtATime()
    {
        Crab crab = Scene.Crab(0, 2f, Vector2.zero);
        Shell tooSmall = Scene.PlainShell(1, 1, new Vector2(1.5f, 0f));
        Shell tooBig = Scene.PlainShell(3, 3, new Vector2(-1.5f, 0f));
        Shell fitting = Scene.PlainShell(2, 2, new Vector2(0f, 1.5f));
        Shell second = Scene.PlainShell(1, 3, new Vector2(0f, -1.5f));
        // Both the 2..2 shell and the 1..3 shell cover size 2; the crab ends up with the 2..2
        // shell, and no other shell gets a crab.
        Run(1f);
        Assert.Same(fitting, crab.Shell);
        Assert.All(new[] { tooSmall, tooBig, second }, shell => Assert.Null(shell.mCrab));
    }

    [Fact]
    public void FanPushesItsWearerAndSpinsItsRotor()
    {
        Crab crab = Scene.Crab(0, 1f, Vector2.zero);
        ShellPowerFan fan = Worn(crab, Scene.FanShell(1, 1, new Vector2(1f, 0f)));
        Rigidbody2D body = crab.GetComponent<Rigidbody2D>();
        fan.AttemptUsePower();
        // One use adds 5 × 0.02 = 0.1 along y.
        Assert.Equal(5f * FrameTime, body.velocity.y, 4);
        body.velocity = new Vector2(1f, 0f);
        for (int frame = 0; frame < 10; frame++)
        {
            fan.AttemptUsePower();
            Run(FrameTime);
        }
        Assert.Equal(0f, body.velocity.y, 4);
        // With the velocity set to (1, 0), ten uses each add 0.1 along x, giving 1 + 10 × 0.1 = 2,
        // while y stays 0.
        Assert.Equal(1f + 10 * 5f * FrameTime, body.velocity.x, 3);
        float spunUp = fan.m_Rotater.eulerAngles.z;
        Run(0.1f);
        // The rotor keeps turning for 0.1 s after the last use and has stopped within the
        // following second.
        Assert.True(fan.m_Rotater.eulerAngles.z > spunUp);
        Run(1f);
        float stopped = fan.m_Rotater.eulerAngles.z;
        Run(0.1f);
        Assert.Equal(stopped, fan.m_Rotater.eulerAngles.z, 3);
        Assert.Equal(1, Scene.Spawned("FanSFX"));
        Assert.Equal(0, Scene.Spawned("EatSFX"));
    }

    [Fact]
    public void MagnetPullsFoodInItsRadiusForOneFrameOfEffect()
    {
        Crab crab = Scene.Crab(0, 1f, Vector2.zero);
        ShellPowerFoodMagnet magnet = Worn(crab, Scene.MagnetShell(1, 1, new Vector2(1f, 0f)));
        Food near = Scene.Food(2f, 1f, new Vector2(2.5f, 0f));
        Food far = Scene.Food(2f, 1f, new Vector2(0f, 3.5f));
        Run(0.3f);
        magnet.AttemptUsePower();
        float distance = Vector3.Distance(near.GetComponent<Collider2D>().bounds.ClosestPoint(magnet.transform.position), magnet.transform.position);
        // The expected pull on the near food is the curve at distance over radius, times the pull
        // force, times one frame; the far food, 3.5 away, gets no pull.
        float pull = magnet.m_DistanceCurve.Evaluate(distance / magnet.m_Radius) * magnet.m_PullForce * FrameTime;
        Assert.Equal(-pull, near.GetComponent<Rigidbody2D>().velocity.x, 4);
        Assert.Equal(0f, far.GetComponent<Rigidbody2D>().velocity.magnitude);
        Run(FrameTime);
        // The effect object is on for the frame after the use and off again the frame after that.
        Assert.True(magnet.magnetEffect.activeSelf);
        Run(FrameTime);
        Assert.False(magnet.magnetEffect.activeSelf);
    }

    [Fact]
    public void GunFiresPastItsWearerAfterEachCooldown()
    {
        Crab crab = Scene.Crab(0, 1f, Vector2.zero);
        ShellPowerGun gun = Worn(crab, Scene.GunShell(1, 1, new Vector2(1f, 0f)));
        gun.AttemptUsePower();
        // The second use falls inside the cooldown and fires nothing; the one shot leaves the
        // spawn point at (10, 0).
        gun.AttemptUsePower();
        Rigidbody2D shot = Object.FindObjectsOfType<Rigidbody2D>().Single(body => body.name == "Shot(Clone)");
        Assert.Equal(gun.mShotSpawnPosition.position, shot.transform.position);
        Assert.Equal(new Vector2(10f, 0f), shot.velocity);
        Assert.Equal(1, Scene.Spawned("BulletSFX"));
        Run(0.2f);
        Assert.False(crab.Stunned);
        Assert.Same(gun.GetComponent<Shell>(), crab.Shell);
        gun.AttemptUsePower();
        // At 0.2 s the gun is still cooling down; by 0.6 s it fires again.
        Assert.Equal(1, Scene.Spawned("Shot"));
        Run(0.4f);
        gun.AttemptUsePower();
        Assert.Equal(2, Scene.Spawned("Shot"));
    }

    [Fact]
    public void ShrimpGunSpawnsShrimpAndStunsItsWearer()
    {
        Crab crab = Scene.Crab(0, 1f, Vector2.zero);
        ShellPowerShrimpGun shrimpGun = Worn(crab, Scene.ShrimpGunShell(1, 1, new Vector2(1f, 0f)));
        shrimpGun.AttemptUsePower();
        Food[] shrimp = Object.FindObjectsOfType<Food>().Where(food => food.name == "Shrimp(Clone)").ToArray();
        // One use fires three shrimp at (4, 0) and stuns the wearer; a use after 1.5 s fires none,
        // and one after 2.1 s fires three more.
        Assert.Equal(3, shrimp.Length);
        Assert.All(shrimp, food => Assert.Equal(new Vector2(4f, 0f), food.GetComponent<Rigidbody2D>().velocity));
        Assert.True(crab.Stunned);
        Run(1.5f);
        shrimpGun.AttemptUsePower();
        Assert.Equal(3, Scene.Spawned("Shrimp"));
        Run(0.6f);
        shrimpGun.AttemptUsePower();
        Assert.Equal(6, Scene.Spawned("Shrimp"));
    }

    [Fact]
    public void LooseShellsTooSmallForEveryPlayerGoAndWornOnesStay()
    {
        Scene.Crab(0, 3f, new Vector2(-4f, 0f));
        Crab blue = Scene.Crab(1, 1f, new Vector2(4f, 0f));
        ShellPowerGun worn = Worn(blue, Scene.GunShell(1, 1, new Vector2(5f, 0f)));
        Shell loose = Scene.PlainShell(1, 2, new Vector2(0f, 3f));
        Run(0.1f);
        Assert.True(loose);
        // While blue (size 1) is a player, the 1..2 shell still fits someone; once only the size-3
        // crab is left it fits nobody and is removed the next frame, while blue's worn shell
        // stays.
        PlayerManager.instance.m_Players.Remove(blue);
        Run(FrameTime);
        Assert.False(loose);
        Assert.True(worn);
    }

    [Fact]
    public void PowersWorkOnlyWhileWornAndNotBlocked()
    {
        Crab crab = Scene.Crab(0, 1f, Vector2.zero);
        ShellPowerGun worn = Worn(crab, Scene.GunShell(1, 1, new Vector2(1f, 0f)));
        ShellPowerGun loose = Scene.GunShell(1, 1, new Vector2(0f, -4f));
        // A loose gun fires nothing, and a worn one fires nothing while BlockingSpecial holds an
        // entry.
        loose.AttemptUsePower();
        crab.BlockingSpecial.Add(this);
        worn.AttemptUsePower();
        Assert.Equal(0, Scene.Spawned("Shot"));
        crab.BlockingSpecial.Remove(this);
        worn.AttemptUsePower();
        Assert.Equal(1, Scene.Spawned("Shot"));
    }
}
