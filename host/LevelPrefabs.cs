// The level prefabs, made in code from the project's own components as the prefab files would make them, and the
// asset bundles that hold them. Art is a blank placeholder: a SpriteRenderer where a component looks for a renderer.
using System.Collections.Generic;
using Game;
using TordeRel;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

public static class LevelPrefabs
{
    /// <summary>The bundle LevelDataSerialization loads the level objects from.</summary>
    public const string PrefabBundle = "prefabsbundle";

    /// <summary>The theme of every level: LevelDataSerialization loads "themesbundle." + this variant first.</summary>
    public const string ThemeVariant = "default";

    /// <summary>Makes the prefabs and registers the bundles the level asks for (the theme has no art).</summary>
    public static void RegisterBundles()
    {
        AssetBundles.Register(PrefabBundle, Build().ToArray());
        AssetBundles.Register("themesbundle." + ThemeVariant);
    }

    /// <summary>
    /// The prefabs, each under one inactive holder object, so that they never wake: like prefab assets they are only
    /// copied. GameObjectHelper.Instantiate activates the copies.
    /// </summary>
    public static List<GameObject> Build()
    {
        var holder = new GameObject("LevelPrefabs");
        holder.SetActive(false);
        var checkpointCharacter = CheckpointCharacter(holder.transform);
        return new List<GameObject>
        {
            Character(holder.transform),
            Surface(holder.transform, "Ground", "Normal"),
            Surface(holder.transform, "Wall", "SlideWall"),
            Surface(holder.transform, "Sticky", "Sticky"),
            Bouncy(holder.transform),
            Lethal(holder.transform),
            Finish(holder.transform),
            Checkpoint(holder.transform, checkpointCharacter),
            Jelly(holder.transform),
            Item<Key>(holder.transform, "Key"),
            KeyDoor(holder.transform),
            Switch(holder.transform),
            Mover(holder.transform),
            Barrel(holder.transform),
            ForceField(holder.transform),
            Rect(holder.transform, "LevelRect"),
            SecretRoom(holder.transform),
            RewardPickup(holder.transform),
            Item<InventoryItem>(holder.transform, "Item"),
            Background(holder.transform),
            Fader(holder.transform),
            Vanishing<VanishingObjectTime>(holder.transform, "VanishingTime"),
            Vanishing<VanishingObjectRotations>(holder.transform, "VanishingRotations"),
            OneWay(holder.transform),
            Lift(holder.transform),
            Mover(holder.transform, "Elevator", "Cabin"),
            Shuttle(holder.transform),
            Lever(holder.transform),
            Overlay(holder.transform),
            CollisionSwitch(holder.transform),
            SwitchDoor(holder.transform),
            SwingDoor(holder.transform),
            Object(holder.transform, "SquashKill").AddComponent<SquashKill>().gameObject,
        };
    }

    private static int Layer(string name)
    {
        return LayerMask.NameToLayer(name);
    }

