/*
 * Builds the runtime level packages and their targets from the configuration once the awaited
 * services are ready, then routes level events to statistics and tracking. Each configured package
 * collects its matching target entries in configuration order and turns each one into a level,
 * story, barrier or reward target. Every target is also appended to one flat list spanning all
 * packages, which resolves prerequisite names and backs the unlock-up-to command. The first
 * package is selected when loading ends.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TordeRel;
using TordeRel.UnlockCode;
using UnityEngine;

public class LevelPackages : SingletonInitializationBehaviour<LevelPackages>
{
    public List<PackageInfo> levelPackages;

    PackageInfo selectedLevelPackage;

    public PackageInfo SelectedLevelPackage
    {
        get
        {
            return selectedLevelPackage;
        }
        private set
        {
            // Returning early on an equal value keeps SetChanged from notifying listeners when the
            // same package is selected again.
            if (selectedLevelPackage == value)
            {
                return;
            }

            selectedLevelPackage = value;
            SetChanged();
        }
    }

    Configuration configuration;
    StatisticsProfile statisticsProfile;
    CharacterManager characterManager;
    GameTracker gameTracker;
    /// <summary>
    /// Holds every created target across all packages in creation order; prerequisite lookup and
    /// UnlockAllTargetsUntil both depend on that order.
    /// </summary>
    readonly List<TargetInfo> allTargets = new List<TargetInfo>(100);

    protected override System.Collections.IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(),
            GetService(out configuration),
            GetService(out statisticsProfile),
            GetService(out characterManager),
            GetService(out gameTracker)
            );

        // The list must exist before DeSerializeLevelsFile fills it, and the configuration service
        // awaited above must already be present because that method reads it.
        levelPackages = new List<PackageInfo>();
        DeSerializeLevelsFile();
        ServiceCodeHandler.AllLevelsUpToGivenLevelUnlocked += (p, l) => UnlockAllTargetsUntil(l);
    }

    void DeSerializeLevelsFile()
    {
        levelPackages.Clear();
        for (int i = 0; i < configuration.levelPackageConfigurations.Count; i++)
        {
            PackageInfo pac = new PackageInfo();
            pac.name = configuration.levelPackageConfigurations[i].name;
            pac.prePackages = configuration.levelPackageConfigurations[i].prePackages;
            // Matches entries by package name and keeps their configuration order.
            List<TargetConfigEntry> targsInPack = configuration.levelConfigurations.FindAll(x => x.levelPackage.Equals(pac.name) );

            List<TargetInfo> infos = new List<TargetInfo> (targsInPack.Count);
            // These are per-package running counters, one for each target type, and each starts at
            // 1. Only the level and reward counters become target indices, so the second LEVEL
            // entry in a package gets index 2 regardless of any stories or barriers between them.
            int[] indices = { 1, 1, 1, 1 };
            for (int j = 0; j < targsInPack.Count; j++)
            {
                TargetInfo level = null;
                TargetConfigEntry targetData = targsInPack[j];
                
                // Only targets created so far are searched, so a prerequisite must appear earlier
                // in the configuration, either in an earlier package or earlier in this one. Names
                // that match nothing are dropped silently.
                TargetInfo[] preLevels = allTargets.Where(l => targetData.preLevels.Any(n => n == l.name)).ToArray();

                switch (targetData.GetTargetType())
                {
                    case TargetInfo.TargetType.LEVEL:
                        LevelTargetConfigEntry levelData = (LevelTargetConfigEntry) targetData;
                        int levelIndex = indices[0];
                        LevelTargetInfo levelInfo = new LevelTargetInfo(pac, levelIndex, targetData.name, preLevels, targetData.pathName, targetData.distanceBias,
                            levelData.lums, levelData.energyCosts, levelData.levelTrophies, levelData.levelRewards);
                        indices[0]++;
                        levelInfo.FirstTimeDone += OnLevelFirstTimeDone;
                        levelInfo.NewTrophiesUnlocked += OnLevelFirstTimeTrophiesCollected;
                        levelInfo.ResetFromCheckpoint += OnLevelResetFromCheckpoint;
                        level = levelInfo;
                        break;
                    case TargetInfo.TargetType.STORY:
                        level = new StoryTargetInfo(pac, targetData.name, preLevels, targetData.pathName, targetData.distanceBias);
                        indices[1]++;
                        break;
                    case TargetInfo.TargetType.BARRIER:
                        BarrierTargetConfigEntry barrierData = (BarrierTargetConfigEntry)targetData;
                        level = new BarrierTargetInfo(pac, targetData.name, preLevels, targetData.pathName, targetData.distanceBias, barrierData.trophyCost);
                        indices[2]++;
                        break;
                    case TargetInfo.TargetType.REWARD:
                        RewardTargetConfigEntry rewardData = (RewardTargetConfigEntry)targetData;
                        int rewardIndex = indices[3];
                        level = new RewardTargetInfo(pac, rewardIndex, targetData.name, preLevels, targetData.pathName, targetData.distanceBias, rewardData.reward);
                        indices[3]++;
                        break;
                    default:
                        break;
                }
                infos.Add(level);
                allTargets.Add(level);
            }

            pac.targets = infos;

            levelPackages.Add(pac);
        }

        // With no configured packages, nothing is selected and SelectedLevelPackage stays null.
        if (levelPackages.Count > 0)
        {
            SelectLevelPackage(levelPackages[0].name, () => { Debug.LogError ("Level Package not unlocked!"); } );
        }
    }

    void OnLevelResetFromCheckpoint(EnergyBarrier energyBarrier)
    {
        if(energyBarrier == null)
        {
            return;
        }

        gameTracker.TrackCheckpointUsed(energyBarrier);
    }

    void OnLevelFirstTimeDone(LevelTargetInfo level)
    {
        // Level indices restart at 1 in each package, so this compares per-package numbers; levels
        // off the main path never raise the value.
        if (level.isOnMainPath && level.index > statisticsProfile.highestSucceededLevel)
        {
            statisticsProfile.highestSucceededLevel = level.index;
        }

        gameTracker.TrackLevelFirstSuccess(level, characterManager.characters);
    }

    void OnLevelFirstTimeTrophiesCollected(List<ATrophy> trophies)
    {
        for (int i = 0; i < trophies.Count; i++)
        {
            gameTracker.TrackTrophyUnlocked(trophies[i]);
        }
    }

    public PackageInfo GetPackageInfo(string packageName)
    {
        // First throws InvalidOperationException when no package has that name; SelectLevelPackage
        // reports that case instead of throwing.
        return levelPackages.First(x => x.name.Equals(packageName));
    }

    public void SelectLevelPackage(string packageName, System.Action onFailedToSelect = null)
    {
        if (levelPackages == null)
        {
            Debug.LogError("LevelPackageContainer not loaded!");
            if (onFailedToSelect != null)
            {
                onFailedToSelect();
            }
            return;
        }

        PackageInfo packageInfo = levelPackages.ToList().Find(x => x.name == packageName);

        if (packageInfo != null)
        {
            SelectedLevelPackage = packageInfo;
            return;
        }

        // An unknown name keeps the previous selection and is reported through the log and the
        // optional callback.
        Debug.LogError("Package " + packageName + " not found!");

        if (onFailedToSelect != null)
        {
            onFailedToSelect();
        }
    }

    public TargetInfo GetFirstUnreadStoryOrBarrierAfterTarget(TargetInfo info)
    {
        // A package returns null for a non-null target it does not contain, so only the containing
        // package can answer. With a null target, the first package that has an unfinished story
        // or barrier wins.
        for (int i = 0; i < levelPackages.Count; i++)
        {
            TargetInfo pi = levelPackages[i].GetFirstUnreadStoryOrBarrierAfterTarget(info);

            if (pi != null)
                return pi;
        }
        return null;
    }

    private void UnlockAllTargetsUntil(int target)
    {
        // Marks the first entries of the flat list done, in creation order, and stops early at its
        // end: a target of 5 with 3 created targets marks indices 0 to 2.
        for (int i = 0; i < target; i++)
        {
            if (i >= allTargets.Count) break;
            SingletonInitializationBehaviour<TargetProfile>.instance.SetTargetDone(allTargets[i]);
        }
    }
}
