// The level files, as the level editor saves them: one per LEVEL row of the level table, written with the project's
// own LevelDataSerializer from the level prefabs. `Host --write-levels FOLDER` writes FOLDER/<level name>.ldat.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;

public static class LevelWriter
{
    /// <summary>A prefab placed in a level: where, turned and stretched how, and the settings it saves differently.</summary>
    private sealed class Placed
    {
        public string prefab;
        public Vector2 position;
        public float angle;
        public Vector2 scale = new Vector2(1f, 1f);
        /// <summary>Saved values by "ComponentType.member"; the other members save the prefab's values.</summary>
        public readonly Dictionary<string, object> settings = new Dictionary<string, object>();

        public Placed Scaled(float width, float height) { scale = new Vector2(width, height); return this; }
        public Placed Turned(float degrees) { angle = degrees; return this; }
        public Placed With(string member, object value) { settings[member] = value; return this; }
    }

    private static Placed At(string prefab, float x, float y)
    {
        return new Placed { prefab = prefab, position = new Vector2(x, y) };
    }

    /// <summary>Writes the file of every level of the table; a level without a design is an error.</summary>
    public static void Write(string folder)
    {
        Player.SetLayers(Scenes.Layers);
        var prefabs = LevelPrefabs.Build().ToDictionary(prefab => prefab.name);
        Directory.CreateDirectory(folder);
        foreach (var name in LevelNames())
        {
            if (!Designs.TryGetValue(name, out var design)) throw new InvalidOperationException("No design for level " + name);
            var data = new SerializedLevelData { levelThemeVariant = LevelPrefabs.ThemeVariant };
            data.levelObjects.AddRange(design().Select(placed => Serialized(placed, prefabs[placed.prefab])));
            if (!LevelDataSerializer.Serialize(data, out var bytes)) throw new InvalidOperationException("Level " + name + " was not written");
            File.WriteAllBytes(Path.Combine(folder, name + ".ldat"), bytes);
            Console.WriteLine("Wrote " + Path.Combine(folder, name + ".ldat") + " (" + data.levelObjects.Count + " objects)");
        }
    }

    /// <summary>The names of the LEVEL rows of the level table.</summary>
    private static IEnumerable<string> LevelNames()
    {
        return File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Data", "Levels.csv"))
            .Select(line => line.Split(','))
            .Where(columns => columns[0] == "LEVEL")
            .Select(columns => columns[1]);
    }

    /// <summary>
    /// The saved form of a placed prefab: its transform, and for every component of the prefab marked SerializeWithLevel
    /// the values of its members marked SerializeFieldWithLevel, found by the keys LevelDataSerialization reads.
    /// </summary>
    private static SerializedLevelPrefab Serialized(Placed placed, GameObject prefab)
    {
        var saved = new SerializedLevelPrefab
        {
            prefabName = placed.prefab,
            position = new Vector3(placed.position.x, placed.position.y, 0f),
            rotation = new Vector3(0f, 0f, placed.angle),
            scale = new Vector3(placed.scale.x, placed.scale.y, 1f),
        };
        const BindingFlags members = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        foreach (var component in prefab.GetComponentsInChildren<Component>(true).Where(c => c.GetType().IsDefined(typeof(SerializeWithLevelAttribute), false)))
        {
            var type = component.GetType();
            var entry = new SerializedComponent
            {
                internalComponentPath = LevelDataSerialization.getPrefabComponentPath(component.gameObject, prefab) + type + type.GetField("optPostFix")?.GetValue(component),
            };
            foreach (var field in type.GetFields(members).Where(f => f.IsDefined(typeof(SerializeFieldWithLevelAttribute), false)))
                entry.serializedComponentSettings.Add(Setting(field, placed, type, field.Name, field.GetValue(component)));
            foreach (var property in type.GetProperties(members).Where(p => p.IsDefined(typeof(SerializeFieldWithLevelAttribute), false)))
                entry.serializedComponentSettings.Add(Setting(property, placed, type, property.Name, property.GetValue(component, null)));
            saved.prefabComponentsWithSerializedSettings.Add(entry);
        }
        return saved;
    }

    private static SerializedComponentSetting Setting(MemberInfo member, Placed placed, Type type, string name, object prefabValue)
    {
        var serializer = new UnitySerializer();
        serializer.Serialize(placed.settings.TryGetValue(type.Name + "." + name, out var value) ? value : prefabValue);
        var attribute = (SerializeFieldWithLevelAttribute)Attribute.GetCustomAttribute(member, typeof(SerializeFieldWithLevelAttribute));
        return new SerializedComponentSetting { internalFieldID = attribute.internalID, fieldData = serializer.ByteArray };
    }