    private static GameObject Object(Transform parent, string name, string layer = "Default")
    {
        var go = new GameObject(name) { layer = Layer(layer) };
        go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>A blank sprite child, the art's placeholder.</summary>
    private static SpriteRenderer Art(Transform parent, string name = "Art")
    {
        return Object(parent, name).AddComponent<SpriteRenderer>();
    }

    /// <summary>Level geometry holds still: a kinematic body, as the joints and handlers need one to attach to.</summary>
    private static void StillBody(GameObject go)
    {
        go.AddComponent<Rigidbody2D>().isKinematic = true;
    }

    private static RectangleColliderCreator RectangleCollider(GameObject go, bool isTrigger = false)
    {
        var creator = go.AddComponent<RectangleColliderCreator>();
        creator.isTrigger = isTrigger;
        return creator;
    }

    private static CircleCollider2D Circle(GameObject go, float radius, bool isTrigger)
    {
        var collider = go.AddComponent<CircleCollider2D>();
        collider.radius = radius;
        collider.isTrigger = isTrigger;
        return collider;
    }

    /// <summary>
    /// The player's character, placed at the level's start: one circle body with the handler of each surface kind.
    /// Its art emerges when the level starts; the emerge animation's end lets the player tap to start. It measures
    /// the way and the time in the air, leaves an effect where it dies, and has a tail, wall dust and the arrow of
    /// the next jump; its body turns to impacts, squashes and faces the way of the jump.
    /// </summary>
    private static GameObject Character(Transform holder)
    {
        var go = Object(holder, "Character", "Character");
        go.tag = "Character";
        go.AddComponent<Rigidbody2D>();
        Circle(go, 0.5f, false);
        var physics = go.AddComponent<CharacterPhysics>();
        int surfaces = 0;
        foreach (var layer in new[] { "Normal", "Normal+1", "Normal+2", "Sticky", "Sticky+1", "Sticky+2", "SlideWall", "SlideWall+1", "SlideWall+2", "Bouncy", "Barrel" })
            surfaces |= 1 << Layer(layer);
        physics.circleCastColliderMask = surfaces;
        physics.levelObjectSurfaceColliderMask = 1 << Layer("LevelObjectSurface");
        go.AddComponent<FixedJoint2D>().enabled = false;
        go.AddComponent<NormalCollisionHandler>();
        go.AddComponent<BouncyCollisionHandler>();
        go.AddComponent<WallCollisionHandler>();
        go.AddComponent<StickyObjectCollisionHandler>();
        go.AddComponent<LethalCollisionHandler>();
        go.AddComponent<BarrelCollisionHandler>();
        go.AddComponent<InstantBarrelCollisionHandler>();
        go.AddComponent<CharacterStarter>();
        go.AddComponent<Inventory>();
        go.AddComponent<CharacterIngameAnimationStateMachine>();
        go.AddComponent<TravellOMeter>();
        var deathEffect = Object(holder, "DeathEffect");
        var deaths = go.AddComponent<DeathEffectsSpawner>();
        foreach (CharacterDeathInformation.TypeOfDeath death in System.Enum.GetValues(typeof(CharacterDeathInformation.TypeOfDeath)))
            deaths.effects.Add(new DeathEffect { typeOfDeath = death, prefab = deathEffect });

        var tail = Object(go.transform, "Tail");
        tail.AddComponent<TrailRenderer>();
        tail.AddComponent<TailRotator>();
        tail.AddComponent<TailWobbler>();
        tail.AddComponent<TailTrailScaler>();
        tail.AddComponent<TrailResetter>();
        var wallDust = Object(go.transform, "WallDust");
        wallDust.AddComponent<SetUpVectorWhenOnWall>();
        wallDust.AddComponent<IsCharacterOnWallParticleEmissionEnabled>();
        Object(wallDust.transform, "Dust").AddComponent<ParticleSystem>().gameObject.AddComponent<UnscaledTimeParticle>();
        var jumpArrow = Object(go.transform, "JumpArrow");
        jumpArrow.AddComponent<Rigidbody2D>().isKinematic = true;
        jumpArrow.AddComponent<PositionAndRotateOverCharacter>();

        var emerge = Object(go.transform, "Emerge");
        emerge.AddComponent<CharacterStateVisibility>().visibleOn = new List<CharacterIngameAnimationStateMachine.CharacterVisibilityState>
        {
            CharacterIngameAnimationStateMachine.CharacterVisibilityState.EmergeAnimation,
            CharacterIngameAnimationStateMachine.CharacterVisibilityState.Jumped,
            CharacterIngameAnimationStateMachine.CharacterVisibilityState.Normal,
            CharacterIngameAnimationStateMachine.CharacterVisibilityState.Sticky,
            CharacterIngameAnimationStateMachine.CharacterVisibilityState.Wall,
            CharacterIngameAnimationStateMachine.CharacterVisibilityState.Barrel,
            CharacterIngameAnimationStateMachine.CharacterVisibilityState.Falling,
            CharacterIngameAnimationStateMachine.CharacterVisibilityState.FinishAnim,
        };
        emerge.AddComponent<EmergeVisibilityAnimator>();
        emerge.AddComponent<SetToTapToStartOnEmergeAnimationFinished>();
        var body = Art(emerge.transform, "Body").gameObject;
        body.AddComponent<Animator>();
        body.AddComponent<SquashAndStretchAnimator>();
        body.AddComponent<GameObjectFlipByVelocity>();
        body.SetActive(false);
        // The body's animation is triggered as the character lands on a wall or sticks; dust where it lands.
        var stateAnimation = Object(go.transform, "StateAnimation").AddComponent<CharacterStateChangedAnimation>();
        stateAnimation.triggerOn = new List<CharacterIngameAnimationStateMachine.CharacterVisibilityState>
        {
            CharacterIngameAnimationStateMachine.CharacterVisibilityState.Wall, CharacterIngameAnimationStateMachine.CharacterVisibilityState.Sticky
        };
        stateAnimation.animator = body.GetComponent<Animator>();
        Object(go.transform, "LandingEffects").AddComponent<CharacterStateMachineEffect>().characterEffects = new[]
        {
            new CharacterEffect { visibleOn = new List<CharacterIngameAnimationStateMachine.CharacterVisibilityState> { CharacterIngameAnimationStateMachine.CharacterVisibilityState.Normal }, prefab = Object(holder, "LandingDust") }
        };
        return go;
    }

    /// <summary>A block of one surface kind, its layer naming the kind; the level stretches it by the scale.</summary>
    private static GameObject Surface(Transform holder, string name, string layer)
    {
        return Block(holder, name, layer, new Vector2(1f, 1f));
    }

    /// <summary>A still block of the layer's surface kind, of that size, with its art.</summary>
    private static GameObject Block(Transform parent, string name, string layer, Vector2 size)
    {
        var go = Object(parent, name, layer);
        StillBody(go);
        RectangleCollider(go).size = size;
        Art(go.transform);
        Object(go.transform, "Border").AddComponent<BorderBodySpriteTransform>();
        return go;
    }

    /// <summary>A surface whose material sends the character back (its collider creator reshapes this collider).</summary>
    private static GameObject Bouncy(Transform holder)
    {
        var go = Surface(holder, "Bouncy", "Bouncy");
        go.AddComponent<PolygonCollider2D>().sharedMaterial = new PhysicsMaterial2D { bounciness = 0.9f };
        return go;
    }

    private static GameObject Lethal(Transform holder)
    {
        var go = Surface(holder, "Lethal", "Lethal");
        go.AddComponent<Death>().typeOfDeath = CharacterDeathInformation.TypeOfDeath.Buzzsaw;
        Object(go.transform, "Saw").AddComponent<ResetTransform>();
        return go;
    }

    private static GameObject Finish(Transform holder)
    {
        var go = Object(holder, "Finish");
        Circle(go, 0.75f, true);
        go.AddComponent<SpringJoint2D>();
        var finish = go.AddComponent<Finish>();
        Scenes.Serialize(finish, "editorMarker", Object(go.transform, "EditorMarker"));
        Art(go.transform);
        return go;
    }

    /// <summary>
    /// A checkpoint: the energy barrier with its respawn point (and the direction the character is pushed on
    /// continuing) and the trigger that records passing it, there while the checkpoint is open and not yet passed
    /// (saved inactive, so that it wakes when first shown). The barrier places the checkpoint character beside it.
    /// </summary>
    private static GameObject Checkpoint(Transform holder, GameObject checkpointCharacter)
    {
        var go = Object(holder, "Checkpoint");
        go.AddComponent<EnergyBarrier>().characterPrefafab = checkpointCharacter;
        var respawn = Object(go.transform, "Respawn");
        respawn.AddComponent<CharacterRespawn>().restartVector = Vector2.zero;
        Object(Object(respawn.transform, "Respawning").AddComponent<IsCharacterRespawningOnRespawnVisibility>().transform, "RespawnEffect");
        Object(Object(go.transform, "Refund").AddComponent<IsEnergyBarrierRefundAvailableVisibility>().transform, "RefundAvailable");
        var direction = Object(respawn.transform, "Direction");
        direction.AddComponent<Path>();
        direction.AddComponent<MeshFilter>();
        direction.AddComponent<PathMeshCreator>();
        var open = Object(go.transform, "Open").AddComponent<IsCheckpointEnabledVisibility>();
        var notPassed = Object(open.transform, "NotPassed").AddComponent<IsCheckpointTriggeredVisibility>();
        Scenes.Serialize(notPassed, "invert", true);
        var trigger = Object(notPassed.transform, "Trigger");
        RectangleCollider(trigger, true).size = new Vector2(2f, 4f);
        trigger.AddComponent<CheckpointTrigger>();
        trigger.SetActive(false);
        notPassed.gameObject.SetActive(false);
        return go;
    }

    /// <summary>The figure at a checkpoint, bound to its barrier: it shows whether the checkpoint is open and passed.</summary>
    private static GameObject CheckpointCharacter(Transform holder)
    {
        var go = Object(holder, "CheckpointCharacter");
        go.AddComponent<CheckpointRootBinding>();
        go.AddComponent<LookAtCharacter>();
        Object(Object(go.transform, "Enabled").AddComponent<IsCheckpointEnabledVisibility>().transform, "Open");
        Object(Object(go.transform, "Triggered").AddComponent<IsCheckpointTriggeredVisibility>().transform, "Passed");
        return go;
    }

    private static GameObject Jelly(Transform holder)
    {
        var go = Object(holder, "Jelly");
        Circle(go, 0.3f, true);
        go.AddComponent<Jelly>().rend = new Renderer[] { Art(go.transform) };
        go.AddComponent<JellyWaker>().animator = go.AddComponent<Animator>();
        return go;
    }

    /// <summary>
    /// An item (a key, or any item), named in the level; collected, it hangs on the character's inventory until a
    /// door uses it.
    /// </summary>
    private static GameObject Item<T>(Transform holder, string name) where T : InventoryItem
    {
        var go = Object(holder, name);
        go.AddComponent<Rigidbody2D>().isKinematic = true;
        Circle(go, 0.3f, true);
        go.AddComponent<T>().deactivateWhenUsed = new[] { Art(go.transform).gameObject };
        return go;
    }

    /// <summary>A door of normal surface that opens for the character holding its key.</summary>
    private static GameObject KeyDoor(Transform holder)
    {
        var go = Object(holder, "KeyDoor");
        StillBody(go);
        go.AddComponent<KeyDoor>();
        var door = Object(go.transform, "Door", "Normal");
        RectangleCollider(door);
        Art(door.transform);
        var closed = Object(go.transform, "Closed");
        closed.AddComponent<KeyDoorStateVisibility>().visibleWhen = global::KeyDoor.DoorState.CLOSED;
        Object(closed.transform, "Locked");
        return go;
    }

    /// <summary>A button the character switches by passing through it.</summary>
    private static GameObject Switch(Transform holder)
    {
        var go = Object(holder, "Switch");
        RectangleCollider(go, true);
        go.AddComponent<SwitchButton>();
        var on = Object(go.transform, "On");
        on.AddComponent<IsSwitchOnVisibility>().switchName = SwitchSystem.SwitchName.HIERARCHY;
        Object(on.transform, "Pressed");
        return go;
    }

    /// <summary>
    /// A platform that a switch drives along a path: the timer runs the path mover's curve while the controller's
    /// switch is on.
    /// </summary>
    private static GameObject Mover(Transform holder, string name = "Mover", string platformName = "Platform")
    {
        var go = PathPlatform(holder, name, platformName);
        Object(go.transform, "Controller").AddComponent<StartAnimationTimerOnSwitch>();
        return go;
    }

    /// <summary>A platform that the timer moves 3 up along a path, by the path mover's curve, once started.</summary>
    private static GameObject PathPlatform(Transform holder, string name, string platformName)
    {
        var go = Object(holder, name);
        go.AddComponent<AnimationTimer>().AutoStart = false;
        var mover = go.AddComponent<PathMover>();
        mover.curve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
        var path = Object(go.transform, "Path").AddComponent<Path>();
        path.nodes = new List<PathPoint2D> { new PathPoint2D(Vector2.zero, 0f), new PathPoint2D(new Vector2(0f, 3f), 0f) };
        mover.path = path;
        Block(go.transform, platformName, "Normal", new Vector2(2f, 0.5f));
        return go;
    }

    /// <summary>A platform whose timer the level may start with play; its controller takes it back to the start at the end.</summary>
    private static GameObject Shuttle(Transform holder)
    {
        var go = PathPlatform(holder, "Shuttle", "Car");
        Object(go.transform, "Controller").AddComponent<ExternalAnimationTimerController>().controlType = ExternalAnimationTimerController.RunType.OnceAndResetOnEndOfAnim;
        return go;
    }

    /// <summary>A platform that starts moving (its timer) when the character lands on it; the level may offset its start.</summary>
    private static GameObject Lift(Transform holder)
    {
        var go = PathPlatform(holder, "Lift", "Board");
        var board = go.transform.Find("Board").gameObject;
        board.AddComponent<StartAnimationTimerOnCollision>();
        board.AddComponent<AnimationTimerStartOffset>();
        return go;
    }

    /// <summary>A barrel that holds the character until a tap shoots it out along the barrel's up.</summary>
    private static GameObject Barrel(Transform holder)
    {
        var go = Object(holder, "Barrel");
        var barrel = Object(go.transform, "Barrel", "Barrel");
        StillBody(barrel);
        Circle(barrel, 0.6f, false);
        barrel.AddComponent<Barrel>().loadedSystem = Object(barrel.transform, "Loaded").AddComponent<ParticleSystem>();
        Art(barrel.transform);
        return go;
    }

    /// <summary>A stream that pushes the character along its path.</summary>
    private static GameObject ForceField(Transform holder)
    {
        var go = Object(holder, "ForceField");
        go.AddComponent<Path>().nodes = new List<PathPoint2D> { new PathPoint2D(Vector2.zero, 0f), new PathPoint2D(new Vector2(4f, 0f), 0f) };
        var field = go.AddComponent<AreaForceFieldCreator>();
        field.fieldWidth = 2f;
        field.magnitude = 30f;
        go.AddComponent<ParticleSystem>().gameObject.AddComponent<ParticleSystemAnimationCurveFeeder>();
        return go;
    }

    /// <summary>The region the camera covers while the character is inside it.</summary>
    private static GameObject Rect(Transform holder, string name)
    {
        var go = Object(holder, name);
        go.AddComponent<LevelRect>();
        Object(go.transform, "Canvas").AddComponent<Canvas>().gameObject.AddComponent<SetCanvasPlaneDistanceFromLevelRect>().levelRect = go.GetComponent<LevelRect>();
        return go;
    }

    /// <summary>A secret room: a level rect marked secret, with the hint that shows once it is unlocked.</summary>
    private static GameObject SecretRoom(Transform holder)
    {
        var go = Rect(holder, "SecretRoom");
        go.GetComponent<LevelRect>().secret = true;
        Object(Object(go.transform, "Hint").AddComponent<IsSecretLevelRectHintUnlockedVisibility>().transform, "HintMarker");
        return go;
    }

    /// <summary>A reward of the level to pick up: the level saves which of its rewards (by id) the binding gives.</summary>
    private static GameObject RewardPickup(Transform holder)
    {
        var go = Object(holder, "RewardPickup");
        Circle(go, 0.4f, true);
        go.AddComponent<LevelRewardBinding>();
        go.AddComponent<RewardPickup>();
        Art(go.transform);
        return go;
    }

    /// <summary>The backdrop of a level rect: it covers the rect and follows the camera; the level may hide its sprite.</summary>
    private static GameObject Background(Transform holder)
    {
        var go = Object(holder, "Background");
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<Game.Background>();
        go.AddComponent<DisableSpriteRenderer>();
        var layers = Object(go.transform, "Layers");
        layers.AddComponent<Game.BackgroundVisualization>();
        Art(layers.transform);
        return go;
    }

    /// <summary>A foreground that fades (its material's alpha, by the level's curve) while the character is under it.</summary>
    private static GameObject Fader(Transform holder)
    {
        var go = Object(holder, "Fader");
        go.AddComponent<MeshRenderer>().sharedMaterial = new Material();
        RectangleCollider(go, true);
        go.AddComponent<VanishOnOverlap>().fadeAlpha = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(0.5f, 0.2f));
        return go;
    }

