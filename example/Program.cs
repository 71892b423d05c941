// The start: builds the scene, plays a short match with the players' input (movement and powers),
// runs frames with the engine stand-in and prints what happens, read from the objects' state.
using System;
using System.Linq;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using UnityEngine.Playables;

static class Program
{
    const float FrameTime = 0.02f;
    /// <summary>
    /// The timeline graph from Scene.CameraTargetTrack; Frame evaluates it on every frame, so it is
    /// assigned before the first Frame call.
    /// </summary>
    static PlayableGraph sDirector;
    /// <summary>
    /// The last list of followed targets that was printed; because it starts empty, the first Frame
    /// prints as soon as the camera follows anything.
    /// </summary>
    static string sFollowed = "";

    static void Main()
    {
        // World has to run before any Scene.Crab call, because each crab adds itself to
        // PlayerManager.instance, and that instance only exists once World has activated the
        // config object.
        Scene.World();
        Crab red = Scene.Crab(0, 2f, new Vector2(-4f, 0f));
        Crab blue = Scene.Crab(1, 1f, new Vector2(3f, 0f));
        Food food = Scene.Food(1f, 10f, new Vector2(-2.5f, 0f));
        ShellPowerGun gun = Scene.GunShell(3, 3, new Vector2(-4f, 2f));
        ShellPowerFan fan = Scene.FanShell(1, 1, new Vector2(3.8f, 0f));
        ShellPowerFoodMagnet magnet = Scene.MagnetShell(1, 1, new Vector2(3f, -0.9f));
        Food bait = Scene.Food(2f, 4f, new Vector2(5f, 1f));
        Food snack = Scene.Food(1f, 14f, new Vector2(3f, -3f));
        Shell spare = Scene.PlainShell(1, 2, new Vector2(-1f, -3.5f));
        ShellPowerShrimpGun shrimpGun = Scene.ShrimpGunShell(4, 4, new Vector2(0f, -3f));
        Animation seaweed = Scene.Seaweed("", new Vector2(-6f, -3f));
        // The track adds the seaweed as a camera target at 0.5 s and removes it at 1.5 s; at 0.02
        // s a frame, the graph reaches 0.5 s on the 25th Frame.
        var (track, director) = Scene.CameraTargetTrack(seaweed.transform, 0.5, 1.5);
        sDirector = director;
        Console.WriteLine("Timeline clips: " + string.Join(", ", track.GetClips().Select(clip => $"{clip.displayName} at {clip.start} s")));

        // One engine step and timeline evaluation run before any state is read.
        Frame();
        Renderer redBody = red.GetComponentInChildren<CrabAnimator>().GetComponent<SpriteRenderer>();
        Console.WriteLine($"Camera fits the map's height {MapManager.instance.GetMapDimensions().y} at distance {-Camera.main.transform.position.z:F2}, aspect {CameraManager.instance.m_AspectRatio:F2}");
        foreach (Crab crab in new[] { red, blue })
        {
            SpriteRenderer body = crab.GetComponentInChildren<CrabAnimator>().GetComponent<SpriteRenderer>();
            Console.WriteLine($"{crab.name} (size {Size(crab)}) wears {body.sprite.name} with arms {crab.GetComponentInChildren<CrabArm>().GetComponent<SpriteRenderer>().color}");
        }
        Console.WriteLine($"{red.name}'s body draws at order {redBody.sortingOrder} at y {red.transform.position.y:F2}");

        // The fan counts as worn only when it names blue as its crab and also has a parent, so Run
        // waits for both.
        Run(() => fan.GetComponent<Shell>().mCrab == blue && fan.transform.parent != null);
        Console.WriteLine($"{blue.name} puts on the {fan.name} (layer {fan.gameObject.layer})");
        // A destroyed object compares as false through Unity's bool conversion, so this waits
        // until the food is eaten.
        Run(() => !food);
        Console.WriteLine($"{red.name} eats food worth 10: stomach {red.GetComponent<Stomach>().AmountInStomach}, size {Size(red)}");
        Run(() => !red.GetComponent<CrabAppearanceHandler>().ChangingSize);
        Console.WriteLine($"{red.name} grows: scale {red.transform.localScale.x:F2}, grow sounds {Scene.Spawned("SizeUpSFX")}");

        // A single Frame after using the power lets the push show in blue's velocity.
        fan.AttemptUsePower();
        Frame();
        Console.WriteLine($"{blue.name}'s fan pushes it: velocity {blue.GetComponent<Rigidbody2D>().velocity}, fan sounds {Scene.Spawned("FanSFX")}");
        Run(() => gun.GetComponent<Shell>().mCrab == red && gun.transform.parent != null);
        Console.WriteLine($"{red.name} puts on the {gun.name}; the fan's rotor stands at {fan.m_Rotater.eulerAngles.z:F0} degrees");

        gun.AttemptUsePower();
        Run(() => !fan);
        Console.WriteLine($"A shot hits {blue.name}: its {fan.name} shatters (shell sounds {Scene.Spawned("ShellDetroySFX")})");
        Run(() => magnet.GetComponent<Shell>().mCrab == blue && magnet.transform.parent != null);
        magnet.AttemptUsePower();
        Frame();
        Console.WriteLine($"{blue.name} puts on the {magnet.name} and pulls the bait: velocity {bait.GetComponent<Rigidbody2D>().velocity}, effect shown {magnet.magnetEffect.activeSelf}");
        // The gun's AttemptUsePower is called on every frame until the magnet is gone; the gun
        // itself decides which calls actually fire.
        Run(() => { gun.AttemptUsePower(); return !magnet; });
        Console.WriteLine($"A shot hits {blue.name}: its {magnet.name} shatters");
        Run(() => { gun.AttemptUsePower(); return blue.Stunned; });
        Console.WriteLine($"A shot hits {blue.name}: size {Size(blue)}, stomach {blue.GetComponent<Stomach>().AmountInStomach}, stunned for {blue.StunnedTime:F2} s");

        Run(() => { Steer(red, blue.transform.position); return !blue; });
        ParticleSystem.MinMaxGradient crumbs = red.GetComponentInChildren<ParticleSystem>().main.startColor;
        Console.WriteLine($"{red.name} eats {blue.name}: stomach {red.GetComponent<Stomach>().AmountInStomach}, crumbs {crumbs.colorMin} to {crumbs.colorMax}, eaten sounds {Scene.Spawned("EatenSFX")}");
        Run(() => !spare);
        Console.WriteLine($"The loose {spare.name} (sizes {spare.MinSizeToWear} to {spare.MaxSizeToWear}) is cleaned up: the smallest player is size {PlayerManager.instance.GetGameSize()}");

        // The snack can be eaten partway through the run, so the crab then steers at its own
        // position rather than reading a destroyed transform; the run ends at size 4 with the gun
        // gone.
        Run(() => { Steer(red, snack ? snack.transform.position : red.transform.position); return Size(red) == 4f && !gun; });
        Console.WriteLine($"{red.name} grows to size {Size(red)}: its {gun.name} breaks off");
        Run(() => { Steer(red, shrimpGun.transform.position); return shrimpGun.GetComponent<Shell>().mCrab == red && shrimpGun.transform.parent != null; });
        shrimpGun.AttemptUsePower();
        Frame();
        Console.WriteLine($"{red.name} fires {Scene.Spawned("Shrimp")} shrimp from the {shrimpGun.name} and is stunned: {red.Stunned}");
        Console.WriteLine($"{red.name}'s body draws at order {redBody.sortingOrder} at y {red.transform.position.y:F2}");
        Run(() => !red.Stunned);

        // Winner is set before the victory crab is built and its frame runs.
        GameStateManager.Winner = red.GetComponent<Faction>().Value;
        VictoryCrab victory = Scene.Victory();
        Frame();
        Console.WriteLine($"Winner: {Scene.Players[GameStateManager.Winner]}; the victory crab cheers ({victory.GetComponentInChildren<Animator>().GetBool("victory")}) in {victory.GetComponentInChildren<SpriteRenderer>().sprite.name}");

        RoomsEventsExample rooms = new GameObject("Rooms").AddComponent<RoomsEventsExample>();
        rooms.StartedRoomTransition(1, 0);
        rooms.FinishedRoomTransition(1, 0);
    }

