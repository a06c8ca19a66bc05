using System;
using TordeRel;

/// <summary>
/// A treasure of the treasure screen, set up in the scene: what kind it is and the reward it holds. Whether its
/// unlock was confirmed and its reward collected is kept in the TreasureProfile; a subclass decides how far it is
/// completed. Every change is announced through Changed.
/// </summary>
[Serializable]
public abstract class Treasure : DependencyObject
{
    public enum TreasureType
    {
        Puzzle
    }

    public int treasureId;
    public TreasureType treasureType;

    /// <summary>
    /// A reward id such as "CHAR_7" or "PT_5_3".
    /// </summary>
    public string rewardId;

    /// <summary>
    /// Whether the treasure view shows its reward before it is won.
    /// </summary>
    public bool rewardTeasered;

    [NonSerialized]
    private Reward _reward;

    /// <summary>
    /// Parsed from rewardId on first use.
    /// </summary>
    public Reward reward
    {
        get
        {
            if (_reward == null)
            {
                _reward = new Reward(rewardId);
            }
            return _reward;
        }
    }

    /// <summary>
    /// Whether the player has acknowledged that this treasure got unlocked.
    /// </summary>
    public bool unlockConfirmed
    {
        get { return SingletonInitializationBehaviour<TreasureProfile>.instance.IsUnlockConfirmed(this); }
        set
        {
            SingletonInitializationBehaviour<TreasureProfile>.instance.SetUnlockConfirmed(this, value);
            SetChanged();
        }
    }

    public bool IsRewardCollected()
    {
        return SingletonInitializationBehaviour<TreasureProfile>.instance.IsRewardCollected(this);
    }

    public abstract bool IsUnlocked();

    public abstract bool IsComplete();

    /// <summary>
    /// From 0 (nothing done) to 100 (complete).
    /// </summary>
    public abstract float GetCompletionPercent();

    /// <summary>
    /// What the player has done towards completing it, e.g. "5/12".
    /// </summary>
    public abstract string GetCompletionText();

    /// <summary>
    /// Fills this treasure's values into a localized info text.
    /// </summary>
    public abstract string ReplaceInfoWildcards(string localizedText);
}