    /// <summary>
    /// A platform that vanishes by its kind (after a time stood on, or after touches of its counter while stood on) until
    /// the level resets: its visibility shrinks it away with the colliders off, then hides it; the fill shows what is left.
    /// </summary>
    private static GameObject Vanishing<T>(Transform holder, string name) where T : VanishingObject
    {
        var go = Object(holder, name);
        if (typeof(T) == typeof(VanishingObjectRotations)) RectangleCollider(go, true).size = new Vector2(2.2f, 1.2f);
        Scenes.Serialize(go.AddComponent<T>(), "fillImage", Object(go.transform, "Fill").AddComponent<Image>());
        var visible = Object(go.transform, "Visible");
        visible.AddComponent<VanishingObjectVisibility>();
        visible.AddComponent<VanishVisibilityAnimatorDeactivateAllColliders>();
        Block(visible.transform, "Surface", "Normal", new Vector2(2f, 0.4f));
        return go;
    }

    /// <summary>
    /// A one-way platform: the character passes up through it and lands on it from above (the appender's effectors);
    /// its layer is the level's, and the path outlines it for the polygon and deactivator triggers.
    /// </summary>
    private static GameObject OneWay(Transform holder)
    {
        var go = Object(holder, "OneWay");
        go.AddComponent<PlatformEffectorAppender>();
        var outline = new List<PathPoint2D>
        {
            new PathPoint2D(new Vector2(-1f, 0.1f), 0f), new PathPoint2D(new Vector2(1f, 0.1f), 0f),
            new PathPoint2D(new Vector2(1f, -0.1f), 0f), new PathPoint2D(new Vector2(-1f, -0.1f), 0f),
        };
        var top = Object(go.transform, "Top");
        top.AddComponent<Path>().nodes = outline;
        top.AddComponent<OneWayPolygonColliderCreator>();
        var deactivator = Object(go.transform, "Deactivator");
        deactivator.AddComponent<Path>().nodes = outline;
        deactivator.AddComponent<OneWayRectangleDeactivatorColliderCreator>();
        Block(go.transform, "Surface", "Default", new Vector2(2f, 0.2f)).AddComponent<AdjustCollisionLayer>();
        return go;
    }

