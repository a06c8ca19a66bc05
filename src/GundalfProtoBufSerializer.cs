using System;
using System.IO;
using ProtoBuf;
using ProtoBuf.Meta;
using UnityEngine;

/// <summary>
/// The protobuf-net serializer of profiles and level files. Instances are cheap: they all forward
/// to one shared RuntimeTypeModel, configured once with the surrogates for Unity types.
/// </summary>
public class GundalfProtoBufSerializer
{
    private static readonly Lazy<RuntimeTypeModel> sharedModel = new Lazy<RuntimeTypeModel>(CreateModel);

    /// <summary>The configured model used by every instance.</summary>
    public static RuntimeTypeModel Model
    {
        get { return sharedModel.Value; }
    }

    private static RuntimeTypeModel CreateModel()
    {
        RuntimeTypeModel model = RuntimeTypeModel.Create("GundalfProtoBufSerializer");
        model.Add(typeof(Vector3), false).SetSurrogate(typeof(Vector3Surrogate));
        return model;
    }

    public void SerializeWithLengthPrefix(Stream dest, object value, Type type, PrefixStyle style, int fieldNumber)
    {
        Model.SerializeWithLengthPrefix(dest, value, type, style, fieldNumber);
    }

    /// <summary>
    /// Returns null when the stream holds no further message.
    /// </summary>
    public object DeserializeWithLengthPrefix(Stream source, object value, Type type, PrefixStyle style, int fieldNumber)
    {
        return Model.DeserializeWithLengthPrefix(source, value, type, style, fieldNumber);
    }

    public void Serialize(Stream dest, object value)
    {
        Model.Serialize(dest, value);
    }

    public object Deserialize(Stream source, object value, Type type)
    {
        return Model.Deserialize(source, value, type);
    }
}
