/*
 * A serializable reward defined by a string id, whose underscore-separated parts pick a config
 * entry type and its numeric arguments. Each Reward records its creation time. Collect stores how
 * and where the reward is collected, plays a sound for three resource locations, and passes the
 * reward to the RewardManager singleton. Serialize writes the object as an XML string, and
 * ToString returns the id.
 */
using TordeRel;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Reward : DependencyObject
{
    /// <summary>
    /// The values are set explicitly and 1 is not used.
    /// </summary>
    public enum RewardType
    {
        PuzzleTile = 0,
        Character = 2,
        Premium = 3,
        Jellies = 4,
        Energy = 5,
        MaxEnergyPlus1 = 6,
        Key = 7
    }

    /// <summary>
    /// Maps each RewardType to a header string key.
    /// </summary>
    [System.NonSerialized]
    public static Dictionary<RewardType, string> headerLokaStrings = new Dictionary<RewardType, string>
    {
        { RewardType.Character, "LC_NewCharHeader" },
        { RewardType.Energy, "LC_EnergyBigHeader" },
        { RewardType.Jellies, "LC_LumsBigHeader"},
        { RewardType.Key, "LC_KeysBigHeader" },
        { RewardType.MaxEnergyPlus1, "LC_MaxEnergyBigHeader" },
        { RewardType.Premium, "LC_GemsBigHeader" },
        { RewardType.PuzzleTile, "LC_PuzzleBigHeader" }
    };

    public string rewardId;
    /// <summary>
    /// Both constructors overwrite this with DateTime.Now.ToBinary(), which also encodes the
    /// DateTime kind.
    /// </summary>
    public long timestamp = -1;
    public RewardConfigEntry config;
    public RewardManager.RewardContainerType prefabContainerType;
    public GameTracker.ResourceLocation resourceLocation;
    public SerializedUngatheredReward.CollectionRequirementType requirementType;
    public bool silent;
    public List<object> additionalData = new List<object>();

    /// <summary>
    /// This constructor leaves rewardId and config unset. GetRewardType needs config to be assigned
    /// first.
    /// </summary>
    public Reward()
    {
        timestamp = System.DateTime.Now.ToBinary();
    }

    public Reward(string rewardId)
    {
        this.rewardId = rewardId;
        timestamp = System.DateTime.Now.ToBinary();
        ParseRewardData();
    }

    void ParseRewardData()
    {
        // The first part picks the entry type. For example, "PREMIUM_50" gives a
        // PremiumRewardConfigEntry with 50, while "MENERGY" reads no number. A missing or
        // non-numeric part makes indexing or int.Parse throw.
        string[] parts = rewardId.Split('_');
        switch (parts[0])
        {
            case "CHAR":
                config = new CharacterRewardConfigEntry(int.Parse(parts[1]));
                break;
            case "PREMIUM":
                config = new PremiumRewardConfigEntry(int.Parse(parts[1]));
                break;
            case "JELLIES":
                config = new JelliesRewardConfigEntry(int.Parse(parts[1]));
                break;
            case "PT":
                // PT_[Id]_[TileIndex]
                config = new PuzzleTileRewardConfigEntry(int.Parse(parts[1]), int.Parse(parts[2]) - 1);
                break;
            case "ENERGY":
                config = new EnergyRewardConfigEntry(int.Parse(parts[1]));
                break;
            case "MENERGY":
                config = new MaxEnergyPlus1RewardConfigEntry();
                break;
            case "KEY":
                config = new KeyRewardConfigEntry(int.Parse(parts[1]));
                break;
            default:
                // An unknown prefix only logs, so config stays null and GetRewardType would throw
                // a NullReferenceException.
                Debug.LogError("Unable to parse Reward " + rewardId);
                break;
        }
    }

    public RewardType GetRewardType()
    {
        return config.GetRewardType();
    }

    public void Collect(
        RewardManager.RewardContainerType prefabContainerType,
        GameTracker.ResourceLocation resourceLocation,
        SerializedUngatheredReward.CollectionRequirementType requirementType = SerializedUngatheredReward.CollectionRequirementType.None,
        bool silent = false)
    {
        this.prefabContainerType = prefabContainerType;
        this.resourceLocation = resourceLocation;
        this.requirementType = requirementType;
        this.silent = silent;
        // Only these three locations play the unlock sound before the reward is handed on.
        if (resourceLocation == GameTracker.ResourceLocation.MinigameReward
            || resourceLocation == GameTracker.ResourceLocation.RewardTarget
            || resourceLocation == GameTracker.ResourceLocation.TreasureReward)
        {
            AudioController.Play("unlock_door");
        }

        SingletonInitializationBehaviour<RewardManager>.instance.CollectReward(this, requirementType);
    }

    public string Serialize()
    {
        return XmlFileReader.SerializeObjectToXmlString(this);
    }

    public override string ToString()
    {
        return rewardId;
    }
}
