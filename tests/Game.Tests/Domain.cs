using System.Linq;
using TordeRel;
using UnityEngine;

/// <summary>
/// The targets of the running game by name, and a level's finish played out through the classes the level calls
/// (LevelInformer: OnLevelReset at the start, SetDone at the finish), for the jobs that rest on finished levels.
/// </summary>
internal static class Domain
{
    public static TargetInfo Target(string name)
    {
        return LevelPackages.instance.levelPackages.SelectMany(p => p.targets).First(t => t.name == name);
    }

    public static LevelTargetInfo Level(string name)
    {
        return (LevelTargetInfo)Target(name);
    }

    /// <summary>Marks the targets done as the cheat panel's toggle does, and lets their nodes know.</summary>
    public static void MarkDone(params string[] names)
    {
        foreach (var name in names)
        {
            TargetProfile.instance.SetTargetDone(Target(name));
            Target(name).SetChanged();
        }
    }

    /// <summary>
    /// Plays a run of the level to its finish: the level is the selected one, the reset records the trophies owned at the start, the run leaves its
    /// time, jellies (of those in the level) and jumps in the analytics, the level state is Win, and the level is set
    /// done, as LevelInformer does when the character reaches the finish.
    /// </summary>
    public static void FinishLevel(string name, int timeMs, int jellies, int jelliesInLevel, int jumps)
    {
        var level = Level(name);
        TargetManager.instance.SetSelectedTarget(level, false);
        level.OnLevelReset();

        var analytic = new GameObject("LevelAnalytic");
        var time = analytic.AddComponent<TimeAnalyticRootBinding>();
        var lums = analytic.AddComponent<LumAnalyticRootBinding>();
        var jumpCount = analytic.AddComponent<JumpAnalyticRootBinding>();
        LevelAnalytic.timeAnalyticBinding = time;
        LevelAnalytic.jellyAnalyticBinding = lums;
        LevelAnalytic.jumpAnalyticBinding = jumpCount;
        time.Data.AddMS(timeMs);
        lums.Data.JelliesInLevel = jelliesInLevel;
        var jelly = new GameObject("Jelly");
        jelly.SetActive(false);
        jelly.AddComponent<Jelly>().JellyCount = jellies;
        lums.Data.CollectJelly(jelly.GetComponent<Jelly>());
        for (int i = 0; i < jumps; i++)
            jumpCount.Data.Jump();

        var states = new GameObject("LevelStateManager").AddComponent<LevelStateManager>();
        states.state = LevelStateManager.LevelState.Win;
        level.SetDone();

        Object.DestroyImmediate(states.gameObject);
        Object.DestroyImmediate(analytic);
        Object.DestroyImmediate(jelly);
        LevelAnalytic.timeAnalyticBinding = null;
        LevelAnalytic.jellyAnalyticBinding = null;
        LevelAnalytic.jumpAnalyticBinding = null;
    }

    /// <summary>A finish with every trophy goal of the levels in the table met: fast, all jellies, few jumps.</summary>
    public static void FinishLevelWithAllTrophies(string name)
    {
        FinishLevel(name, timeMs: 10000, jellies: 100, jelliesInLevel: 100, jumps: 5);
    }
}

/// <summary>A game test that reads what the typed lines print from now on, not the whole run's output.</summary>
public abstract class DomainTest : GameTest
{
    /// <summary>Feeds the typed lines and returns only what they printed.</summary>
    protected string Next(params string[] lines)
    {
        int from = Output.Length;
        return Play(lines).Substring(from);
    }
}
