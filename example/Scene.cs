// The scene's part: builds the objects as the game's scene and prefabs would. Each object is built
// inactive, its inspector fields set, then activated. Prefabs are parked objects far from play, as
// Instantiate needs a live original here. The tests build their scenes with it too.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

public static class Scene
{
    /// <summary>
    /// A player's index into this array is its faction value; Selector builds one sprite set per
    /// name in this same order, so index 0 is Red.
    /// </summary>
    public static readonly string[] Players = { "Red", "Blue" };
    /// <summary>
    /// Maps a size to a scale along a straight line: size 1 gives 1, size 5 gives 3, and size 2
    /// gives 1.5.
    /// </summary>
    public static readonly AnimationCurve SizeCurve = AnimationCurve.Linear(1f, 1f, 5f, 3f);
    /// <summary>
    /// Parked prefabs sit this far out of play.
    /// </summary>
    static readonly Vector2 Parking = new Vector2(1000f, 1000f);

    /// <summary>
    /// Sets inspector fields, private [SerializeField] ones too, as the scene file would.
    /// </summary>
    public static T Set<T>(T target, params (string name, object value)[] fields)
    {
        foreach (var field in fields)
        {
            FieldInfo info = null;
            // GetField does not return private fields declared on base classes, so the search
            // climbs through BaseType until it finds the name; that name must exist somewhere in
            // the chain.
            for (Type type = target.GetType(); info == null; type = type.BaseType)
            {
                info = type.GetField(field.name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            // The value has to be assignable to the field's type, or reflection throws.
            info.SetValue(target, field.value);
        }
        return target;
    }

    static GameObject Make(string name, Vector2 position, Transform parent = null, string layer = "Default")
    {
        var go = new GameObject(name);
        // A root object starts inactive so its fields can be set before its components wake; a
        // child starts active, so activating the root later wakes the whole tree at once.
        go.SetActive(parent != null);
        // The parent is set before localPosition so that the position is taken relative to it.
        go.transform.SetParent(parent);
        go.transform.localPosition = position;
        go.transform.localScale = Vector3.one;
        go.layer = LayerMask.NameToLayer(layer);
        return go;
    }

    static T Activate<T>(T component) where T : Component
    {
        // Activating the object runs its components' Awake and OnEnable with their fields already
        // in place.
        component.gameObject.SetActive(true);
        return component;
    }

    static GameObject Prefab(GameObject go)
    {
        // Instantiate here needs a live original, so the prefab is activated, and it is moved far
        // away so that it never meets anything in play.
        go.transform.position = Parking;
        go.SetActive(true);
        return go;
    }

    /// <summary>
    /// Each layer's bit is added in; the names must be distinct, because a repeated name adds its
    /// bit twice and carries into another bit.
    /// </summary>
    static int Layers(params string[] names) => names.Sum(name => 1 << LayerMask.NameToLayer(name));

    /// <summary>
    /// How many copies of a prefab (a sound, a shot) have been spawned.
    /// </summary>
    public static int Spawned(string prefab) => UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.name == prefab + "(Clone)");

    /// <summary>
    /// The config object (players, map, sounds) and the camera.
    /// </summary>
    public static void World()
    {
        // Every config component is added and set while the object is inactive; activating it at
        // the end lets each Awake publish its instance with its fields filled.
        GameObject config = Make("Config", Vector2.zero);
        Set(config.AddComponent<PlayerConfig>(), ("StunDuration", 1f), ("DifferenceInSizeToEatOtherCrab", 2f));
        config.AddComponent<MapConfig>().m_FoodEatingLayer = "Eating";
        AudioConfig audio = config.AddComponent<AudioConfig>();
        // Each GameObject field of AudioConfig gets a parked prefab named after the field with
        // "prefab" removed, so that Spawned can count its clones by that name.
        foreach (FieldInfo sound in typeof(AudioConfig).GetFields().Where(field => field.FieldType == typeof(GameObject)))
        {
            sound.SetValue(audio, Prefab(Make(sound.Name.Replace("prefab", ""), Vector2.zero)));
        }
        Set(config.AddComponent<MapManager>(), ("m_MapDimensions", new Vector2(16f, 9f)));
        config.AddComponent<PlayerManager>();
        config.SetActive(true);

        GameObject camera = Make("Main Camera", Vector2.zero);
        // The Camera component is linked to CameraManager before the camera object wakes.
        camera.AddComponent<CameraManager>().m_Camera = camera.AddComponent<Camera>();
        camera.AddComponent<ProCamera2D>();
        camera.SetActive(true);
    }

    /// <summary>
    /// A player crab, as the game's prefab is.
    /// </summary>
    public static Crab Crab(int player, float size, Vector2 position)
    {
        // The crab root sits on the Crab layer and stays inactive until Activate at the end.
        GameObject go = Make(Players[player] + " Crab", position, null, "Crab");
        go.transform.localScale = Vector3.one * SizeCurve.Evaluate(size);
        go.AddComponent<Size>().Value = size;
        // Food needed to grow rises from 5 at size 1 to 25 at size 5, which gives 10 at size 2.
        go.AddComponent<Stomach>().FoodToGrow = AnimationCurve.Linear(1f, 5f, 5f, 25f);
        Crab crab = go.AddComponent<Crab>();
        go.AddComponent<Faction>().Value = player;
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<CircleCollider2D>();
        // A trigger of radius 1 on Ignore Raycast, kept separate from the body collider, marks the
        // crab's interaction area.
        CircleCollider2D area = Make("Interaction Area", Vector2.zero, go.transform, "Ignore Raycast").AddComponent<CircleCollider2D>();
        area.isTrigger = true;
        area.radius = 1f;
        // The int mask of the Crab, Food and Shell layers is cast to LayerMask to match the
        // field's type.
        Set(go.AddComponent<UnitInteractionHandler>(), ("m_InteractionLayers", (LayerMask)Layers("Crab", "Food", "Shell")), ("m_InteractionArea", area));
        // Speed grows from 20 at size 1 to 40 at size 5, and mass grows from 1 to 5.
        Set(go.AddComponent<CrabMovement>(), ("m_SpeedBasedOnSize", AnimationCurve.Linear(1f, 20f, 5f, 40f)), ("m_MassBasedOnSize", AnimationCurve.Linear(1f, 1f, 5f, 5f)));

        GameObject body = Make("Body", Vector2.zero, go.transform);
        Animator bodyAnimator = body.AddComponent<Animator>();
        SpriteRenderer bodyRenderer = body.AddComponent<SpriteRenderer>();
        Set(body.AddComponent<AnimOffset>(), ("defaultState", "Idle"), ("adjustSpeed", true));
        GameObject mouth = Make("Mouth", new Vector2(0f, 0.4f), body.transform);
        // The mouth draws at order 5 and its crumbs at order 6, which puts the crumbs on top.
        mouth.AddComponent<SpriteRenderer>().sortingOrder = 5;
        GameObject crumbs = Make("Crumbs", Vector2.zero, mouth.transform);
        crumbs.AddComponent<Renderer>().sortingOrder = 6;
        var claws = new List<SpriteRenderer>();
        var arms = new List<SpriteRenderer>();
        // Side -1 places a claw and an arm on the left and side +1 places them on the right; the
        // two lists fill in step, so arm i reaches to claw i.
        foreach (float side in new[] { -1f, 1f })
        {
            GameObject claw = Make("Claw", new Vector2(0.6f * side, 0.5f), body.transform);
            Set(claw.AddComponent<CrabClaw>(), ("m_MaxLocalDistance", 0.5f), ("m_MoveSpeed", 10f));
            claws.Add(claw.AddComponent<SpriteRenderer>());
            GameObject arm = Make("Arm", new Vector2(0.3f * side, 0.2f), body.transform);
            arms.Add(arm.AddComponent<SpriteRenderer>());
            Set(arm.AddComponent<CrabArm>(), ("endPoint", claw.transform));
        }
        // The particle system on Crumbs becomes the crab's mouth particles; Program reads its
        // start colours after a crab is eaten.
        Set(body.AddComponent<CrabAnimator>(), ("body", bodyAnimator), ("bodySpriteRenderer", bodyRenderer), ("mouth", mouth.AddComponent<Animator>()),
            ("mouthParticles", crumbs.AddComponent<ParticleSystem>()), ("shellsParent", Make("Shells", Vector2.zero, body.transform).transform));
        // Called once the claw and arm renderers exist, since the selector takes them as lists.
        Selector(body, bodyRenderer, claws, arms);

        GameObject bar = Make("Progress Bar", new Vector2(0f, -0.8f), go.transform);
        GameObject fill = Make("Fill", Vector2.zero, bar.transform);
        fill.AddComponent<SpriteRenderer>();
        Set(go.AddComponent<CrabAppearanceHandler>(), ("m_ChangeSpeedDuration", 0.5f), ("m_CrabSpeedCutoffForAnimate", 0.1f), ("m_SizeCurve", SizeCurve),
            ("mCrabAnimator", body.GetComponent<CrabAnimator>()), ("m_ProgressBar", Set(bar.AddComponent<ProgressBar>(), ("m_Fill", fill.transform))));
        go.AddComponent<SpriteSortingLayer>();
        go.AddComponent<CameraZoomTarget>();
        // The crab is listed with the players before it wakes; this needs PlayerManager.instance,
        // which World sets up.
        PlayerManager.instance.m_Players.Add(crab);
        return Activate(crab);
    }

    /// <summary>
    /// The renderers of a crab's look, with one sprite set a player.
    /// </summary>
    static CrabSpritesSelector Selector(GameObject body, SpriteRenderer bodyRenderer, List<SpriteRenderer> claws, List<SpriteRenderer> arms)
    {
        var sets = new List<CrabSpritesSelector.CrabSpriteSet>();
        foreach (string player in Players)
        {
            // Red's arms are red and every other player's arms are blue.
            var set = new CrabSpritesSelector.CrabSpriteSet { armColor = player == "Red" ? Color.red : new Color(0f, 0f, 1f) };
            foreach (FieldInfo sprite in typeof(CrabSpritesSelector.CrabSpriteSet).GetFields().Where(field => field.FieldType == typeof(Sprite)))
            {
                // Every Sprite field of a set gets a sprite named after the player and the field,
                // and that name is what Program prints for the body.
                sprite.SetValue(set, new Sprite { name = player + " " + sprite.Name });
            }
            sets.Add(set);
        }
        var none = new List<SpriteRenderer>();
        CrabSpritesSelector selector = Set(body.AddComponent<CrabSpritesSelector>(), ("playerSpriteSets", sets));
        selector.leftEye = Make("Left Eye", new Vector2(-0.2f, 0.3f), body.transform).AddComponent<SpriteRenderer>();
        selector.rightEye = Make("Right Eye", new Vector2(0.2f, 0.3f), body.transform).AddComponent<SpriteRenderer>();
        selector.body = bodyRenderer;
        selector.upperClaws = claws;
        selector.arms = arms;
        selector.eyeStalks = selector.lowerClaws = selector.lowerLeg1s = selector.upperLeg1s = selector.lowerLeg2s = selector.upperLeg2s = none;
        return selector;
    }

    /// <summary>
    /// Food that scales in; a shrimp also carries a hitbox.
    /// </summary>
    public static Food Food(float size, float value, Vector2 position, bool shrimp = false)
    {
        // Shrimp are named "Shrimp" so that their clones can be counted as "Shrimp(Clone)".
        GameObject go = Make(shrimp ? "Shrimp" : "Food", position, null, "Food");
        go.AddComponent<Size>().Value = size;
        Food food = go.AddComponent<Food>();
        food.Value = value;
        // The two crumb colours; Program prints the crumb range set on the eater.
        food.crumbColor1 = new Color(1f, 0.8f, 0.4f);
        food.crumbColor2 = new Color(0.6f, 0.4f, 0.2f);
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<CircleCollider2D>().radius = 0.3f;
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<RandomStartRotation>();
        TweenScaleOnEnable scaleIn = go.AddComponent<TweenScaleOnEnable>();
        scaleIn.Duration = 0.2f;
        // Scales in from 0 to full size over 0.2 s along an ease-in-out curve.
        scaleIn.NormalizedScale = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
        if (shrimp)
        {
            // The shrimp's hitbox is a child trigger, so it hits crabs apart from the food's own
            // collider.
            GameObject hitbox = Make("Hitbox", Vector2.zero, go.transform);
            hitbox.AddComponent<CircleCollider2D>().isTrigger = true;
            hitbox.AddComponent<NeutralHitbox>();
        }
        return Activate(food);
    }

    static GameObject Shell(string name, int minSize, int maxSize, Vector2 position)
    {
        GameObject go = Make(name, position, null, "Shell");
        // A shell's Size starts out at the smallest size that can wear it.
        go.AddComponent<Size>().Value = minSize;
        GameObject shatter = Make("Shatter", Vector2.zero, go.transform);
        // This has to be deactivated explicitly, because Make leaves children active.
        shatter.SetActive(false);
        shatter.AddComponent<Renderer>();
        Shell shell = Set(go.AddComponent<Shell>(), ("mShatterParticles", shatter.AddComponent<ParticleSystem>()));
        shell.ShellLayer = "Shell";
        shell.OnCrabLayer = "OnCrab";
        shell.MinSizeToWear = minSize;
        shell.MaxSizeToWear = maxSize;
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<CircleCollider2D>().radius = 0.4f;
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<ChildSpriteSortingLayer>();
        // The shell is returned inactive so that each kind of shell can add its power component
        // before Activate.
        return go;
    }

    public static Shell PlainShell(int minSize, int maxSize, Vector2 position)
    {
        return Activate(Shell("Shell", minSize, maxSize, position).GetComponent<Shell>());
    }

    public static ShellPowerFan FanShell(int minSize, int maxSize, Vector2 position)
    {
        GameObject go = Shell("Fan Shell", minSize, maxSize, position);
        ShellPowerFan fan = go.AddComponent<ShellPowerFan>();
        // The rotor is a child that the fan turns; Program prints its z angle.
        fan.m_Rotater = Make("Rotor", Vector2.zero, go.transform).transform;
        fan.m_Force = 5f;
        fan.m_RotationSpeed = 720f;
        fan.m_MaxRotationSpeed = 1440f;
        return Activate(fan);
    }

    public static ShellPowerFoodMagnet MagnetShell(int minSize, int maxSize, Vector2 position)
    {
        GameObject go = Shell("Magnet Shell", minSize, maxSize, position);
        ShellPowerFoodMagnet magnet = go.AddComponent<ShellPowerFoodMagnet>();
        // Pulls only objects on the Food layer within radius 3, scaled by the distance curve from
        // 1 down to 0.5.
        magnet.m_LayersToCheck = Layers("Food");
        magnet.m_PullForce = 20f;
        magnet.m_Radius = 3f;
        magnet.m_DistanceCurve = AnimationCurve.Linear(0f, 1f, 1f, 0.5f);
        magnet.magnetEffect = Make("Magnet Effect", Vector2.zero, go.transform);
        return Activate(magnet);
    }

    public static ShellPowerGun GunShell(int minSize, int maxSize, Vector2 position)
    {
        GameObject shot = Make("Shot", Vector2.zero);
        shot.AddComponent<Rigidbody2D>();
        CircleCollider2D shotCollider = shot.AddComponent<CircleCollider2D>();
        shotCollider.isTrigger = true;
        shotCollider.radius = 0.2f;
        shot.AddComponent<NeutralHitbox>();

        GameObject go = Shell("Gun Shell", minSize, maxSize, position);
        ShellPowerGun gun = go.AddComponent<ShellPowerGun>();
        gun.m_Cooldown = 0.5f;
        gun.shotPrefab = Prefab(shot);
        gun.shotForce = 10f;
        // Shots spawn 0.2 to the shell's right and fly along +x.
        gun.mShotSpawnPosition = Make("Muzzle", new Vector2(0.2f, 0f), go.transform).transform;
        gun.fireDirection = new Vector3(1f, 0f);
        gun.useSound = true;
        return Activate(gun);
    }

    public static ShellPowerShrimpGun ShrimpGunShell(int minSize, int maxSize, Vector2 position)
    {
        GameObject go = Shell("Shrimp Gun Shell", minSize, maxSize, position);
        ShellPowerShrimpGun shrimpGun = go.AddComponent<ShellPowerShrimpGun>();
        shrimpGun.m_Cooldown = 2f;
        // The shrimp gun shoots copies of a parked shrimp food worth 2 that carries a hitbox.
        shrimpGun.shotPrefab = Prefab(Food(1f, 2f, Vector2.zero, true).gameObject);
        shrimpGun.shotForce = 4f;
        shrimpGun.mShotSpawnPosition = Make("Muzzle", new Vector2(0.5f, 0f), go.transform).transform;
        shrimpGun.fireDirection = new Vector3(1f, 0f);
        return Activate(shrimpGun);
    }

    /// <summary>
    /// Seaweed whose animation starts at a random point.
    /// </summary>
    public static Animation Seaweed(string defaultState, Vector2 position)
    {
        GameObject go = Make("Seaweed", position);
        Animation animation = go.AddComponent<Animation>();
        animation.clip = new AnimationClip { length = 2f };
        // Program passes an empty default state.
        go.AddComponent<AnimOffset>().defaultState = defaultState;
        return Activate(animation);
    }

    /// <summary>
    /// A camera-target track with an Add clip and a Remove clip, played as a PlayableDirector would:
    /// the track's mixer, each clip's playable connected to it, then Play. Evaluate it every frame.
    /// </summary>
    public static (PC2DAddOrRemoveCameraTargetTrack, PlayableGraph) CameraTargetTrack(Transform target, double addAt, double removeAt)
    {
        var track = new PC2DAddOrRemoveCameraTargetTrack();
        // Builds two clips, Add at addAt and Remove at removeAt, and binds both to the target
        // through defaultValue, which the stub's Resolve returns.
        foreach (var (action, start) in new[] { (PC2DAddOrRemoveCameraTarget.Add, addAt), (PC2DAddOrRemoveCameraTarget.Remove, removeAt) })
        {
            TimelineClip clip = track.CreateClip<PC2DAddOrRemoveCameraTargetClip>();
            clip.start = start;
            var asset = (PC2DAddOrRemoveCameraTargetClip)clip.asset;
            asset.template.action = action;
            asset.cameraTarget.defaultValue = target;
        }
        PlayableGraph graph = PlayableGraph.Create();
        // The mixer gets two inputs, one for each clip.
        Playable mixer = track.CreateTrackMixer(graph, null, 2);
        int input = 0;
        foreach (TimelineClip clip in track.GetClips())
        {
            // Clips are connected in creation order, so the Add clip goes to input 0 and the
            // Remove clip to input 1.
            graph.Connect(((PlayableAsset)clip.asset).CreatePlayable(graph, null), 0, mixer, input++);
        }
        // Play calls OnGraphStart on every behaviour; after this, Frame evaluates the graph.
        graph.Play();
        return (track, graph);
    }

    public static VictoryCrab Victory()
    {
        GameObject go = Make("Victory Crab", Vector2.zero);
        GameObject body = Make("Body", Vector2.zero, go.transform);
        Animator bodyAnimator = body.AddComponent<Animator>();
        // The victory crab has no claws or arms, so it gets empty lists, but it uses the same
        // per-player sprite sets.
        CrabSpritesSelector selector = Selector(body, body.AddComponent<SpriteRenderer>(), new List<SpriteRenderer>(), new List<SpriteRenderer>());
        return Activate(Set(go.AddComponent<VictoryCrab>(), ("bodyAnim", bodyAnimator), ("selector", selector)));
    }
}