    /// <summary>The camera region of the level: the character's start is inside it.</summary>
    private static Placed Region(float x, float y, float width, float height)
    {
        return At("LevelRect", 0f, 0f).With("LevelRect.id", "main").With("LevelRect.Rect", new Rect(x, y, width, height));
    }

    /// <summary>A block of a surface kind from (x1, y1) to (x2, y2).</summary>
    private static Placed Block(string prefab, float x1, float y1, float x2, float y2)
    {
        return At(prefab, (x1 + x2) / 2f, (y1 + y2) / 2f).Scaled(x2 - x1, y2 - y1);
    }

    /// <summary>A pickup of the level's reward with that id (the number before it in the Rewards column).</summary>
    private static Placed Pickup(int rewardId, float x, float y)
    {
        return At("RewardPickup", x, y).With("LevelRewardBinding.internalRewardID", rewardId);
    }

    private static readonly Dictionary<string, Func<IEnumerable<Placed>>> Designs = new Dictionary<string, Func<IEnumerable<Placed>>>
    {
        // The first level: a shaft of slide walls to climb by jumping from wall to wall, up to the finish, with jellies
        // on the way; leaving the left wall early reaches the reward high on the right wall, leaving it late an item on the
        // way to a sticky stretch of the right wall under a foreground that fades; a background follows the camera.
        ["Level_01"] = () => new[]
        {
            Region(-5f, -2f, 10f, 20f),
            Block("Ground", -5f, -1f, 5f, 0f),
            Block("Wall", -3.5f, -1f, -2.5f, 16f),
            Block("Wall", 2.5f, -1f, 3.5f, 2f),
            Block("Sticky", 2.5f, 2f, 3.5f, 6.5f),
            Block("Wall", 2.5f, 6.5f, 3.5f, 16f),
            At("Background", 0f, 0f).With("DisableSpriteRenderer.disable", true),
            At("Character", -2f, 1.5f),
            At("Jelly", -2f, 3.5f),
            At("Jelly", -1f, 7.2f),
            At("Jelly", 0.5f, 9f),
            At("Jelly", 1f, 10.8f),
            Pickup(1, 2f, 13.5f),
            At("Item", -1f, 4.4f).With("InventoryItem.itemName", "lamp"),
            At("Fader", 1.5f, 4.5f).Scaled(2f, 3f),
            At("Finish", 0f, 12f),
        },
        // A checkpoint on the way up the left wall and a lethal stretch above it, where the jump from the ground ends:
        // a wall jump on the way up gets past it, through jellies and both rewards.
        ["Level_02"] = () => new[]
        {
            Region(-5f, -2f, 10f, 20f),
            Block("Ground", -5f, -1f, 5f, 0f),
            Block("Wall", -3.5f, -1f, -2.5f, 5f),
            Block("Lethal", -3.5f, 5f, -2.5f, 7f),
            Block("Wall", -3.5f, 7f, -2.5f, 16f),
            Block("Wall", 2.5f, -1f, 3.5f, 16f),
            At("Character", -2f, 1.5f),
            At("Checkpoint", -2f, 4.2f).With("EnergyBarrier.id", 1),
            At("Jelly", -1.5f, 4.7f),
            Pickup(1, -1f, 6.05f),
            At("Jelly", -0.5f, 7.35f),
            Pickup(2, 0f, 8.55f),
            At("Finish", 0.8f, 10.3f),
        },
        // A secret room above the shaft, with a hint to buy; jellies on the climb, and the rewards low across the shaft,
        // where a late jump from the left wall goes, down the right wall onto a platform that vanishes after a second
        // stood on and one that vanishes on the first touch of its counter, to the floor that is a switch opening a door.
        ["Level_03"] = () => new[]
        {
            Region(-5f, -2f, 10f, 10f),
            At("SecretRoom", 0f, 0f).With("LevelRect.id", "secret_1").With("LevelRect.Rect", new Rect(-5f, 8f, 10f, 10f)),
            Block("Ground", -5f, -1f, 0.5f, 0f),
            At("CollisionSwitch", 1.5f, -0.5f).With("SwitchOnCollision.switchName", SwitchSystem.SwitchName.OFF2),
            At("SwitchDoor", 4.2f, 3f).With("DummySwitch.switchName", SwitchSystem.SwitchName.OFF2),
            Block("Wall", -3.5f, -1f, -2.5f, 16f),
            Block("Wall", 2.5f, -1f, 3.5f, 16f),
            At("Character", -2f, 1.5f),
            At("Jelly", -2f, 3.5f),
            At("Jelly", -1f, 7.2f),
            At("Jelly", 0f, 8.5f),
            Pickup(1, -0.5f, 4.75f),
            Pickup(2, 0.9f, 5.1f),
            At("VanishingTime", 1.5f, 2.2f).With("VanishingObjectTime.resetOnSwitchWithName", SwitchSystem.SwitchName.OFF9),
            At("VanishingRotations", 1.5f, 0.8f).With("VanishingObjectRotations.resetOnSwitchWithName", SwitchSystem.SwitchName.OFF9).With("VanishingObjectRotations.vanishingRotations", 1),
            At("Finish", 0f, 12f),
        },
        // A key on the way up opens the door that closes the shaft; a switch on the way starts a platform moving, a lever
        // opens its gate, an overlay switch starts an elevator while the character is in it, above a one-way platform
        // the character jumps up through and lands on; above the door, the rewards.
        ["Level_04"] = () => new[]
        {
            Region(-5f, -2f, 10f, 20f),
            Block("Ground", -5f, -1f, 5f, 0f),
            Block("Wall", -3.5f, -1f, -2.5f, 16f),
            Block("Wall", 2.5f, -1f, 3.5f, 16f),
            At("Character", -2f, 1.5f),
            At("Key", -2f, 3.5f).With("Key.itemName", "key_1"),
            At("Lever", -2f, 3f).Turned(-90f).With("SwitchLever.switchName", SwitchSystem.SwitchName.OFF3).With("SwitchLever.switchCountTillBreak", 1),
            At("OneWay", -1.5f, 4.1f).With("AdjustCollisionLayer.layerName", "Normal"),
            At("Overlay", -2f, 4.6f).With("SwitchOverlay.switchName", SwitchSystem.SwitchName.OFF4),
            At("Elevator", -1f, 10f).With("StartAnimationTimerOnSwitch.switchName", SwitchSystem.SwitchName.OFF4),
            Block("KeyDoor", -2.5f, 5.5f, 2.5f, 6f).With("KeyDoor.doorKeyName", "key_1"),
            At("Switch", -2f, 2.5f).With("SwitchButton.switchName", SwitchSystem.SwitchName.OFF1).With("SwitchButton.allowCharacterSwitchOff", false),
            At("Mover", 1.5f, 0.5f).With("StartAnimationTimerOnSwitch.switchName", SwitchSystem.SwitchName.OFF1).With("PathMover.speedFactor", 0.5f),
            At("Jelly", -2f, 4.5f),
            Pickup(1, -1f, 7.2f),
            At("Jelly", -0.5f, 7.9f),
            Pickup(2, 0.5f, 9f),
            At("Finish", 0f, 12f),
        },
        // A barrel below the start shoots the character up to the right through jellies, onto a lift that starts as it is
        // landed on and carries it over to the finish; the reward waits high on the right.
        ["Bonus_01"] = () => new[]
        {
            Region(-5f, -2f, 10f, 20f),
            Block("Ground", -5f, -1f, 5f, 0f),
            Block("Wall", -6f, -1f, -5f, 16f),
            Block("Wall", 5f, -1f, 6f, 16f),
            At("Character", -3f, 4f),
            At("Barrel", -3f, 1f).Turned(-30f),
            At("Jelly", -2f, 2.5f),
            At("Jelly", -1f, 3.6f),
            At("Jelly", 0f, 4.4f),
            Pickup(1, 4f, 8f),
            At("Lift", 2.5f, 3.6f).With("AnimationTimerStartOffset.offset", 0f),
            At("SquashKill", 0f, 0f),
            At("Finish", 4.3f, 5.3f),
        },
        // A stream pushes the falling character through jellies to the right, into the finish above a bouncy floor; the
        // rewards lie in the corners; past the finish, a door on a hinge swings as the character bounces into it; a
        // shuttle at the left runs up once as play starts and goes back.
        ["Bonus_02"] = () => new[]
        {
            Region(-5f, -2f, 10f, 20f),
            Block("Ground", -5f, -1f, 0f, 0f),
            Block("Bouncy", 0f, -1f, 5f, 0f),
            Block("Wall", -6f, -1f, -5f, 16f),
            Block("Wall", 5f, -1f, 6f, 16f),
            At("Character", -3f, 8f),
            At("ForceField", -4f, 5f),
            At("Jelly", -2.3f, 4.9f),
            At("Jelly", -0.5f, 3.2f),
            Pickup(1, -4.3f, 0.5f),
            Pickup(2, 4.3f, 0.5f),
            At("SwingDoor", 3.6f, 3.2f),
            At("Shuttle", -4f, 0.5f).With("AnimationTimer.AutoStart", true),
            At("Finish", 2f, 3.5f),
        },
    };
}
