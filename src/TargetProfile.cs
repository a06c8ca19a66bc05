/*
 * Stores level-package and per-target progress inside the shared profile's serialized lists,
 * matching records by name. Nearly every query and setter goes through
 * `GetOrCreateSerializedTarget` or `GetOrCreateSerializedLevelPackage`. So even reading a target
 * with no record appends a fresh default record, without calling `SetChanged`. Setters call
 * `SetChanged` on this profile, and some also mark the target, trophy, level or rewards changed.
 * `AwakeEx` must finish before any other call, because the lists are only assigned there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TordeRel;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

[ExecuteInEditMode]
public class TargetProfile : SingletonInitializationBehaviour<TargetProfile>
{

	/// <summary>
	/// `levelPackages` and `levels` hold the same list objects as the serialized profile, so
	/// records added here go straight into the profile.
	/// </summary>
	[NonSerialized]
	List<SerializedLevelPackage> levelPackages;
	[NonSerialized]
	List<SerializedLevel> levels;
	Profile profile;

	protected override IEnumerable AwakeEx ()
	{
		yield return WaitAll (
			base.AwakeEx (),
			GetService (out profile)
		);

		// Assigned only after the `Profile` service is obtained; calls made before this point find
		// both lists null.
		levelPackages = profile.serializedProfile.serializedLevelPackages;
		levels = profile.serializedProfile.serializedLevels;
	}

	public bool IsLevelPackageUnlocked (PackageInfo package)
	{
		// A package with no prerequisites is open. Otherwise any single finished prerequisite is
		// enough. Example: `prePackages` ["A","B"] with only B done returns true.
		if (package.prePackages == null || package.prePackages.Length == 0) {
			return true;
		}
		for (int i = 0; i < package.prePackages.Length; i++) {
			// Uses `Exists`, not `GetOrCreate`, so an unknown prerequisite name counts as not done
			// and adds no record.
			if (levelPackages.Exists (x => x.name.Equals (package.prePackages [i]) && x.done)) {
				return true;
			}
		}
		return false;
	}

	public void SetLevelPackageDone (PackageInfo package)
	{
		GetOrCreateSerializedLevelPackage (package).done = true;
		SetChanged ();
	}

	public bool IsTargetUnlocked (TargetInfo target)
	{
		// Same any-one-of rule as packages, but each prerequisite target reports its own done
		// state.
		if (target.preTargets == null || target.preTargets.Length == 0) {
			return true;
		}
		for (int i = 0; i < target.preTargets.Length; i++) {
			if (target.preTargets [i].IsTargetDone ()) {
				return true;
			}
		}
		return false;
	}

	public void SetTargetDone (TargetInfo target)
	{
        GetOrCreateSerializedTarget (target).done = true;
        SetChanged ();
        target.SetChanged();
	}
    
    public void SetTargetNotDone(TargetInfo target)
    {
        GetOrCreateSerializedTarget(target).done = false;
        SetChanged();
        target.SetChanged();
    }
    
    public bool IsLevelDone(TargetInfo target)
    {
        return GetOrCreateSerializedTarget(target).done;
    }
    
    public bool IsEnergyBarrierRefundAvailable(LevelTargetInfo level, int barrierID)
    {
        var tr = GetOrCreateSerializedTarget(level);
        // A barrier's refund stays available until its ID is recorded for this level.
        return !tr.collectedEnergyBarrierRefunds.Contains(barrierID);
    }

    public void SetEnergyBarrierRefundCollected(LevelTargetInfo level, int barrierID)
    {
        var tr = GetOrCreateSerializedTarget(level);
        tr.collectedEnergyBarrierRefunds.Add(barrierID);
        SetChanged();
    }

    public bool IsLevelSecretRoomUnlocked(LevelTargetInfo level, string secretID)
    {
        var tr = GetOrCreateSerializedTarget(level);
        return tr.foundLevelSecretRooms.Contains(secretID);
    }

    public void SetLevelSecretRoomUnlocked(LevelTargetInfo level, string secretID)
    {
        // The check keeps an ID from being stored twice and skips `SetChanged` when nothing would
        // change.
        if (!IsLevelSecretRoomUnlocked(level, secretID))
        {
            var tr = GetOrCreateSerializedTarget(level);
            tr.foundLevelSecretRooms.Add(secretID);
            SetChanged();
        }
    }

    /// <summary>
    /// Removes from the found secret rooms and marks the profile changed even if the ID was absent.
    /// </summary>
    public void SetLevelSecretRoomLocked(LevelTargetInfo level, string hintID)
    {
        var tr = GetOrCreateSerializedTarget(level);
        tr.foundLevelSecretRooms.Remove(hintID);
        SetChanged();
    }

    public List<string> GetUnlockedLevelSecretRooms(LevelTargetInfo level)
    {
        var tr = GetOrCreateSerializedTarget(level);
        return tr.foundLevelSecretRooms;
    }

    public bool IsLevelSecretHintUnlocked(LevelTargetInfo level, string hintID)
    {
        var tr = GetOrCreateSerializedTarget(level);
        return tr.unlockedLevelHints.Contains(hintID);
    }

    public void SetLevelSecretHintUnlocked(LevelTargetInfo level, string hintID)
    {
        if (!IsLevelSecretHintUnlocked(level, hintID))
        {
            var tr = GetOrCreateSerializedTarget(level);
            tr.unlockedLevelHints.Add(hintID);
            SetChanged();
        }
    }

    public void SetLevelSecretHintLocked(LevelTargetInfo level, string hintID)
    {
        var tr = GetOrCreateSerializedTarget(level);
        tr.unlockedLevelHints.Remove(hintID);
        SetChanged();
    }

    public List<string> GetUnlockedLevelSecretHints(LevelTargetInfo level)
    {
        var tr = GetOrCreateSerializedTarget(level);
        return tr.unlockedLevelHints;
    }

    public bool IsTrophyCollected (LevelTargetInfo level, ATrophy trophy)
	{
		var target = GetOrCreateSerializedTarget (level);
		return target.collectedLevelTrophies.Contains (trophy.Id);
	}

	public void SetTrophyCollected (LevelTargetInfo level, ATrophy trophy)
    {
        var target = GetOrCreateSerializedTarget (level);
        // Marks the trophy, the level and this profile changed after recording the trophy ID.
        target.collectedLevelTrophies.Add (trophy.Id);

        trophy.SetChanged();
	    level.SetChanged();

        SetChanged();
    }
	public void SetTrophyUncollected (LevelTargetInfo level, ATrophy trophy)
	{
		var target = GetOrCreateSerializedTarget (level);
		target.collectedLevelTrophies.Remove (trophy.Id);

        trophy.SetChanged ();
        level.SetChanged ();

		SetChanged ();
	}
	public bool IsSpecialTrophyUnlocked (LevelTargetInfo level)
	{
		// Unlocked only when the count of normal trophies is exactly 3. Example: collected {1,3,4}
		// gives 2, so it stays locked; {1,2,3,4} gives 3, so it unlocks.
		return CollectedTrophyCountInLevel (level, ATrophy.TrophyClass.Normal) == 3;
	}
	public int CollectedTrophyCountInLevel (LevelTargetInfo level, ATrophy.TrophyClass trophyClass)
	{
        var target = GetOrCreateSerializedTarget(level);
        switch (trophyClass)
        {
            case ATrophy.TrophyClass.Normal:

                // Normal trophies are IDs 1–3 and the special trophy is ID 4. Any other class
                // falls through to 0.
                return target.collectedLevelTrophies.Where(x => x == 1 || x == 2 || x == 3).Count();
            case ATrophy.TrophyClass.Special:
                return target.collectedLevelTrophies.Where(x => x == 4).Count();
        }

        return 0;
	}

	public long GetBestTime (LevelTargetInfo level)
	{
		var target = GetOrCreateSerializedTarget (level);
		return target.bestTimeInMs;
	}
    public long GetSpecialBestTime(LevelTargetInfo level)
    {
        var target = GetOrCreateSerializedTarget(level);
        return target.bestTimeSpecialTrophyInMs;
    }

    public void SetBestTime (LevelTargetInfo level, long time)
	{
		var target = GetOrCreateSerializedTarget (level);
		target.bestTimeInMs = time;
		SetChanged ();
	}
    public void SetSpecialBestTime(LevelTargetInfo level, long time)
    {
        var target = GetOrCreateSerializedTarget(level);
        target.bestTimeSpecialTrophyInMs = time;
        SetChanged();
    }

    public void SetCheckpointBestTimes(LevelTargetInfo level, Dictionary<int, long> checkpointTimes)
    {
        var target = GetOrCreateSerializedTarget(level);
        // Copies the caller's dictionary, so later edits to it do not touch the stored times.
        target.checkpointBestTimes = new Dictionary<int, long>(checkpointTimes);
        SetChanged();
    }

    public long GetCheckpointBestTime(LevelTargetInfo level, int checkPoint)
    {
        // -1 signals "no time recorded". The check also keeps the indexer below from throwing on a
        // missing key.
        if (!DoesCheckpointHaveBestTime(level, checkPoint))
        {
            return -1;
        }

        var serLevel = GetOrCreateSerializedTarget(level);

        return serLevel.checkpointBestTimes[checkPoint];
    }

    public bool DoesCheckpointHaveBestTime(LevelTargetInfo level, int id)
    {
        var serLevel = GetOrCreateSerializedTarget(level);

        // A null dictionary, an empty one, or one missing this ID all mean there is no best time.
        if(serLevel.checkpointBestTimes == null || serLevel.checkpointBestTimes.Count == 0 || !serLevel.checkpointBestTimes.ContainsKey(id))
        {
            return false;
        }
        return true;
    }

    public bool IsLevelRewardCollected(LevelTargetInfo level, int id)
    {
        var target = GetOrCreateSerializedTarget(level);
        return target.collectedLevelRewards.Contains(id);
    }

    public void SetRewardCollected(LevelTargetInfo level, int id)
    {
        var target = GetOrCreateSerializedTarget(level);
        target.collectedLevelRewards.Add(id);
        // Every reward of the level is marked changed, not only the one whose ID was added.
        level.rewards.ToList().ForEach(x => x.Value.SetChanged());
        SetChanged();
    }

    public void SetRewardUncollected(LevelTargetInfo level, int id)
    {
        var target = GetOrCreateSerializedTarget(level);
        target.collectedLevelRewards.Remove(id);
        level.rewards.ToList().ForEach(x => x.Value.SetChanged());
        SetChanged();
    }

    public int GetNumberOfLevelStarts(LevelTargetInfo level)
    {
        var serLevel = GetOrCreateSerializedTarget(level);
        return serLevel.numberOfLevelStarts;
    }

    public void SetNumberOfLevelStarts(LevelTargetInfo level, int numberOfLevelStarts)
    {
        var serLevel = GetOrCreateSerializedTarget(level);
        serLevel.numberOfLevelStarts = numberOfLevelStarts;
        SetChanged();
    }

    public int GetNumberOfDeaths(LevelTargetInfo level)
    {
        var serLevel = GetOrCreateSerializedTarget(level);
        return serLevel.numberOfDeaths;
    }

    public void SetNumberOfDeaths(LevelTargetInfo level, int numberOfDeaths)
    {
        var serLevel = GetOrCreateSerializedTarget(level);
        serLevel.numberOfDeaths = numberOfDeaths;
        SetChanged();
    }

    public bool IsAnyOtherSpecialTrophyUnlocked (LevelTargetInfo thislevel)
	{
		// Counts every collected trophy ID, including 4, in other levels' records. Example:
		// another level holding {1,2,4} makes this true.
		return levels.Exists (x => x.name != thislevel.name && x.collectedLevelTrophies.Count >= 3);
	}
	
	public SerializedLevel GetOrCreateSerializedTarget(TargetInfo target)
	{
		return GetOrCreateSerializedTarget(target.name);
	}

	/// <summary>
	/// Linear search by exact name. On a miss, a new record is appended and returned as the last
	/// element, without `SetChanged`.
	/// </summary>
	public SerializedLevel GetOrCreateSerializedTarget(string target)
    {
	    for (int i = 0; i < levels.Count; i++)
	    {
	        if (levels[i].name.Equals(target))
	        {
	            return levels[i];
	        }
	    }
		levels.Add(new SerializedLevel(target));

		return levels[levels.Count - 1];
	}

    public SerializedLevelPackage GetOrCreateSerializedLevelPackage (PackageInfo level)
	{
		return GetOrCreateSerializedLevelPackage (level.name);
	}

	/// <summary>
	/// Same lookup-or-append rule as targets, applied to level packages.
	/// </summary>
	public SerializedLevelPackage GetOrCreateSerializedLevelPackage (string packageName)
	{
		for (int i = 0; i < levelPackages.Count; i++) {
			if (levelPackages [i].name.Equals (packageName)) {
				return levelPackages [i];
			}
		}
		levelPackages.Add (new SerializedLevelPackage (packageName));

		return levelPackages [levelPackages.Count - 1];
	}
}