    /// <summary>What every switch shows: on, pressable, broken, and the cable it lights.</summary>
    private static GameObject SwitchParts(GameObject go)
    {
        var on = Object(go.transform, "On");
        on.AddComponent<IsSwitchOnVisibility>().switchName = SwitchSystem.SwitchName.HIERARCHY;
        Object(on.transform, "SwitchedOn");
        Object(Object(go.transform, "Pressable").AddComponent<SwitchPressableVisibility>().transform, "Ready");
        Object(Object(go.transform, "Broken").AddComponent<SwitchBrokenVisibility>().transform, "Sparks");
        var press = Object(go.transform, "PressAnimation");
        press.AddComponent<PlayButtonPressAnimationOnCharacterSwitches>().anim = press.AddComponent<EmergeVisibilityAnimator>();
        var cable = Object(go.transform, "Cable");
        cable.AddComponent<SpriteRenderer>().sharedMaterial = new Material();
        var listener = cable.AddComponent<CableSwitchListener>();
        listener.switchOnAnimation = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f));
        listener.switchOffAnimation = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(0.5f, 0f));
        return go;
    }

    /// <summary>
    /// A lever the character flips by passing through it the way it points (its up turned by the state); it opens the
    /// gate it holds (4 down its up).
    /// </summary>
    private static GameObject Lever(Transform holder)
    {
        var go = Object(holder, "Lever");
        Circle(go, 0.4f, true);
        go.AddComponent<SwitchLever>();
        Gate(go.transform).transform.localPosition = new Vector3(0f, -4f, 0f);
        return SwitchParts(go);
    }

    /// <summary>A door block shown while the switch of its hierarchy (a Switch, else a DummySwitch) is off.</summary>
    private static GameObject Gate(Transform parent)
    {
        var closed = Object(parent, "Closed");
        var visibility = closed.AddComponent<IsSwitchOnVisibility>();
        visibility.switchName = SwitchSystem.SwitchName.HIERARCHY;
        visibility.visibleWhenSwitchOff = true;
        Block(closed.transform, "DoorBlock", "Normal", new Vector2(0.5f, 3f));
        return closed;
    }

    /// <summary>A switch that is on while the character is inside it.</summary>
    private static GameObject Overlay(Transform holder)
    {
        var go = Object(holder, "Overlay");
        RectangleCollider(go, true);
        go.AddComponent<SwitchOverlay>();
        return SwitchParts(go);
    }

    /// <summary>A block of normal surface that is on while the character stands on (holds) it.</summary>
    private static GameObject CollisionSwitch(Transform holder)
    {
        var go = Object(holder, "CollisionSwitch");
        go.AddComponent<SwitchOnCollision>();
        Block(go.transform, "Block", "Normal", new Vector2(2f, 1f));
        return SwitchParts(go);
    }

    /// <summary>A door that a switch elsewhere drives by name (the dummy switch): closed while the switch is off.</summary>
    private static GameObject SwitchDoor(Transform holder)
    {
        var go = Object(holder, "SwitchDoor");
        go.AddComponent<DummySwitch>();
        Gate(go.transform);
        return go;
    }

    /// <summary>A door hanging on a hinge from its pivot, that the character pushes open; a level reset turns it back.</summary>
    private static GameObject SwingDoor(Transform holder)
    {
        var go = Object(holder, "SwingDoor");
        StillBody(go);
        var leaf = Object(go.transform, "Leaf", "Normal");
        leaf.transform.localPosition = new Vector3(0f, -1f, 0f);
        leaf.AddComponent<Rigidbody2D>().angularDrag = 5f;
        RectangleCollider(leaf).size = new Vector2(0.3f, 2f);
        var hinge = leaf.AddComponent<HingeJoint2D>();
        hinge.anchor = new Vector2(0f, 1f);
        hinge.connectedBody = go.GetComponent<Rigidbody2D>();
        leaf.AddComponent<ResetDoor>();
        leaf.AddComponent<RigidComponentStarter>();
        Art(leaf.transform);
        return go;
    }
}