    static float Size(Crab crab) => crab.GetComponent<Size>().Value;

    /// <summary>
    /// The player's stick: toward the target, easing off as the crab gets there.
    /// </summary>
    static void Steer(Crab crab, Vector2 target)
    {
        // The offset to the target minus the current velocity, so a crab already moving fast
        // enough gets less push: at (2.5, 0) with velocity (0.5, 0) and target (3, 0), the input
        // is (0, 0).
        Vector2 input = target - (Vector2)crab.transform.position - crab.GetComponent<Rigidbody2D>().velocity;
        // Only input longer than 1 is scaled down to length 1; shorter input passes through
        // unchanged, so the crab eases off near the target.
        crab.GetComponent<CrabMovement>().ApplyMovement(input.magnitude > 1f ? input.normalized : input);
    }

    /// <summary>
    /// One frame, then the director's evaluation of the Timeline; prints what the camera follows
    /// when that changes.
    /// </summary>
    static void Frame()
    {
        // The engine and the timeline both advance by the same FrameTime, with the engine going
        // first.
        Engine.Step(FrameTime);
        sDirector.Evaluate(FrameTime);
        // Destroyed targets are still listed by name for as long as the camera keeps them.
        string followed = string.Join(", ", ProCamera2D.Instance.CameraTargets.Select(target => target.TargetTransform.name));
        if (followed != sFollowed)
        {
            Console.WriteLine($"At {Time.time:F2} s the camera follows: {followed}");
            sFollowed = followed;
        }
    }

    static void Run(Func<bool> until)
    {
        // The condition is tested before each frame, so a condition that is already true runs no
        // frame at all.
        for (int frame = 0; !until(); frame++)
        {
            // 500 frames of 0.02 s each is 10 s of game time, after which the match is treated as
            // stuck.
            if (frame == 500)
            {
                throw new InvalidOperationException("The match got stuck.");
            }
            Frame();
        }
    }
}
