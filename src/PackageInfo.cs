/*
 * Represents one level package: its name, the packages it depends on, and its ordered targets. It
 * answers membership and name lookups. It also moves the shared selection to the next playable
 * target, either at once or deferred to the next scene load, reading the current selection from
 * the target manager singleton.
 */
using System.Collections.Generic;
using System.Linq;
using TordeRel;
using UnityEngine;

public class PackageInfo
{
    [System.NonSerialized]
    public string name;
    [System.NonSerialized]
    public string[] prePackages;

    [System.NonSerialized]
    public List<TargetInfo> targets;

    public bool IsUnlocked()
    {
        return SingletonInitializationBehaviour<TargetProfile>.instance.IsLevelPackageUnlocked(this);
    }

    public bool containsTarget(TargetInfo level)
    {
        return targets.Contains(level);
    }

    public void GetLevelInfo(string levelname, System.Action<TargetInfo> onFound, System.Action onNotFound = null)
    {
        // Uses an exact, case-sensitive name match, and the first target with that name is
        // reported.
        TargetInfo levelInfo = targets.Find(x => x.name.Equals(levelname));

        if (levelInfo != null)
        {
            if (onFound != null)
            {
                onFound(levelInfo);
            }

            return;
        }

        if (onNotFound != null)
        {
            onNotFound();
        }
    }

    public void SelectNextLevelOnNextSceneLoad()
    {
        // Nothing happens when no target is selected, when the selection belongs to another
        // package, or when it is already the last target.
        if (SingletonInitializationBehaviour<TargetManager>.instance.SelectedTarget == null || containsTarget(SingletonInitializationBehaviour<TargetManager>.instance.SelectedTarget) == false || SingletonInitializationBehaviour<TargetManager>.instance.SelectedTarget == targets[targets.Count - 1])
        {
            return;
        }

        int targetIndex = targets.ToList().FindIndex(x => x == SingletonInitializationBehaviour<TargetManager>.instance.SelectedTarget);

        int nextTargetIndex = Mathf.Min(targetIndex + 1, targets.Count - 1);
        if(targetIndex == nextTargetIndex)
        {
            return;
        }

        //Skip barriers and rewards
        TargetInfo nextTarget = targets[nextTargetIndex];
        // Barriers and rewards are stepped over, and the walk stops without selecting anything
        // when it passes the end or lands on a locked target. Only targets reached by stepping are
        // checked for unlock: with [L1, B, R, L2] and L1 selected, B and R are skipped, R and L2
        // are checked, and L2 is chosen.
        while (nextTarget.GetTargetType() == TargetInfo.TargetType.BARRIER || nextTarget.GetTargetType() == TargetInfo.TargetType.REWARD)
        {
            nextTargetIndex++;
            if(nextTargetIndex == targets.Count)
            {
                return;
            }

            nextTarget = targets[nextTargetIndex];

            //Stop if level is not unlocked
            if (!nextTarget.IsTargetUnlocked())
            {
                return;
            }
        }
        
        // The target manager applies this on the next scene load instead of changing the selection
        // now.
        SingletonInitializationBehaviour<TargetManager>.instance.ToSetOnSceneLoad = nextTarget;
    }

    public void SelectNextLevel(bool triggerNextTargetButton, float delay = 0f)
    {
        if (SingletonInitializationBehaviour<TargetManager>.instance.SelectedTarget == null || containsTarget(SingletonInitializationBehaviour<TargetManager>.instance.SelectedTarget) == false || SingletonInitializationBehaviour<TargetManager>.instance.SelectedTarget == targets[targets.Count - 1])
        {
            return;
        }

        int targetIndex = targets.ToList().FindIndex(x => x == SingletonInitializationBehaviour<TargetManager>.instance.SelectedTarget);

        int nextTargetIndex = Mathf.Min(targetIndex + 1, targets.Count - 1);
        if (targetIndex == nextTargetIndex)
        {
            return;
        }

        //Skip barriers and rewards
        TargetInfo nextTarget = targets[nextTargetIndex];
        // This is the same walk as in SelectNextLevelOnNextSceneLoad, but the result is selected
        // immediately using the given button flag and delay.
        while (nextTarget.GetTargetType() == TargetInfo.TargetType.BARRIER || nextTarget.GetTargetType() == TargetInfo.TargetType.REWARD)
        {
            nextTargetIndex++;
            if (nextTargetIndex == targets.Count)
            {
                return;
            }

            nextTarget = targets[nextTargetIndex];

            //Stop if level is not unlocked
            if (!nextTarget.IsTargetUnlocked())
            {
                return;
            }
        }

        SingletonInitializationBehaviour<TargetManager>.instance.SetSelectedTarget(nextTarget, triggerNextTargetButton, delay);
    }

    public TargetInfo GetFirstUnreadStoryOrBarrierAfterTarget(TargetInfo curTarget)
    {
        if (curTarget != null && containsTarget(curTarget) == false)
        {
            return null;
        }

        // A null target means the search starts from the beginning of the package.
        if (curTarget == null)
        {
            return targets.FirstOrDefault(x => x.IsTargetDone() == false && (x.GetTargetType() == TargetInfo.TargetType.BARRIER || x.GetTargetType() == TargetInfo.TargetType.STORY) );
        }
        else
        {
            // Candidates are filtered by assignedIdAtMap, not list position: the first list entry
            // with a larger map id that is an unfinished story or barrier is returned. Levels and
            // rewards never qualify.
            return targets.FirstOrDefault(x => x.assignedIdAtMap > curTarget.assignedIdAtMap && x.IsTargetDone() == false && (x.GetTargetType() == TargetInfo.TargetType.BARRIER || x.GetTargetType() == TargetInfo.TargetType.STORY));
        }
    }
}
