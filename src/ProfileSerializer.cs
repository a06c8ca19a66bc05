/*
 * Writes a profile as two consecutive length-prefixed protobuf messages, a header and then the
 * profile itself, and reads them back in the same order. Reading checks the header's version
 * against allowedProfileVersions before touching the profile, so bytes whose version is not in
 * that list are rejected without parsing their body. Both directions return a
 * DeSerializationStatus instead of throwing, and leave the out value null unless they succeed.
 */
using System;
using UnityEngine;
using TordeRel;
using System.IO;
using System.Linq;

public class ProfileSerializer : InitializationBehaviour
{
    /// <summary>
    /// Header versions that Deserialize accepts; removing a version here makes saved profiles
    /// carrying it return HeaderMismatch.
    /// </summary>
    public static SerializedProfileHeader.Version[] allowedProfileVersions = new SerializedProfileHeader.Version[]
    {
        SerializedProfileHeader.Version.ProtoBufHeaderBin,
        SerializedProfileHeader.Version.ProtoBufModelBin
    };

    public enum DeSerializationStatus
    {
        Exception,
        StreamNotAvailable,
        HeaderMismatch,
        Success
    }
    
    public static DeSerializationStatus Serialize(SerializedProfile profile, out byte[] bytes)
    {
        bytes = null;

        if (profile == null)
        {
            Debug.LogError("Can not save NULL profile to memory");
            // A null profile is reported as Exception, the same status as a thrown error.
            return DeSerializationStatus.Exception;
        }
        try
        {
            using (MemoryStream writer = new MemoryStream())
            {
                GundalfProtoBufSerializer serializer = new GundalfProtoBufSerializer();
                // The header is written before the profile; Deserialize depends on this order and
                // on the shared Fixed32 prefix style.
                SerializedProfileHeader header = new SerializedProfileHeader();
                serializer.SerializeWithLengthPrefix(writer, header, header.GetType(), ProtoBuf.PrefixStyle.Fixed32, 0);
                serializer.SerializeWithLengthPrefix(writer, profile, profile.GetType(), ProtoBuf.PrefixStyle.Fixed32, 0);
                writer.Close();
                bytes = writer.ToArray();
                return DeSerializationStatus.Success;
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Exception during SerializeProfile: " + e.Message);
            return DeSerializationStatus.Exception;
        }
    }

    public static DeSerializationStatus Deserialize(byte[] bytes, out SerializedProfile profile)
    {
        profile = null;

        MemoryStream stream = null;
        try
        {
            using (stream = new MemoryStream(bytes))
            {
                if (stream == null)
                {
                    Debug.LogError("Can not create memory stream for profile");
                    return DeSerializationStatus.StreamNotAvailable;
                }
                GundalfProtoBufSerializer deserializer = new GundalfProtoBufSerializer();
                SerializedProfileHeader header = (SerializedProfileHeader)deserializer.DeserializeWithLengthPrefix(stream, null, typeof(SerializedProfileHeader), ProtoBuf.PrefixStyle.Fixed32, 0);

                if (allowedProfileVersions.Contains(header.version))
                {
                    // The stream position now sits right after the header, so this reads the
                    // second length-prefixed message.
                    profile = (SerializedProfile)deserializer.DeserializeWithLengthPrefix(stream, null, typeof(SerializedProfile), ProtoBuf.PrefixStyle.Fixed32, 0);
                    return DeSerializationStatus.Success;
                }
                else
                {
                    Debug.Log("Profile Header Version is no longer allowed!" + header.version);
                    return DeSerializationStatus.HeaderMismatch;
                }
            }
        }
        catch (Exception e)
        {
            // Any parse failure, including null bytes rejected by the MemoryStream constructor,
            // ends up here.
            Debug.LogError("Exception during Deserialize Profile: " + e.Message);
            return DeSerializationStatus.Exception;
        }
        finally
        {
            if (stream != null)
            {
                stream.Close();
            }
        }
    }
}
