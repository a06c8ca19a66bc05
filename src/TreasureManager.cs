using System.Collections;
using System.Collections.Generic;
using TordeRel;

/// <summary>
/// Holds the treasures of the game (set in the scene) and the one the player selected. Any change of a treasure or of
/// the selection is passed on to this manager's dependants.
/// </summary>
public class TreasureManager : SingletonInitializationBehaviour<TreasureManager>
{
    /// <summary>
    /// All treasures; the puzzle treasures are added to it on awake if the scene did not list them.
    /// </summary>
    public List<Treasure> treasures = new List<Treasure>();

    public List<PuzzleTreasure> puzzleTreasures = new List<PuzzleTreasure>();

    private Treasure selectedTreasure;

    /// <summary>
    /// Dependants hear of it only when another treasure (or null) is selected.
    /// </summary>
    public Treasure SelectedTreasure
    {
        get { return selectedTreasure; }
        set
        {
            if (value == selectedTreasure)
            {
                return;
            }
            selectedTreasure = value;
            SetChanged();
        }
    }

    protected override IEnumerable AwakeEx()
    {
        // Treasures read their state from these profiles.
        yield return WaitAll(base.AwakeEx(), WaitForService<TreasureProfile>(), WaitForService<PuzzleProfile>());

        for (int i = 0; i < puzzleTreasures.Count; i++)
        {
            if (!treasures.Contains(puzzleTreasures[i]))
            {
                treasures.Add(puzzleTreasures[i]);
            }
        }
        for (int i = 0; i < treasures.Count; i++)
        {
            treasures[i].Changed += OnTreasureChanged;
        }
    }

    protected override void OnDestroyEx()
    {
        for (int i = 0; i < treasures.Count; i++)
        {
            treasures[i].Changed -= OnTreasureChanged;
        }
        base.OnDestroyEx();
    }

    public bool IsAnyTreasureUnlocked()
    {
        return treasures.Exists(t => t.IsUnlocked());
    }

    private void OnTreasureChanged(IDependencyObject treasure)
    {
        CollectRewardIfDue((Treasure)treasure);
        SetChanged();
    }

    /// <summary>
    /// A complete treasure whose unlock the player has confirmed grants its reward, once; the reward waits for the
    /// main menu, where complete treasures are shown.
    /// </summary>
    private void CollectRewardIfDue(Treasure treasure)
    {
        if (!treasure.IsComplete() || !treasure.unlockConfirmed || treasure.IsRewardCollected())
        {
            return;
        }
        SingletonInitializationBehaviour<TreasureProfile>.instance.SetRewardCollected(treasure);
        treasure.reward.Collect(RewardManager.RewardContainerType.Puzzle, GameTracker.ResourceLocation.TreasureReward,
            SerializedUngatheredReward.CollectionRequirementType.ContainerOpening);
    }
}
