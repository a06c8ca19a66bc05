// The energy display and the value changes of the counters of scene 1 (the main menu), made in code from the
// project's own components, as its scene file would make them.
using TordeRel;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The energy display: the fill of the maximum; while it is not full, the next energy's countdown and fill.</summary>
    private static void AddEnergyDisplay(Transform canvas)
    {
        Add<Image>("EnergyFill", canvas).gameObject.AddComponent<EnergyMaxEnergyImageFillRate>();
        var notFull = Add<IsEnergyFullVisibility>("EnergyNotFull", canvas);
        Serialize(notFull, "invert", true);
        Label<NextEnergyText>(notFull.transform);
        Add<Image>("NextEnergyFill", notFull.transform).gameObject.AddComponent<EnergyTimerImageFillRate>();
        HideContent(notFull.transform);
    }

    /// <summary>In the level info window: the enter button only while the energy pays the level's start, a note while it does not.</summary>
    private static void AddLevelEnergyCheck(Transform window)
    {
        window.Find("CanvasEnterLevelButton").gameObject.AddComponent<IsEnoughEnergyAvailableInteractability>();
        var notEnough = Add<IsEnoughEnergyAvailableVisibility>("NotEnoughEnergy", window);
        Serialize(notEnough, "invert", true);
        StaticText("NotEnoughEnergyText", "not enough energy", notEnough.transform);
        HideContent(window);
    }

    /// <summary>The change a counter spawns when its value changes ("+5", "-10"), with a mark while it is a gain.</summary>
    private static GameObject ValueChangePrefab()
    {
        var prefab = Placeholder("ValueChange", null);
        Label<ValueChangedEffectText>(prefab.transform);
        StaticText("Gain", "gain", Add<ValueChangedEffectDeltaIsPositiveVisibility>("DeltaIsPositive", prefab.transform).transform);
        HideContent(prefab.transform);
        return prefab;
    }

    private static void ChangeEffect<T>(Component counter, GameObject prefab) where T : ValueChangedEffect
    {
        Serialize(counter.gameObject.AddComponent<T>(), "prefab", prefab);
    }
}
