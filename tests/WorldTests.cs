using System;
using System.IO;
using System.Linq;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using UnityEngine.Playables;
using Xunit;

public class WorldTests : SceneTest
{
    [Fact]
    public void CameraStandsWhereTheMapHeightFits()
    {
        Run(FrameTime);
        // The camera stands back 4.5 / tan 30° ≈ 7.79 units, centred on the origin, and the 1920 ×
        // 1080 view gives a ratio of 1.7778.
        Assert.Equal(-4.5f / Mathf.Tan(30f * Mathf.Deg2Rad), Camera.main.transform.position.z, 3);
        Assert.Equal(Vector2.zero, (Vector2)Camera.main.transform.position);
        Assert.Equal(1920f / 1080f, CameraManager.instance.m_AspectRatio, 4);
    }

    [Fact]
    public void CameraFollowsCrabsWhileTheyLive()
    {
        Crab red = Scene.Crab(0, 1f, new Vector2(2f, 1f));
        Run(FrameTime);
        Assert.Same(red.transform, ProCamera2D.Instance.CameraTargets.Single().TargetTransform);
        // The camera centres on its only target, the crab at (2, 1), and drops that target the
        // frame after the crab is destroyed.
        Assert.Equal(new Vector2(2f, 1f), (Vector2)Camera.main.transform.position);
        UnityEngine.Object.Destroy(red.gameObject);
        Run(FrameTime);
        Assert.Empty(ProCamera2D.Instance.CameraTargets);
    }

    [Fact]
    public void TimelineTrackAddsThenRemovesItsTarget()
    {
        Transform target = new GameObject("Target").transform;
        var (track, graph) = Scene.CameraTargetTrack(target, 0.1, 0.3);
        Assert.Equal(new[] { "Add Camera Target", "Remove Camera Target" }, track.GetClips().Select(clip => clip.displayName));
        // At 0.05 s there is no target yet; at 0.1 s the add clip has put it in; by 0.2 s the
        // remove clip has taken it out.
        graph.Evaluate(0.05f);
        Assert.Empty(ProCamera2D.Instance.CameraTargets);
        graph.Evaluate(0.1f);
        Assert.Same(target, ProCamera2D.Instance.CameraTargets.Single().TargetTransform);
        graph.Evaluate(0.2f);
        Assert.Empty(ProCamera2D.Instance.CameraTargets);
    }

    [Fact]
    public void LowerRenderersDrawInFrontAndChildLayersFollow()
    {
        Crab crab = Scene.Crab(0, 1f, new Vector2(0f, 2f));
        Shell shell = Worn(crab, Scene.PlainShell(1, 1, new Vector2(1f, 2f)));
        Shell loose = Scene.PlainShell(3, 3, new Vector2(5f, -1f));
        SpriteSortingLayer layer = crab.GetComponent<SpriteSortingLayer>();
        SpriteRenderer added = new GameObject("Added").AddComponent<SpriteRenderer>();
        layer.AddChildRenderer(added, 3);
        Run(FrameTime);
        // Sort orders follow 10000 − 100 × y: the crab at y = 2 gets 9800 and the loose shell at y
        // = −1 gets 10100, while the mouth, particles and added renderer take offsets of 5, 6 and
        // 3 on top.
        Assert.Equal(5 + 9800, crab.GetComponentInChildren<CrabAnimator>().MouthSortOrder);
        Assert.Equal(6 + 9800, crab.GetComponentInChildren<ParticleSystem>().GetComponent<Renderer>().sortingOrder);
        Assert.Equal(9800, shell.GetComponent<SpriteRenderer>().sortingOrder);
        Assert.Equal(3 + 9800, added.sortingOrder);
        Assert.Equal(10100, loose.GetComponent<SpriteRenderer>().sortingOrder);
        layer.RemoveFromChildren(added);
        crab.transform.position = new Vector3(0f, 1f);
        Run(FrameTime);
        // After the crab moves to y = 1, the worn shell follows to 9900, but the removed renderer
        // keeps its old 9803.
        Assert.Equal(9900, shell.GetComponent<SpriteRenderer>().sortingOrder);
        Assert.Equal(3 + 9800, added.sortingOrder);
    }

    [Fact]
    public void EachPlayerWearsItsSpriteSet()
    {
        Crab blue = Scene.Crab(1, 1f, Vector2.zero);
        Run(FrameTime);
        CrabSpritesSelector look = blue.GetComponentInChildren<CrabSpritesSelector>();
        // Player 1 gets the Blue sprites and pure blue arms.
        Assert.Equal("Blue body", look.body.sprite.name);
        Assert.Equal("Blue leftEye", look.leftEye.sprite.name);
        Assert.All(look.upperClaws, claw => Assert.Equal("Blue upperClaw", claw.sprite.name));
        Assert.All(look.arms, arm => Assert.Equal(new Color(0f, 0f, 1f), arm.color));
    }

