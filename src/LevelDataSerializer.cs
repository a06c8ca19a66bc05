/*
 * Converts level data to and from a byte array as one protobuf message with a 4-byte fixed length
 * prefix. Both methods report success as a bool, log failures instead of throwing, and leave the
 * out value null on failure.
 */
using System;
using UnityEngine;
using TordeRel;
using System.IO;

public class LevelDataSerializer : InitializationBehaviour
{
    public static bool Serialize(SerializedLevelData levelData, out byte[] bytes)
    {
        bytes = null;

        if (levelData == null)
        {
            Debug.LogError("Can not save NULL levelData to memory");
            return false;
        }
        try
        {
            using (MemoryStream writer = new MemoryStream())
            {
                GundalfProtoBufSerializer serializer = new GundalfProtoBufSerializer();
                // The Fixed32 prefix style and field number 0 must match the arguments in
                // Deserialize, or the length prefix will be misread.
                serializer.SerializeWithLengthPrefix(writer, levelData, levelData.GetType(), ProtoBuf.PrefixStyle.Fixed32, 0);
                writer.Close();
                // ToArray still returns the buffer after Close on a MemoryStream.
                bytes = writer.ToArray();
                return true;
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Exception during SerializedLevelData: " + e.Message);
        }
        return false;
    }

    public static bool Deserialize(byte[] bytes, out SerializedLevelData levelData)
    {
        levelData = null;
        // Null bytes make the MemoryStream constructor throw, which the catch turns into a false
        // return.
        try
        {
            using (MemoryStream stream = new MemoryStream(bytes))
            {
                if (stream == null)
                {
                    Debug.LogError("Can not create memory stream for levelData");
                    return false;
                }
                GundalfProtoBufSerializer deserializer = new GundalfProtoBufSerializer();
                levelData = (SerializedLevelData)deserializer.DeserializeWithLengthPrefix(stream, null, typeof(SerializedLevelData), ProtoBuf.PrefixStyle.Fixed32, 0);
                stream.Close();
                // A null result counts as failure even when no exception was thrown.
                return levelData != null;
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Exception during Deserialize levelData: " + e.Message);
        }
        return false;
    }
}
