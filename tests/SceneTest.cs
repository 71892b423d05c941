using System;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an emptied world holding the scene's config object and camera.
/// </summary>
public abstract class SceneTest
{
    protected const float FrameTime = 0.02f;

    protected SceneTest()
    {
        Engine.Reset();
        Scene.World();
    }

    protected static void Run(float seconds)
    {
        for (int frame = 0; frame < Math.Round(seconds / FrameTime); frame++)
        {
            Engine.Step(FrameTime);
        }
    }

    protected static void RunUntil(Func<bool> done)
    {
        for (int frame = 0; frame < 250 && !done(); frame++)
        {
            Engine.Step(FrameTime);
        }
        Assert.True(done());
    }

    /// <summary>
    /// Lets the crab take the shell beside it.
    /// </summary>
    protected static T Worn<T>(Crab crab, T shell) where T : Component
    {
        RunUntil(() => crab.Shell == shell.GetComponent<Shell>() && shell.transform.parent != null);
        return shell;
    }

    protected static Animator Body(Crab crab) => crab.GetComponentInChildren<CrabAnimator>().GetComponent<Animator>();

    protected static float Size(Crab crab) => crab.GetComponent<Size>().Value;
}
