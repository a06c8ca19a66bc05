// Stand-in for the ClockStone Audio Toolkit's AudioController: keeps category volumes (printing each one given) and audio items, plays nothing.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sounds end at once; music counts as playing from PlayMusic until it is stopped or other music starts.
/// </summary>
public static class AudioController
{
    private static readonly Dictionary<string, float> categoryVolumes = new Dictionary<string, float>();
    private static readonly Dictionary<string, AudioItem> items = new Dictionary<string, AudioItem>();
    private static string music;

    public static void Play(string audioID) { }

    public static void Play(string audioID, Transform parent) { }

    public static void PlayMusic(string audioID, float volume)
    {
        music = audioID;
    }

    public static bool IsPlaying(string audioID)
    {
        return music == audioID;
    }

    public static void Stop(string audioID)
    {
        if (music == audioID)
            music = null;
    }

    public static void SetCategoryVolume(string category, float volume)
    {
        categoryVolumes[category] = volume;
        Debug.Log("[Audio] category " + category + " volume " + volume.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }

    public static AudioItem GetAudioItem(string audioID)
    {
        if (!items.TryGetValue(audioID, out var item))
            items[audioID] = item = new AudioItem(audioID);
        return item;
    }
}

/// <summary>A named sound with its variants (sub items), played in sequence.</summary>
public class AudioItem
{
    public string Name { get; }
    public AudioSubItem[] subItems = { new AudioSubItem() };

    public AudioItem(string name) { Name = name; }

    /// <summary>The next play starts from the first variant; nothing plays here, so nothing changes.</summary>
    public void ResetSequence() { }
}

public class AudioSubItem
{
    public bool RandomStartPosition;
}
