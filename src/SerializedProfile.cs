using System.Collections.Generic;
using ProtoBuf;

// Persistence contracts of the player profile (Profile.dat). ProfileSerializer writes a
// length-prefixed SerializedProfileHeader followed by a length-prefixed SerializedProfile.
//
// Rules kept by every class here:
// * protobuf-net runs the constructors (SkipConstructor = false), so field initialisers apply to
//   loaded profiles too and callers never see a null nested object or collection.
// * Collection initialisers create EMPTY collections only: protobuf-net appends to an existing
//   list while reading, so pre-filled entries would be doubled.
// * A member whose initial value is not the type's zero is marked IsRequired, because protobuf-net
//   omits zero values and a stored zero would otherwise come back as the initial value.
// * PBN0022 ("initialised to a non-default value, use IsRequired") is silenced: it fires for the
//   nested objects, which protobuf-net always writes when non-null, so they round-trip as they are.
#pragma warning disable PBN0022

/// <summary>
/// Written in front of every profile; loading accepts only the versions listed in
/// ProfileSerializer.allowedProfileVersions.
/// </summary>
[ProtoContract]
public class SerializedProfileHeader
{
    public enum Version
    {
        /// <summary>A missing or empty header reads as this and is rejected.</summary>
        Undefined = 0,
        ProtoBufHeaderBin = 1,
        ProtoBufModelBin = 2,
    }

    public const Version CurrentVersion = Version.ProtoBufModelBin;

    /// <summary>Always written, even as Undefined, so it round-trips exactly.</summary>
    [ProtoMember(1, IsRequired = true)]
    public Version version = CurrentVersion;

    public SerializedProfileHeader()
    {
        version = CurrentVersion;
    }

    /// <summary>
    /// The constructor sets the current version; a header read from bytes must instead show what
    /// was stored, so an absent field reads as Undefined.
    /// </summary>
    [ProtoBeforeDeserialization]
    private void BeforeDeserialization()
    {
        version = Version.Undefined;
    }
}

[ProtoContract]
public class SerializedProfile
{
    [ProtoMember(1)] public SerializedResources serializedResources = new SerializedResources();
    [ProtoMember(2)] public SerializedEnergy serializedEnergy = new SerializedEnergy();
    [ProtoMember(3)] public SerializedStatistics serializedStatistics = new SerializedStatistics();
    [ProtoMember(4)] public SerializedPlayerLevel serializedPlayerLevel = new SerializedPlayerLevel();
    [ProtoMember(5)] public SerializedOptions serializedOptions = new SerializedOptions();
    [ProtoMember(6)] public SerializedTutorials serializedTutorials = new SerializedTutorials();
    [ProtoMember(7)] public SerializedCharacters serializedCharacters = new SerializedCharacters();
    [ProtoMember(8)] public SerializedMiniGame serializedMiniGame = new SerializedMiniGame();
    [ProtoMember(9)] public SerializedFriendInvites serializedFriendInvites = new SerializedFriendInvites();
    [ProtoMember(10)] public List<SerializedLevel> serializedLevels = new List<SerializedLevel>();
    [ProtoMember(11)] public List<SerializedLevelPackage> serializedLevelPackages = new List<SerializedLevelPackage>();
    [ProtoMember(12)] public List<SerializedTip> serializedTips = new List<SerializedTip>();
    [ProtoMember(13)] public List<SerializedTreasure> serializedTreasures = new List<SerializedTreasure>();
    [ProtoMember(14)] public List<SerializedPuzzle> serializedPuzzles = new List<SerializedPuzzle>();
    [ProtoMember(15)] public List<SerializedUngatheredReward> ungatheredRewards = new List<SerializedUngatheredReward>();
    /// <summary>UTC ticks of the last watched rewarded video, keyed by the PlayVideoFor name.</summary>
    [ProtoMember(16)] public Dictionary<string, long> lastRewardedVideoWatchTimeTicks = new Dictionary<string, long>();
    [ProtoMember(17)] public SerializedValue<bool> pirate = new SerializedValue<bool>();
    [ProtoMember(18)] public SerializedValue<bool> unlimitedCheckpointsShopPackageBought = new SerializedValue<bool>();
}

[ProtoContract]
public class SerializedResources
{
    [ProtoMember(1)] public SerializedValue<int> premium1 = new SerializedValue<int>();
    [ProtoMember(2)] public SerializedValue<int> keys = new SerializedValue<int>();
}

