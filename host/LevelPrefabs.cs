// The level prefabs, made in code from the project's own components as the prefab files would make them, and the
// asset bundles that hold them. Art is a blank placeholder: a SpriteRenderer where a component looks for a renderer.
using System.Collections.Generic;
using Game;
using TordeRel;
using UnityEngine;
using UnityEngine.StandIn;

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
            Key(holder.transform),
            KeyDoor(holder.transform),
            Switch(holder.transform),
            Mover(holder.transform),
            Barrel(holder.transform),
            ForceField(holder.transform),
            Rect(holder.transform, "LevelRect"),
            SecretRoom(holder.transform),
            RewardPickup(holder.transform),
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
    /// Its art emerges when the level starts; the emerge animation's end lets the player tap to start.
    /// </summary>
    private static GameObject Character(Transform holder)
    {
        var go = Object(holder, "Character", "Character");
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
        Art(emerge.transform, "Body");
        return go;
    }

    /// <summary>A block of one surface kind, its layer naming the kind; the level stretches it by the scale.</summary>
    private static GameObject Surface(Transform holder, string name, string layer)
    {
        var go = Object(holder, name, layer);
        StillBody(go);
        RectangleCollider(go);
        Art(go.transform);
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
        Object(Object(go.transform, "Enabled").AddComponent<IsCheckpointEnabledVisibility>().transform, "Open");
        Object(Object(go.transform, "Triggered").AddComponent<IsCheckpointTriggeredVisibility>().transform, "Passed");
        return go;
    }

    private static GameObject Jelly(Transform holder)
    {
        var go = Object(holder, "Jelly");
        Circle(go, 0.3f, true);
        go.AddComponent<Jelly>().rend = new Renderer[] { Art(go.transform) };
        return go;
    }

    /// <summary>A key, named in the level; collected, it hangs on the character's inventory until a door uses it.</summary>
    private static GameObject Key(Transform holder)
    {
        var go = Object(holder, "Key");
        go.AddComponent<Rigidbody2D>().isKinematic = true;
        Circle(go, 0.3f, true);
        go.AddComponent<Key>().deactivateWhenUsed = new[] { Art(go.transform).gameObject };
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
    private static GameObject Mover(Transform holder)
    {
        var go = Object(holder, "Mover");
        go.AddComponent<AnimationTimer>().AutoStart = false;
        var mover = go.AddComponent<PathMover>();
        mover.curve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
        var path = Object(go.transform, "Path").AddComponent<Path>();
        path.nodes = new List<PathPoint2D> { new PathPoint2D(Vector2.zero, 0f), new PathPoint2D(new Vector2(0f, 3f), 0f) };
        mover.path = path;
        Object(go.transform, "Controller").AddComponent<StartAnimationTimerOnSwitch>();
        var platform = Object(go.transform, "Platform", "Normal");
        StillBody(platform);
        RectangleCollider(platform).size = new Vector2(2f, 0.5f);
        Art(platform.transform);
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
        return go;
    }

    /// <summary>The region the camera covers while the character is inside it.</summary>
    private static GameObject Rect(Transform holder, string name)
    {
        var go = Object(holder, name);
        go.AddComponent<LevelRect>();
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
}