    [Fact]
    public void VictoryCrabShowsTheWinner()
    {
        GameStateManager.Winner = 1;
        VictoryCrab victory = Scene.Victory();
        Run(FrameTime);
        // With Winner set to 1, the victory crab shows the Blue body and has the victory flag set.
        Assert.True(victory.GetComponentInChildren<Animator>().GetBool("victory"));
        Assert.Equal("Blue body", victory.GetComponentInChildren<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void ClawsReachTowardTheTargetWithinTheirRangeAndArmsFollow()
    {
        Crab crab = Scene.Crab(0, 2f, Vector2.zero);
        CrabClaw claw = crab.GetComponentInChildren<CrabClaw>();
        Vector3 rest = claw.transform.localPosition;
        Quaternion restRotation = claw.transform.rotation;
        Scene.Food(1f, 1f, new Vector2(1.7f, 0f));
        RunUntil(() => crab.GetComponent<UnitInteractionHandler>().CurrentInteraction != null);
        Run(0.1f);
        // While reaching for the food, the claw moves at least 0.1 from rest but no farther than
        // m_MaxLocalDistance, and it turns; a second later it is back at rest.
        Assert.InRange(Vector3.Distance(claw.transform.localPosition, rest), 0.1f, claw.m_MaxLocalDistance);
        Assert.NotEqual(restRotation, claw.transform.rotation);
        Run(1f);
        Assert.Equal(0f, Vector3.Distance(claw.transform.localPosition, rest), 3);
        Transform arm = crab.GetComponentInChildren<CrabArm>().transform;
        Vector3 toClaw = claw.transform.position - arm.position;
        // The arm stretches so that its world y scale equals the distance to the claw and its up
        // axis points at the claw.
        Assert.Equal(toClaw.magnitude, arm.lossyScale.y, 3);
        Assert.Equal(0f, Vector3.Distance(toClaw.normalized, arm.up), 3);
    }

    [Fact]
    public void AnimationsRotationAndScaleStartVaried()
    {
        Crab crab = Scene.Crab(0, 1f, Vector2.zero);
        Animation atRandomTime = Scene.Seaweed("Sway", new Vector2(-3f, 0f));
        Animation afterRandomDelay = Scene.Seaweed("", new Vector2(3f, 0f));
        Food food = Scene.Food(1f, 1f, new Vector2(0f, 4f));
        Animator body = Body(crab);
        Assert.Equal("Idle", body.mState);
        // The body starts in Idle at a random point, with a random speed between 0.9 and 0.99.
        Assert.InRange(body.mNormalizedTime, 0f, 0.99f);
        Assert.InRange(body.speed, 0.9f, 0.99f);
        Assert.True(atRandomTime.isPlaying);
        Assert.InRange(atRandomTime["Sway"].time, 0f, atRandomTime.clip.length);
        // The seaweed given a state name starts at once at a random time; the one given an empty
        // name waits a random delay of at most one clip length.
        Assert.False(afterRandomDelay.isPlaying);
        Run(0.1f);
        // Fresh food starts with its collider off, scaled down and turned at random; after one
        // clip length it is full size and its collider is on.
        Assert.False(food.GetComponent<Collider2D>().enabled);
        Assert.InRange(food.transform.localScale.x, 0.01f, 0.99f);
        Assert.InRange(food.transform.eulerAngles.z, 0f, 360f);
        Run(afterRandomDelay.clip.length);
        Assert.True(food.GetComponent<Collider2D>().enabled);
        Assert.Equal(1f, food.transform.localScale.x);
        Assert.True(afterRandomDelay.isPlaying);
    }

    [Fact]
    public void RoomTransitionsAreLogged()
    {
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        RoomsEventsExample rooms = new GameObject("Rooms").AddComponent<RoomsEventsExample>();
        rooms.StartedRoomTransition(2, 1);
        rooms.FinishedRoomTransition(2, 1);
        // The console is restored before the assert, so output written afterwards still reaches
        // the real console even if the assert fails.
        Console.SetOut(console);
        Assert.Equal("Started Room Transition - Current Room:2 - Previous Room:1" + Environment.NewLine
            + "Finished Room Transition - Current Room:2 - Previous Room:1" + Environment.NewLine, log.ToString());
    }
}
