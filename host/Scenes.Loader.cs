// Scene 0 (the loader), made in code from the project's own components, as its scene file would make it.
using System;
using System.Linq;
using System.Reflection;
using TordeRel;
using TordeRel.AdProvider;
using TordeRel.CheatGui;
using TordeRel.CloudStorage;
using TordeRel.GamersNetwork;
using TordeRel.InAppStore;
using TordeRel.Tracker;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>Scene 0: the services, kept for the whole run under their provider, the loader of the main menu and the loading screen.</summary>
    private static void BuildLoader()
    {
        // Every service below is made a child of this provider's transform, so they are kept
        // together under one object, and later lines find them by their child names
        // (services.Find("Rating") and the like).
        var services = Add<PrefabsServicesProvider>("Services").transform;
        Add<LoadingManager>("LoadingManager", services);
        Add<SceneState>("SceneState", services);
        // Add returns the component, so its gameObject can take more components beside it; here
        // the fader shares its object with a CanvasGroup.
        Add<CanvasGroup>("SceneFader", services).gameObject.AddComponent<SceneFader>();
        Add<EventSystem>("EventSystem", services).gameObject.AddComponent<EventSystemPixelDragThresholdSetter>();
        Add<CloudStorageConfiguration>("CloudStorageConfiguration", services);
        Add<CloudStorageInstantiator>("CloudStorageInstantiator", services);
        Add<CloudStorage>("CloudStorage", services);
        Add<ProfileStorage>("ProfileStorage", services);
        Add<ProfileSerializer>("ProfileSerializer", services);

        // The field names given to Serialize are plain strings, so the compiler does not catch a
        // renamed field.
        var configuration = Add<Configuration>("Configuration", services);
        configuration.version = "1.0";
        // Each CSV file of the data goes into its own field of the configuration, eight tables in
        // all.
        Serialize(configuration, "levelPackageConfigurationsFile", Data("LevelPackages.csv"));
        Serialize(configuration, "levelConfigurationsFile", Data("Levels.csv"));
        Serialize(configuration, "friendInviteRewardConfigurationFile", Data("FriendInviteRewards.csv"));
        Serialize(configuration, "otherCostsConfigurationFile", Data("OtherCosts.csv"));
        Serialize(configuration, "coinPackageConfigurationFile", Data("CoinPackages.csv"));
        Serialize(configuration, "miniGameRewardProbabilityFile", Data("MiniGameRewardProbabilities.csv"));
        Serialize(configuration, "playerLevelDefinitionFile", Data("PlayerLevels.csv"));
        Serialize(configuration, "rewardedVideoConfigurationsFile", Data("RewardedVideos.csv"));

        var localizer = Add<ConfigurableLocalizer>("Localizer", services);
        Serialize(localizer, "localizationTable", Data("Localization.csv"));
        // The language selector sits on the localizer's object and has setFromPlayerPrefs switched
        // on.
        localizer.gameObject.AddComponent<LanguageSelector>().setFromPlayerPrefs = true;

        Add<Profile>("Profile", services);
        // In the order they depend on each other, so that each finds the ones before it initialised.
        Services(services, typeof(TargetManager), typeof(SelectedTargetBinding), typeof(SelectedLevelBinding), typeof(SelectedStoryBinding),
            typeof(SelectedBarrierBinding), typeof(Purchaser), typeof(StatisticsProfile));
        // Each tracker component goes on this one object: the GameAnalytics and Flurry
        // implementations first, then the piracy router, then Tracker and GameTracker.
        var tracker = Add<GameAnalyticsTrackerImplementation>("Tracker", services).gameObject;
        tracker.AddComponent<FlurryTrackerImplementation>().appId = "stand-in-flurry-app";
        var analyticsSettings = GameAnalyticsSDK.GameAnalytics.SettingsGA;
        // The Android platform index comes from the SDK's own list of available platforms, and the
        // same lookup picks the slot for both the game key and the secret key; Array.IndexOf gives
        // -1 when "Android" is not in that list.
        analyticsSettings.SetGameKey(Array.IndexOf(analyticsSettings.GetAvailablePlatforms(), "Android"), "stand-in-game-key");
        analyticsSettings.SetSecretKey(Array.IndexOf(analyticsSettings.GetAvailablePlatforms(), "Android"), "stand-in-secret-key");
        // The router before the Tracker: the Tracker starts the sessions once it has set the keys.
        var piracyRouter = tracker.AddComponent<PiracyTrackingRouter>();
        piracyRouter.pirateGameAnalyticsGameKey = "stand-in-pirate-game-key";
        piracyRouter.pirateGameAnalyticsSecretKey = "stand-in-pirate-secret-key";
        piracyRouter.pirateFlurryAppId = "stand-in-pirate-flurry-app";
        tracker.AddComponent<Tracker>();
        tracker.AddComponent<GameTracker>();
        // Type.GetType with the assembly-qualified name "PlayerProfile, Game" resolves that type
        // at run time and gives null if it cannot be found.
        Services(services, typeof(PremiumProfile), typeof(KeysProfile), typeof(EnergyProfile), Type.GetType("PlayerProfile, Game"), typeof(TargetProfile),
            typeof(OptionsProfile), typeof(TutorialProfile), typeof(TipsProfile), typeof(CharacterProfile), typeof(TreasureProfile), typeof(PuzzleProfile),
            typeof(MiniGameProfile), typeof(RewardProfile), typeof(EnergyManager), typeof(AutoEnergyProfileWriter), typeof(PlayerLevelManager),
            typeof(CharacterManager), typeof(CharacterViewManager), typeof(LevelPackages), typeof(TrophyManager), typeof(TreasureManager),
            typeof(SelectedTreasureBinding), typeof(PuzzleManager), typeof(SelectedPuzzleTileBinding), typeof(StoryManager), typeof(TipManager),
            typeof(TutorialManager), typeof(MiniGameManager), typeof(ProTipManager), typeof(OptionsManager), typeof(StatisticsUpdater),
            typeof(FriendInvites));
        // Transform.Find only finds the OptionsManager child once the Services call above has made
        // it, so these lines must stay after that call.
        Serialize(services.Find("OptionsManager").GetComponent<OptionsManager>(), "musicCategories", "Music");
        Serialize(services.Find("OptionsManager").GetComponent<OptionsManager>(), "effectCategories", "SFX");
        var store = Add<GameInAppStore>("GameInAppStore", services);
        store.googleBillingKey = "stand-in-key";
        // Of the three products only coins_100 is consumable.
        store.products = new[] { Product("coins_100", true), Product("menergyboost", false), Product("unlimited_checkpoints", false) };
        store.gameObject.AddComponent<GoogleInAppStoreImplementation>();
        // The appKey is written into the AdNetworkImplementation that is added beside the
        // AdProvider, not into the provider itself.
        Serialize(Add<AdProvider>("AdProvider", services).gameObject.AddComponent<AdNetworkImplementation>(), "appKey", "stand-in-app-key");
        Services(services, typeof(GundalfInAppStoreListener), typeof(RewardManager), typeof(RewardedVideoManager));
        var gamersNetwork = Add<AndroidGamersNetworkImplementation>("GamersNetwork", services);
        // GameGamersNetwork is handed the Android implementation on its own object directly,
        // through androidImplementation.
        gamersNetwork.gameObject.AddComponent<GameGamersNetwork.GameGamersNetwork>().androidImplementation = gamersNetwork;
        Services(services, typeof(AdBannerEnabler), typeof(GamersNetworkInitializer), typeof(Game.NotificationScheduler), typeof(SetAppIDForUnlockCodeSystem),
            typeof(Cheat), typeof(CheatGui), typeof(AppStoreLink), typeof(FacebookAuthorizerController), typeof(Rating));
        // The two strings are stored as the Rating's occurrances list, in this order.
        Serialize(services.Find("Rating").GetComponent<Rating>(), "occurrances", "Level_02", "Level_04");
        // The store link's appId is the app's package name, read from AndroidPhone.PackageName.
        services.Find("AppStoreLink").GetComponent<AppStoreLink>().appId = AndroidPhone.PackageName;
        // The cheat's _allowGui field takes the value of TesterBuild.
        Serialize(services.Find("Cheat").GetComponent<Cheat>(), "_allowGui", TesterBuild);
        // The cheat savegames are two byte files of the data, handed over as a list of TextAsset
        // in this order.
        Serialize(Add<CheatSavegames>("CheatSavegames", services), "savegames", new System.Collections.Generic.List<TextAsset> { Data("Savegames/NewPlayer.bytes"), Data("Savegames/FirstLevelWon.bytes") });
        Services(services, typeof(WaitForLoadingManager), typeof(MonoHttpsWorkaround));
        // It comes after every service above, so the managers it fills, such as the character and
        // treasure managers, already exist under services.
        AddDomainData(services);

        // These objects are given no parent, so they stand at the scene's top level, outside the
        // services' provider.
        Add<MainMenuLoader>("MainMenuLoader");
        Add<Framerate>("Framerate");
        var canvas = Add<Canvas>("Canvas");
        var loadingText = Add<Text>("LoadingText", canvas.transform);
        // The animation goes on the text's own object.
        loadingText.gameObject.AddComponent<LoadingTextAnimation>();
    }

    /// <summary>
    /// Product pairs an id of the store with whether buying it is consumable.
    /// </summary>
    private static InAppStoreProduct Product(string id, bool consumable)
    {
        return new InAppStoreProduct { productID = id, consumable = consumable };
    }

    /// <summary>The characters, treasures and puzzles that the scene gives to their managers.</summary>
    static partial void AddDomainData(Transform services);
}