[ProtoContract]
public class SerializedEnergy
{
    [ProtoMember(1)] public SerializedValue<int> energy = new SerializedValue<int>();
    /// <summary>DateTime.ToBinary of a UTC time.</summary>
    [ProtoMember(2)] public long energyTimestamp;
    [ProtoMember(3)] public SerializedValue<int> collectedMaxEnergyPlus1Packages = new SerializedValue<int>();
    [ProtoMember(4)] public SerializedValue<bool> maxEnergyBonusShopPackageBought = new SerializedValue<bool>();
}

[ProtoContract]
public class SerializedStatistics
{
    [ProtoMember(1)] public int jumps;
    [ProtoMember(2)] public int allJellies;
    [ProtoMember(3)] public int levelJellies;
    [ProtoMember(4)] public int collectedTrophies;
    [ProtoMember(5)] public int collectedSpecialTrophies;
    [ProtoMember(6)] public int collectedSecrets;
    [ProtoMember(7)] public int enteredSecretRooms;
    [ProtoMember(8)] public int timesDied;
    [ProtoMember(9)] public int highestSucceededLevel;
    [ProtoMember(10)] public int totalTimesPremiumUsedForEnergy;
    [ProtoMember(11)] public int totalTimesPremiumUsedForCheckpoints;
    [ProtoMember(12)] public int totalTimesPremiumUsedForPuzzleHints;
    [ProtoMember(13)] public int totalTimesPremiumUsedForInLevelHints;
    [ProtoMember(14)] public int totalTimesPremiumUsedForKeys;
    [ProtoMember(15)] public int totalTimesPremiumShopEntered;
    [ProtoMember(16)] public int totalTimesCheckpointUsed;
    [ProtoMember(17)] public float timeSpentInAirMs;
    [ProtoMember(18)] public bool ratingButtonClicked;
    [ProtoMember(19)] public bool specialTrophyUnlocked;
    [ProtoMember(20)] public SerializedValue<int> premiumPurchased = new SerializedValue<int>();
    [ProtoMember(21)] public SerializedValue<int> premiumPackagesPurchased = new SerializedValue<int>();
    /// <summary>Purchase count per premium package, at slot (package index - 1). Callers also
    /// accept null.</summary>
    [ProtoMember(22)] public List<int> totalTimesPremiumPackagePurchases = new List<int>();
    [ProtoMember(23)] public Dictionary<string, int> rewardedVideoWatchCounts = new Dictionary<string, int>();
}

[ProtoContract]
public class SerializedPlayerLevel
{
    [ProtoMember(1)] public SerializedValue<int> collectedExpInLevel = new SerializedValue<int>();
    // Player levels start at 1 (PlayerLevelManager).
    [ProtoMember(2)] public SerializedValue<int> playerLevel = new SerializedValue<int>(1);
}

[ProtoContract]
public class SerializedOptions
{
    // A new profile starts with full volume and notifications on.
    [ProtoMember(1, IsRequired = true)] public float effectVolume = 1f;
    [ProtoMember(2, IsRequired = true)] public float musicVolume = 1f;
    [ProtoMember(3, IsRequired = true)] public bool showNotifications = true;
}

[ProtoContract]
public class SerializedTutorials
{
    [ProtoMember(1)] public Dictionary<string, bool> completedTutorials = new Dictionary<string, bool>();
}

[ProtoContract]
public class SerializedCharacters
{
    [ProtoMember(1)] public List<SerializedCharacter> serializedCharacters = new List<SerializedCharacter>();
    /// <summary>Unset means character 1 (CharacterProfile's default).</summary>
    [ProtoMember(2)] public SerializedValue<int> selectedCharacterId = new SerializedValue<int>();
}

[ProtoContract]
public class SerializedCharacter
{
    /// <summary>States from NotInReach upwards count as unlocked.</summary>
    public enum CharacterState
    {
        Undiscovered,
        Locked,
        NotInReach,
        Unlocked
    }

    [ProtoMember(1)] public int characterId;
    /// <summary>A new entry starts Undiscovered.</summary>
    [ProtoMember(2)] public CharacterState characterState;
    [ProtoMember(3)] public bool onceVisitedFlag;

    public SerializedCharacter()
    {
    }

    public SerializedCharacter(int id)
    {
        characterId = id;
    }
}

