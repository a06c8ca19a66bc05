// The tips list of scene 1 (the main menu), made in code from the project's own components, as its scene file would
// make it.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>The list of the player's tips (TipListManager), which follows the tips as they are added and read.</summary>
    private static void AddTipList(Transform screen)
    {
        Add<TipListManager>("TipList", screen).tipPrefab = TipPrefab();
    }

    /// <summary>A tip's entry, which TipListManager binds to the tip: its text, and "new" until it is read.</summary>
    private static GameObject TipPrefab()
    {
        var entry = Add<TipRootBinding>("Tip", null).gameObject;
        entry.SetActive(false);
        Label<SetTipText>(entry.transform);
        StaticText("New", "new", Add<IsNotificationNewVisibility>("TipIsNew", entry.transform).transform);
        HideContent(entry.transform);
        return entry;
    }
}
