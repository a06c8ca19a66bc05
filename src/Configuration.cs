/*
 * Holds game tuning values and loads the game's table data from CSV text assets at startup. After
 * the base initialization step, AwakeEx reads each assigned asset in turn through ReadLines.
 * ReadLines treats the first row as a header and hands every later row to a callback, which builds
 * one entry and appends it to the matching public list. Level rows go through a type-keyed factory
 * table, and minigame rows go into a weighted probability list. Three of the integer fields also
 * have cheat-invokable setters.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using TordeRel;
using TordeRel.CheatGui;
using TordeRel.Math;
using TordeRel.Persistence;
using CsvHelper;
using UnityEngine;
using UnityEngine.Serialization;

public class Configuration : SingletonInitializationBehaviour<Configuration>
{
    [SerializeField]
    public string version;
    public const string hintCostName = "Hint";
    public const string energyRefillCostName = "EnergyRefill";
    public const string checkpointCostName = "Checkpoint";
    [Tooltip("The initial amount of premium that a new user gets.")]
    [CheatGuiDisplayable(initEditOnly: true)]
    public int initialPremium = 10;
    [Tooltip("The initial amount of energy that a new user gets.")]
    [CheatGuiDisplayable(initEditOnly: true)]
    public int initialEnergy = 30;
    [CheatGuiDisplayable(initEditOnly: true)]
    public int standardEnergyRegenerationSeconds = 300;
    /// <summary>
    /// FormerlySerializedAs lets values saved under the old field name baseEnergy load into
    /// maximumBaseEnergy.
    /// </summary>
    [CheatGuiDisplayable(initEditOnly: true)]
    [FormerlySerializedAs("baseEnergy")]
    public int maximumBaseEnergy = 20;
    [CheatGuiDisplayable(initEditOnly: true)]
    public int energyShopBoostPackageValue = 30;
    [CheatGuiDisplayable(initEditOnly: true)]
    public int levelRetries = 4;
    [CheatGuiDisplayable(initEditOnly: true)]
    public int buyKeysAmount = 3;
    [CheatGuiDisplayable(initEditOnly: true)]
    public int buyKeysCosts = 100;
    [CheatGuiDisplayable(initEditOnly: true)]
    public int specialTrophyUnlockLevelThreshold = 15;
    [CheatGuiDisplayable(initEditOnly: true)]
    public int keysThresholdToEnterMinigameOnLevelExit = 3;
    /// <summary>
    /// These lists start empty and are filled only by AwakeEx, which appends to them.
    /// </summary>
    public List<LevelPackageConfigEntry> levelPackageConfigurations = new List<LevelPackageConfigEntry>();
    public List<TargetConfigEntry> levelConfigurations = new List<TargetConfigEntry>();
    public List<OtherCostConfiguration> otherCostConfigurations = new List<OtherCostConfiguration>();
    public List<IAPPackageConfiguration> iAPPackageConfigurations = new List<IAPPackageConfiguration>();
    public List<FriendInviteRewardConfiguration> friendInviteRewardConfigurations 
            = new List<FriendInviteRewardConfiguration>();
    public ProbabilityList<MiniGameRewardDefinition> miniGameRewardProbabilityList
            = new ProbabilityList<MiniGameRewardDefinition>();
    public List<PlayerLevelDefinition> playerLevelDefinitions = new List<PlayerLevelDefinition>();
    public List<RewardedVideoConfiguration> rewardedVideoConfigurations = new List<RewardedVideoConfiguration>();
    [SerializeField]
    private TextAsset levelPackageConfigurationsFile;
    [SerializeField]
    private TextAsset levelConfigurationsFile;
    [SerializeField]
    private TextAsset friendInviteRewardConfigurationFile;
    [SerializeField]
    private TextAsset otherCostsConfigurationFile;
    [SerializeField]
    private TextAsset coinPackageConfigurationFile;
    [SerializeField]
    private TextAsset miniGameRewardProbabilityFile;
    [SerializeField]
    private TextAsset playerLevelDefinitionFile;
    [SerializeField]
    private TextAsset rewardedVideoConfigurationsFile;
    public bool disableGamersNetwork;
    /// <summary>
    /// Each of these setters assigns its argument straight to the field, so a zero or negative
    /// value is stored as given.
    /// </summary>
    [CheatGuiInvokable(initEditOnly: true)]
    void setEnergyRegenerationSeconds(int standardEnergyRegenerationSeconds)
    {
        this.standardEnergyRegenerationSeconds = standardEnergyRegenerationSeconds;
    }
    [CheatGuiInvokable(initEditOnly: true)]
    void SetMaximumEnergy(int energy)
    {
        maximumBaseEnergy = energy;
    }

    [CheatGuiInvokable(initEditOnly: true)]
    void setLevelRetries(int levelRetries)
    {
        this.levelRetries = levelRetries;
    }
    protected override System.Collections.IEnumerable AwakeEx()
    {
        Debug.Log("Application version: " + version);
        // Every asset is parsed only after the base initialization has completed.
        yield return base.AwakeEx();
        // The eight assets are read in this fixed order, each on its own: a failure inside one
        // ReadLines call is logged there and does not stop the files that follow.
        ReadLines(levelPackageConfigurationsFile, csvReader =>
        {
            levelPackageConfigurations.Add(new LevelPackageConfigEntry(csvReader));
        });
        ReadLines(levelConfigurationsFile, csvReader =>
        {
            AddLevelConfiguration(levelConfigurations, csvReader);
        });
        ReadLines(otherCostsConfigurationFile, csvReader => 
        {
            otherCostConfigurations.Add(new OtherCostConfiguration(csvReader));
        });
        // This is declared outside the lambda and passed by reference to every
        // IAPPackageConfiguration constructor, so any change one row makes to it carries over to
        // the next row; it starts at 1 for the first row.
        int iapPackageConfigurationIndex = 1;
        ReadLines(coinPackageConfigurationFile, csvReader =>
        {
            iAPPackageConfigurations.Add(new IAPPackageConfiguration(csvReader, ref iapPackageConfigurationIndex));
        });
        ReadLines(friendInviteRewardConfigurationFile, csvReader =>
        {
            friendInviteRewardConfigurations.Add(new FriendInviteRewardConfiguration(csvReader));
        });
        ReadLines(miniGameRewardProbabilityFile, csvReader =>
        {
            MinigameProbabilityParser(csvReader);
        });
        ReadLines(playerLevelDefinitionFile, csvReader =>
        {
            playerLevelDefinitions.Add(new PlayerLevelDefinition(csvReader));
        });
        ReadLines(rewardedVideoConfigurationsFile, csvReader =>
        {
            rewardedVideoConfigurations.Add(new RewardedVideoConfiguration(csvReader));
        });
    }

    private void MinigameProbabilityParser(CsvReader reader)
    {
        // When the probability column is missing or cannot be parsed, probability keeps the out
        // default of 0.0, and the reward is still added with that weight.
        reader.TryGetField<double>("probability", out var probability);
        miniGameRewardProbabilityList.Add(new MiniGameRewardDefinition(reader), probability);
    }
    
    /// <summary>
    /// Maps each target type read from the "Type" column to the constructor for its entry class;
    /// only these four types produce entries.
    /// </summary>
    static Dictionary<TargetInfo.TargetType,System.Func<CsvReader,TargetConfigEntry>> levelConfigEntryCreators 
        = new Dictionary<TargetInfo.TargetType, System.Func<CsvReader, TargetConfigEntry>>() {
            { TargetInfo.TargetType.LEVEL, (CsvReader csvReader)=>new LevelTargetConfigEntry(csvReader) },
            { TargetInfo.TargetType.STORY, (CsvReader csvReader)=>new StoryTargetConfigEntry(csvReader) },
            { TargetInfo.TargetType.BARRIER, (CsvReader csvReader)=>new BarrierTargetConfigEntry(csvReader) },
            { TargetInfo.TargetType.REWARD, (CsvReader csvReader)=>new RewardTargetConfigEntry(csvReader) }
        };
    /// <summary>
    /// Adds an entry only when the factory produced one and its name is not the empty string, so
    /// rows of an unknown type or with an empty name are dropped.
    /// </summary>
    public static void AddLevelConfiguration(List<TargetConfigEntry> levelConfigurations, CsvReader csvReader)
    {
        var entry = CreateLevelConfigEntry(csvReader);
        if (entry != null && !entry.name.Equals(string.Empty))
        {
            levelConfigurations.Add(entry);
        }
    }
    static TargetConfigEntry CreateLevelConfigEntry(CsvReader csvReader)
    {
        // Whatever value SafeTryGetEnum leaves in type is looked up next; a value with no creator
        // is logged and yields null, which AddLevelConfiguration skips.
        CsvHelpers.SafeTryGetEnum(csvReader, "Type", out TargetInfo.TargetType type);
        if (!levelConfigEntryCreators.TryGetValue(type, out System.Func<CsvReader, TargetConfigEntry> creator)) {
            Debug.Log("Invalid target type defined " + type);
            return null;
        }
        return creator(csvReader);
    }
    /// <summary>
    /// Overload that takes the asset's raw bytes and parses them as UTF-8 CSV.
    /// </summary>
    static void ReadLines(TextAsset textAsset, System.Action<CsvReader> readLine)
    {
        ReadLines(textAsset.bytes, readLine);
    }
    public static void ReadLines(byte[] bytes, System.Action<CsvReader> readLine)
    {
        // All reading and row handling share one try block. An exception from parsing or from a
        // row callback ends that file early and is only logged, and rows added before the failure
        // stay in their lists.
        try
        {
            using (var byteStream = new MemoryStream(bytes))
            using (var charStream = new StreamReader(byteStream, Encoding.UTF8))
            using (var csvReader = new CsvReader(charStream))
            {
                // The first record, if there is one, becomes the header so callbacks can read
                // fields by column name. An empty input calls the callback zero times, and a
                // header plus three data rows gives three callbacks.
                if (csvReader.Read()) csvReader.ReadHeader();
                while (csvReader.Read())
                {
                    readLine(csvReader);
                }
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError("Could not load configuration! Reason: " + e);
        }
    }
}
