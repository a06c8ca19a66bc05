/*
 * Applies collected rewards to the game's profiles and managers, and offers a cheat panel for
 * toggling level rewards. Public CollectReward works in two phases. A reward not yet cached in the
 * reward profile is only cached. A cached one is stored with its level if it is an in-level
 * reward, selected, optionally announced with the reward window, and then dispatched by type to a
 * private overload that credits the matching manager. Services are gathered in AwakeEx and must be
 * ready before any collection. GetRewardPrefab maps a reward's type to its configured prefab set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TordeRel;
using TordeRel.CheatGui;
using TordeRel.Math;
using LevelLogic;
using UnityEngine;
using UnityEngine.SceneManagement;

[Serializable]
public class RewardManager : SingletonInitializationBehaviour<RewardManager>
{
    /// <summary>
    /// Raised after an in-level reward has been stored in the selected level's data and before it
    /// is tracked.
    /// </summary>
    public event Action<Reward> OnIngameRewardGathered;

    /// <summary>
    /// Prefab set for one reward type; GetRewardPrefab returns the first entry whose type matches.
    /// </summary>
    [Serializable]
    public class RewardPrefabs
    {
        public Reward.RewardType rewardType;
        public GameObject rewardPrefab;
        public GameObject rewardPrefab_small;
        public GameObject rewardInfoPrefab;
        public GameObject rewardTeaserPrefab;
    }

    /// <summary>
    /// Minigame is pinned to 7; the members before it take 0 to 5, so 6 has no name.
    /// </summary>
    public enum RewardContainerType
    {
        Puzzle,
        Ingame,
        Facebook,
        MapTreasure,
        RewardedVids,
        LevelUp,
        Minigame = 7,
    }

    /// <summary>
    /// Filled by AwakeEx; the collection paths use these without null checks.
    /// </summary>
    private IBinding<LevelTargetInfo> selectedLevelInfoBinding;
    private TreasureManager treasureManager;
    private PuzzleManager puzzleManager;
    private CharacterManager characterManager;
    private PremiumProfile coinProfile;
    private PlayerLevelManager playerLevelManager;
    private EnergyManager energyManager;
    private GameTracker gameTracker;
    private RewardProfile rewardProfile;
    private KeysProfile keysProfile;

    private Reward _selectedReward;

    public Reward SelectedReward
    {
        get
        {
            return this._selectedReward;
        }
        private set
        {
            if (this._selectedReward == value)
            {
                return;
            }
            this._selectedReward = value;
        }
    }

    /// <summary>
    /// Index of the package shown in the cheat panel, wrapped to the package count after each draw.
    /// </summary>
    private int selectedLevelPackage;
    [SerializeField]
    private List<RewardPrefabs> rewardPrefabs;

    /// <summary>
    /// Waits until base initialization and every listed service have resolved.
    /// </summary>
    protected override IEnumerable AwakeEx()
    {
        yield return InitializationBehaviour.WaitAll(
                base.AwakeEx(),
                GetService(ref treasureManager),
                GetService(ref puzzleManager),
                GetService(ref characterManager),
                GetService<IBinding<LevelTargetInfo>>(ref selectedLevelInfoBinding),
                GetService(ref coinProfile),
                GetService(ref playerLevelManager),
                GetService(ref energyManager),
                GetService(ref gameTracker),
                GetService(ref rewardProfile),
                GetService(ref keysProfile)
            );
    }

    /// <summary>
    /// Only records the reward as cached under the given requirement type; nothing is granted here.
    /// </summary>
    public void CollectReward(Reward reward, SerializedUngatheredReward.CollectionRequirementType requirementType)
    {
        rewardProfile.CreateCachedRewardFromGameData(requirementType, reward);
    }

    /// <summary>
    /// An uncached reward is cached with requirement None, and the call returns without granting
    /// anything; only a later call on the cached reward applies it.
    /// </summary>
    public void CollectReward(Reward reward)
    {
        if (!rewardProfile.isRewardCached(reward))
        {
            Debug.Log("Tried to Collect a reward which wasnt cached! I'll cache it for u!");
            CollectReward(reward, SerializedUngatheredReward.CollectionRequirementType.None);
            return;
        }

        // In-level rewards are written into the currently selected level's data, so that binding
        // must hold the level the reward belongs to.
        if (reward.prefabContainerType == RewardManager.RewardContainerType.Ingame)
        {
            // Ingame rewards are saved in its level target profile
            selectedLevelInfoBinding.Data.CollectLevelReward(reward);

            if (OnIngameRewardGathered != null)
            {
                OnIngameRewardGathered(reward);
            }

            TrackItemGathered(reward);
        }

        SelectedReward = reward;

        // For puzzle tile rewards, the puzzle with the matching id becomes the selected treasure;
        // if none has that id, FirstOrDefault sets it to null.
        PuzzleTileRewardConfigEntry puzzleRewardConfig = reward.config as PuzzleTileRewardConfigEntry;
        if (puzzleRewardConfig != null)
        {
            this.treasureManager.SelectedTreasure = this.puzzleManager.puzzles.FirstOrDefault(p => p.puzzleId == puzzleRewardConfig.puzzleId);
        }

        // Make sure treasure profile is saved and UI is updated
        if (this.treasureManager.SelectedTreasure != null)
        {
            this.treasureManager.SelectedTreasure.SetChanged();
        }

        // Setting RewardWindow makes RewardCollectionRequirement.RequirementMet return false,
        // which holds back other pending rewards until the window changes; silent rewards skip
        // this step.
        if (!reward.silent)
        {
            LayerManager.instance.Set("Windows", "RewardWindow");
        }

        this.SetChanged();

        // The cast to the config type that matches GetRewardType picks the granting overload;
        // reward types not listed here grant nothing.
        switch (reward.GetRewardType())
        {
            case Reward.RewardType.PuzzleTile:
                CollectReward(reward.config as PuzzleTileRewardConfigEntry);
                break;
            case Reward.RewardType.Character:
                CollectReward(reward.config as CharacterRewardConfigEntry);
                break;
            case Reward.RewardType.Premium:
                CollectReward(reward.config as PremiumRewardConfigEntry, reward.resourceLocation);
                break;
            case Reward.RewardType.Jellies:
                CollectReward(reward.config as JelliesRewardConfigEntry);
                break;
            case Reward.RewardType.Energy:
                CollectReward(reward.config as EnergyRewardConfigEntry, reward.resourceLocation);
                break;
            case Reward.RewardType.MaxEnergyPlus1:
                CollectReward(reward.config as MaxEnergyPlus1RewardConfigEntry, reward.resourceLocation);
                break;
            case Reward.RewardType.Key:
                CollectReward(reward.config as KeyRewardConfigEntry, reward.resourceLocation);
                break;
        }
    }

    /// <summary>
    /// Looks up this reward's dictionary key in the level by rewardId for tracking. With no match,
    /// FirstOrDefault returns the default pair, so a warning is logged and key 0 is still tracked.
    /// </summary>
    private void TrackItemGathered(Reward reward)
    {
        LevelTargetInfo info = selectedLevelInfoBinding.Data;

        var kvp = info.rewards.FirstOrDefault(x => x.Value.rewardId == reward.rewardId);
        if (kvp.Value == null)
        {
            Debug.LogWarning("Could not find reward in level " + info.name + " with reward ID " + reward.rewardId);
        }

        gameTracker.TrackItemRewardCollected(info, kvp.Key);
    }

    /// <summary>
    /// Unlocks the tile and makes its puzzle and tile the current selection.
    /// </summary>
    private void CollectReward(PuzzleTileRewardConfigEntry puzzleTileRewardConfigEntry)
    {
        int puzzleId = puzzleTileRewardConfigEntry.puzzleId;
        int tileId = puzzleTileRewardConfigEntry.tileId;

        // This runs before the unlock below, so it tests puzzle 5's state from before this reward.
        if (puzzleId == 5 && !puzzleManager.IsPuzzleUnlocked(5))
        {
            // The first time the player will start a minigame the tutorial will appear telling what to do with this character
            this.StartCoroutine(ShowTutorialWhenRewardCollected("TUT_FIRSTTILEMINIGAMECHAR"));
        }

        puzzleManager.UnlockPuzzleTile(puzzleId, tileId);
        this.treasureManager.SelectedTreasure = this.puzzleManager.getPuzzle(puzzleId);
        this.puzzleManager.selectedPuzzleTile = tileId;
    }

    /// <summary>
    /// Yields null on each step until the Windows layer is set to the empty state, then shows the
    /// given tutorial.
    /// </summary>
    private IEnumerable ShowTutorialWhenRewardCollected(string tutorialId)
    {
        while (!LayerManager.instance.IsSet("Windows", string.Empty))
        {
            yield return null;
        }
        TutorialManager.instance.ShowTutorial(tutorialId, "LC_PuzzleKeyGameText");
    }

    /// <summary>
    /// An unknown character id returns null and nothing is granted; otherwise the character is
    /// unlocked and then hatched.
    /// </summary>
    private void CollectReward(CharacterRewardConfigEntry characterRewardConfigEntry)
    {
        Character character = characterManager.GetCharacter(characterRewardConfigEntry.characterId);
        if (character != null)
        {
            character.UnlockCharacter();
            character.HatchCharacter();
        }
    }

    /// <summary>
    /// Credits the configured amount and passes the resource location through.
    /// </summary>
    private void CollectReward(PremiumRewardConfigEntry coinsRewardConfigEntry, GameTracker.ResourceLocation resourceLocation)
    {
        coinProfile.IncreasePremium(coinsRewardConfigEntry.amount, resourceLocation);
    }

    private void CollectReward(JelliesRewardConfigEntry jelliesRewardConfigEntry)
    {
        playerLevelManager.AddJellies(jelliesRewardConfigEntry.amount);
    }

    private void CollectReward(EnergyRewardConfigEntry energyRewardConfig, GameTracker.ResourceLocation resourceLocation)
    {
        energyManager.IncreaseCustomAmountEnergy(energyRewardConfig.amount, resourceLocation);
    }

    /// <summary>
    /// The config's fields are not read here; only the resource location goes to the energy
    /// manager's package method.
    /// </summary>
    private void CollectReward(MaxEnergyPlus1RewardConfigEntry maxEnergyRewardConfig, GameTracker.ResourceLocation resourceLocation)
    {
        energyManager.CollectMaxEnergyPlus1Package(resourceLocation);
    }

    private void CollectReward(KeyRewardConfigEntry keyRewardConfig, GameTracker.ResourceLocation resourceLocation)
    {
        keysProfile.IncreaseKeys(keyRewardConfig.amount, resourceLocation);
    }

    /// <summary>
    /// Returns null for a null reward or when no prefab set is configured for its type.
    /// </summary>
    public RewardPrefabs GetRewardPrefab(Reward reward)
    {
        if (reward == null)
        {
            return null;
        }

        Reward.RewardType rewardType = reward.GetRewardType();

        return this.rewardPrefabs.FirstOrDefault(r => r.rewardType == rewardType);
    }

    /// <summary>
    /// Cheat panel listing each level reward of the selected package with a Collected toggle. It
    /// runs on both layout and render passes. Space is allocated on both so the cursor advances the
    /// same way, while drawing and input happen only on the render pass.
    /// </summary>
    [TordeRel.CheatGui.CheatGuiCustomContent]
    private TordeRel.CheatGui.Cursor DrawRewards(TordeRel.CheatGui.Cursor cursor, bool isRenderPass)
    {
        List<PackageInfo> levelPackages = LevelPackages.instance.levelPackages;

        // With no packages there is nothing to index, so the panel draws nothing.
        if (levelPackages.Count == 0)
        {
            return cursor;
        }


        // The index was wrapped on the previous draw, so it stays in range while the package count
        // is unchanged.
        PackageInfo selectedLevelPackage = levelPackages[this.selectedLevelPackage];
        Rect rect = cursor.Allocate(CheatGui.lineHeight);
        // The header uses seven eighths of the row, split into eight equal parts: a 640-wide row
        // gives element 70, so each button gets 70 and the name 420, totalling 560.
        float element = rect.width / 8f;
        rect.width -= element;
        element = rect.width / 8f;
        rect.width = element;
        int packageDelta = 0;
        if (isRenderPass && GUI.Button(rect, "<", CheatGui.buttonStyle))
        {
            packageDelta = -1;
        }
        rect.x += rect.width;
        rect.width = 6f * element;
        if (isRenderPass)
        {
            GUIStyle packageNameStyle = new GUIStyle(CheatGui.labelStyle);
            packageNameStyle.alignment = TextAnchor.MiddleCenter;
            packageNameStyle.fontStyle = FontStyle.Bold;
            GUI.Label(rect, selectedLevelPackage.name, packageNameStyle);
        }
        rect.x += rect.width;
        rect.width = element;
        if (isRenderPass && GUI.Button(rect, ">", CheatGui.buttonStyle))
        {
            packageDelta = 1;
        }
        // packageDelta stays 0 on the layout pass, so the index moves only on a render-pass click.
        this.selectedLevelPackage = NumberHelper.WrapIndex(this.selectedLevelPackage + packageDelta, levelPackages.Count);
        foreach (TargetInfo target in selectedLevelPackage.targets)
        {
            // Level targets get their index prefixed to the name; for example, index 3 puts "3 "
            // in front.
            string indexPrefix = string.Empty;
            LevelTargetInfo levelTargetInfo = target as LevelTargetInfo;
            if (levelTargetInfo != null)
            {
                indexPrefix = levelTargetInfo.index + " ";
            }
            string targetName = indexPrefix + target.name;
            rect = cursor.Allocate(CheatGui.labelStyle, targetName);
            if (isRenderPass)
            {
                GUIStyle targetNameStyle = new GUIStyle(CheatGui.labelStyle);
                targetNameStyle.fontStyle = FontStyle.Bold;
                GUI.Label(rect, targetName, targetNameStyle);
            }
            // Rewards are indented 10 under their target; the indent is undone after the loop
            // body.
            cursor.Indent(10f);
            // Only targets whose type is LEVEL are cast to LevelTargetInfo, and the cast throws
            // for any other class.
            if (target.GetTargetType() == TargetInfo.TargetType.LEVEL)
            {
                LevelTargetInfo level = (LevelTargetInfo)target;
                foreach (KeyValuePair<int, Reward> kvp in level.rewards)
                {
                    Reward reward = kvp.Value;
                    rect = cursor.Allocate(CheatGui.lineHeight);
                    // The row is halved: the label takes the left half, then both edges move right
                    // by that width for the toggle, so a 500-wide row at 0 gives 0 to 250 and then
                    // 250 to 500.
                    rect.width /= 2f;
                    if (isRenderPass)
                    {
                        GUI.Label(rect, "(" + reward.rewardId + ") " + reward.GetRewardType().ToString(), CheatGui.labelStyle);
                    }
                    float rewardWidth = rect.width;
                    rect.xMin += rewardWidth;
                    rect.xMax += rewardWidth;
                    bool collected = level.IsRewardCollected(reward);
                    if (isRenderPass)
                    {
                        // Only a change of the toggle acts; reading level.IsRewardCollected on
                        // each draw keeps the toggle in step with the data.
                        bool newCollected = GUI.Toggle(rect, collected, "Collected", CheatGui.toggleStyle);
                        if (collected != newCollected)
                        {
                            if (newCollected)
                            {
                                // Turning the toggle on collects through the public path, with the
                                // container chosen by whether the active scene is named Level; an
                                // uncached reward is only cached by that call.
                                reward.prefabContainerType = ((SceneManager.GetActiveScene().name == "Level") ? RewardContainerType.Ingame : RewardContainerType.RewardedVids);
                                reward.resourceLocation = GameTracker.ResourceLocation.CheatGuiSource;
                                CollectReward(reward);
                            }
                            else
                            {
                                // Turning the toggle off clears the flag in the target profile and
                                // marks the level changed.
                                TargetProfile.instance.SetRewardUncollected(level, kvp.Key);
                                level.SetChanged();
                            }
                        }
                    }
                }
            }
            cursor.Indent(-10f);
        }
        return cursor;
    }
}
