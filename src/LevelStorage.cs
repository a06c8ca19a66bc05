/*
 * Loads serialized level data by name from the streaming assets folder and hands the bytes to a
 * callback.
 */
using System.Collections;
using System.IO;
using System;

using TordeRel;

public class LevelStorage : SingletonInitializationBehaviour<LevelStorage>
{
    static string GetSerializedLevelDirectoryPath()
    {
        return UnityEngine.Application.streamingAssetsPath + "/Project/LevelsSerialized/";
    }

    static string GetEditorLevelDataDirectoryPath()
    {
        return UnityEngine.Application.dataPath + "/../EditorLevelData/";
    }

    public void Read(string levelName, Action<byte[]> onSuccess, Action onFailure = null)
    {
        UnityEngine.Debug.Log("Reading Level " + levelName + ".ldat");
        string path = GetSerializedLevelDirectoryPath() + levelName + ".ldat";

        byte[] bytes = new byte[0];

        // A path containing a URL scheme cannot be read with File, so it loads through WWW over
        // later frames. A plain path is read before Read returns, so onSuccess may run
        // synchronously.
        if (path.Contains("://"))
        {
            StartCoroutine(yieldLoadFile(path, onSuccess, onFailure));
        }
        else
        {
            try
            {
                bytes = File.ReadAllBytes(path);
                if (onSuccess != null)
                {
                    onSuccess(bytes);
                }
            }
            catch (Exception)
            {
                if (onFailure != null)
                {
                    onFailure();
                }
            }
        }
    }

    IEnumerable yieldLoadFile(string path, Action<byte[]> onSuccess, Action onFailure = null)
    {
        UnityEngine.WWW www = new UnityEngine.WWW(path);
        yield return www;
        // A non-empty error string marks failure, and it is logged before onFailure runs.
        if (!string.IsNullOrEmpty(www.error))
        {
            UnityEngine.Debug.LogError(www.error);
            if (onFailure != null)
            {
                onFailure();
            }
        }
        else if (onSuccess != null)
        {
            onSuccess(www.bytes);
        }
    }
}
