// The tips list of scene 1 (the main menu), made in code from the project's own components, as its scene file would
// make it.
using TordeRel;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>An entry per tip the player has when the menu opens: its text, and "new" until it is read.</summary>
    private static void AddTipList(Transform screen)
    {
        foreach (var tip in Object.FindObjectOfType<TipManager>().AllTips)
        {
            var entry = Add<TipRootBinding>("Tip", screen);
            entry.SetImmediate(tip);
            Label<SetTipText>(entry.transform);
            StaticText("New", "new", Add<IsNotificationNewVisibility>("TipIsNew", entry.transform).transform);
        }
    }
}
