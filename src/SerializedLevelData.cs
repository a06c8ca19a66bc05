using System.Collections.Generic;
using ProtoBuf;
using UnityEngine;

// Persistence contracts of a level file (<level>.ldat): one length-prefixed SerializedLevelData,
// read by LevelDataSerializer and rebuilt into GameObjects by LevelDataSerialization.
// Collections start EMPTY (protobuf-net runs constructors and appends to existing lists).
// UnityEngine.Vector3 members are written through Vector3Surrogate, which
// GundalfProtoBufSerializer registers on its model.

[ProtoContract]
public class SerializedLevelData
{
    /// <summary>The top-level prefabs of the level, children nested inside them.</summary>
    [ProtoMember(1)] public List<SerializedLevelPrefab> levelObjects = new List<SerializedLevelPrefab>();
    /// <summary>Suffix of the theme asset bundle: "themesbundle." + levelThemeVariant.</summary>
    [ProtoMember(2)] public string levelThemeVariant = string.Empty;
}

/// <summary>One placed prefab with its transform, its children and its saved component settings.</summary>
[ProtoContract]
public class SerializedLevelPrefab
{
    /// <summary>"Folder/Sub/Asset": the asset name is the part after the last '/', the folders
    /// become parent objects.</summary>
    [ProtoMember(1)] public string prefabName = string.Empty;
    [ProtoMember(2)] public Vector3 position;
    /// <summary>Euler angles.</summary>
    [ProtoMember(3)] public Vector3 rotation;
    [ProtoMember(4)] public Vector3 scale;
    [ProtoMember(5)] public List<SerializedLevelPrefab> childPrefabs = new List<SerializedLevelPrefab>();
    [ProtoMember(6)] public List<SerializedComponent> prefabComponentsWithSerializedSettings = new List<SerializedComponent>();
}

/// <summary>
/// The saved settings of one component marked SerializeWithLevel inside a prefab.
/// </summary>
[ProtoContract]
public class SerializedComponent
{
    /// <summary>Path from the prefab root, then the full type name, then optPostFix, e.g.
    /// "/Body/" + "Spring" + "" = "/Body/Spring" (see LevelDataSerialization.getPrefabComponentPath).</summary>
    [ProtoMember(1)] public string internalComponentPath = string.Empty;
    [ProtoMember(2)] public List<SerializedComponentSetting> serializedComponentSettings = new List<SerializedComponentSetting>();
}

/// <summary>
/// One saved field or property value of a component.
/// </summary>
[ProtoContract]
public class SerializedComponentSetting
{
    /// <summary>SerializeFieldWithLevelAttribute.internalID of the member.</summary>
    [ProtoMember(1)] public int internalFieldID;
    /// <summary>The value as read by new UnitySerializer(fieldData).</summary>
    [ProtoMember(2)] public byte[] fieldData = new byte[0];
}

/// <summary>
/// protobuf-net stand-in for UnityEngine.Vector3 (registered with SetSurrogate).
/// </summary>
[ProtoContract]
public struct Vector3Surrogate
{
    [ProtoMember(1)] public float x;
    [ProtoMember(2)] public float y;
    [ProtoMember(3)] public float z;

    public Vector3Surrogate(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static implicit operator Vector3Surrogate(Vector3 v)
    {
        return new Vector3Surrogate(v.x, v.y, v.z);
    }

    public static implicit operator Vector3(Vector3Surrogate s)
    {
        return new Vector3(s.x, s.y, s.z);
    }
}