[ProtoContract]
public class SerializedLevel
{
    [ProtoMember(1)] public string name;
    [ProtoMember(2)] public bool done;
    /// <summary>Trophy ids 1-3 are normal trophies, 4 is the special one.</summary>
    [ProtoMember(3)] public List<int> collectedLevelTrophies = new List<int>();
    [ProtoMember(4)] public List<int> collectedLevelRewards = new List<int>();
    [ProtoMember(5)] public List<int> collectedEnergyBarrierRefunds = new List<int>();
    [ProtoMember(6)] public List<string> foundLevelSecretRooms = new List<string>();
    [ProtoMember(7)] public List<string> unlockedLevelHints = new List<string>();
    /// <summary>-1 means no time recorded yet (LevelTargetInfo checks for -1).</summary>
    [ProtoMember(8, IsRequired = true)] public long bestTimeInMs = -1;
    /// <summary>-1 means no time recorded yet.</summary>
    [ProtoMember(9, IsRequired = true)] public long bestTimeSpecialTrophyInMs = -1;
    /// <summary>Checkpoint id to best time; callers null-check it and replace it whole.</summary>
    [ProtoMember(10)] public Dictionary<int, long> checkpointBestTimes = new Dictionary<int, long>();
    [ProtoMember(11)] public int numberOfLevelStarts;
    [ProtoMember(12)] public int numberOfDeaths;

    public SerializedLevel()
    {
    }

    public SerializedLevel(string name)
    {
        this.name = name;
    }
}

[ProtoContract]
public class SerializedLevelPackage
{
    [ProtoMember(1)] public string name;
    [ProtoMember(2)] public bool done;

    public SerializedLevelPackage()
    {
    }

    public SerializedLevelPackage(string name)
    {
        this.name = name;
    }
}

[ProtoContract]
public class SerializedTip
{
    [ProtoMember(1)] public string lokaID;
    [ProtoMember(2)] public bool read;

    public SerializedTip()
    {
    }

    public SerializedTip(string lokaID, bool read)
    {
        this.lokaID = lokaID;
        this.read = read;
    }
}

[ProtoContract]
public class SerializedTreasure
{
    [ProtoMember(1)] public int treasureId;
    [ProtoMember(2)] public bool unlockConfirmed;
    [ProtoMember(3)] public bool rewardCollected;

    public SerializedTreasure()
    {
    }

    public SerializedTreasure(int id)
    {
        treasureId = id;
    }
}

[ProtoContract]
public class SerializedPuzzle
{
    [ProtoMember(1)] public int puzzleId;
    [ProtoMember(2)] public List<int> unlockedPuzzleTilesIds = new List<int>();
    [ProtoMember(3)] public List<int> unlockedPuzzleTileHints = new List<int>();

    public SerializedPuzzle()
    {
    }

    public SerializedPuzzle(int id)
    {
        puzzleId = id;
    }
}

[ProtoContract]
public class SerializedMiniGame
{
    /// <summary>Reward id to number of times collected.</summary>
    [ProtoMember(1)] public Dictionary<string, int> collectedRewards = new Dictionary<string, int>();
}

[ProtoContract]
public class SerializedFriendInvites
{
    [ProtoMember(1)] public int invitedFriends;
    [ProtoMember(2)] public Dictionary<string, bool> invitedFriendIds = new Dictionary<string, bool>();
}

/// <summary>
/// A reward that was earned but not collected yet; RewardProfile restores it on the next start.
/// </summary>
[ProtoContract]
public class SerializedUngatheredReward
{
    /// <summary>
    /// When a cached reward may be collected. RewardProfile.CreateRewardBehaviour creates a
    /// requirement only for Instant, LayerMap and SceneMainMenu, so every other name is an alias
    /// of one of those three:
    /// * None/NONE (the default; in-level pickups, trophy keys, shop refills, uncached rewards),
    ///   GameTracker (in-app purchase rewards) and ALL_LEVELS (mini-game chest, "anywhere") have
    ///   no extra condition: Instant.
    /// * ContainerOpening (level-up rewards, which can be earned mid-level from jellies) waits for
    ///   the main menu so the level-up container opens there: SceneMainMenu.
    /// </summary>
    public enum CollectionRequirementType
    {
        Instant = 0,
        LayerMap = 1,
        SceneMainMenu = 2,

        None = Instant,
        NONE = Instant,
        GameTracker = Instant,
        ALL_LEVELS = Instant,
        ContainerOpening = SceneMainMenu,
    }

    [ProtoMember(1)] public CollectionRequirementType requirementType;
    /// <summary>The XML of the Reward (Reward.Serialize()).</summary>
    [ProtoMember(2)] public string rewardData;

    public SerializedUngatheredReward()
    {
    }

    public SerializedUngatheredReward(CollectionRequirementType requirementType, string rewardData)
    {
        this.requirementType = requirementType;
        this.rewardData = rewardData;
    }
}
