// The scenes after the main menu, made in code from the project's own components, as their scene files would make
// them: the quick loading scene between menu and level, and the level, which builds itself from the selected level's
// file and the level prefabs' bundles.
using System.Collections.Generic;
using TordeRel;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using LevelState = LevelStateManager.LevelState;

public static partial class Scenes
{
    static partial void RegisterLevelScenes()
    {
        Player.AddScene("QuickLoadingScene", BuildQuickLoadingScene);
        Player.AddScene("Level", BuildLevel);
    }

    /// <summary>
    /// Between the menu and a level, both ways: it loads the scene the scene state does not name once its own fader
    /// has faded in (the fader goes with the scene, and with it the call it makes). Meanwhile it shows a pro tip, new
    /// each time: a text, the jellies to the next player level, or the puzzle pieces a character still needs.
    /// </summary>
    private static void BuildQuickLoadingScene()
    {
        var go = Add<CanvasGroup>("QuickLoadingScene").gameObject;
        go.AddComponent<SceneFader>();
        go.AddComponent<QuickLoadingScene>();

        var proTip = Add<RandomProTipBinding>("ProTip", Add<Canvas>("Canvas").transform).transform;
        var text = Add<IsTextProTipVisibility>("TextProTip", proTip);
        text.gameObject.AddComponent<ProTipToTextProTipBinding>();
        Label<TextProTipLocalizedText>(text.transform);
        var xpLevel = Add<IsXpLevelProTipVisibility>("XpLevelProTip", proTip);
        Serialize(Label<XpLevelProTipText>(xpLevel.transform), "key", "LC_XpLevelProTip");
        // The tip's character, its puzzle treasure, and the pieces of it still to find.
        var character = Add<IsCharacterProTipVisibility>("CharacterProTip", proTip);
        character.gameObject.AddComponent<ProTipToCharacterProTipBinding>();
        character.gameObject.AddComponent<CharacterProTipToCharacterBinding>();
        character.gameObject.AddComponent<CharacterToTreasureBinding>();
        character.gameObject.AddComponent<SelectedPuzzleBinding>();
        var characterText = Label<CharacterProTipText>(character.transform);
        Serialize(characterText, "key", "LC_CharacterProTip");
        Serialize(characterText, "collectKey", "LC_CharacterProTipCollected");
        foreach (var shown in new Component[] { text, xpLevel, character }) LevelScreenHidden(shown.transform);
    }

    /// <summary>The level: its state and loading, the camera, the analytics and the screens of each state.</summary>
    private static void BuildLevel()
    {
        LevelPrefabs.RegisterBundles();

        Add<SceneStateSetter>("SceneStateSetter").state = SceneState.State.Level;
        var layerManager = Add<LayerManager>("LayerManager");
        Serialize(layerManager, "layerDefinitions", Layer("Screens", ""), Layer("Windows", ""), Layer("Overlays", ""), Layer("LoadingScreen", ""));
        Add<LevelStateManager>("LevelStateManager");
        Add<LevelStorage>("LevelStorage");
        // The level prefabs' bundle loads with the scene, so that the level builds from it at once.
        Add<AssetBundleLoader>("AssetBundleLoader").persistentBundles.Add(LevelPrefabs.PrefabBundle);
        Add<LevelDataSerialization>("LevelDataSerialization");
        Add<LevelCheckpointHandler>("LevelCheckpointHandler");
        Add<LevelRetries>("LevelRetries");
        Add<SwitchSystem>("SwitchSystem");

        var camera = Add<Camera>("Camera");
        camera.orthographic = true;
        camera.gameObject.AddComponent<CameraMover>();
        camera.gameObject.AddComponent<GameReadySetter>();
        camera.gameObject.AddComponent<IngameCameraXLerpSetter>();
        Add<LevelMusic>("LevelMusic");

        var analytic = new GameObject("LevelAnalytic");
        analytic.AddComponent<LumAnalyticRootBinding>();
        analytic.AddComponent<TimeAnalyticRootBinding>();
        analytic.AddComponent<JumpAnalyticRootBinding>();
        analytic.AddComponent<BarrelAnalyticRootBinding>();
        analytic.AddComponent<TravelAnalyticRootBinding>();
        analytic.AddComponent<LevelAnalytic>();
        Add<LevelInformer>("LevelInformer");
        Add<LevelStatisticsUpdater>("LevelStatisticsUpdater");
        Add<LevelStateLayerSetter>("LevelStateLayerSetter").stateMapping = new List<LayerManagerLevelStateMapping>
        {
            LevelMapping(LevelState.Reset, ("Screens", ""), ("Windows", ""), ("Overlays", "")),
            LevelMapping(LevelState.ResetFromCheckpoint, ("Screens", ""), ("Windows", ""), ("Overlays", "")),
            LevelMapping(LevelState.StartScreen, ("Screens", "Start")),
            LevelMapping(LevelState.TapToStart, ("Screens", "TapToStart")),
            LevelMapping(LevelState.TapToStartWithoutRetryCost, ("Screens", "TapToStart"), ("Windows", "")),
            LevelMapping(LevelState.Playing, ("Screens", "")),
            LevelMapping(LevelState.Pause, ("Screens", "Pause")),
            LevelMapping(LevelState.Reward, ("Windows", "RewardWindow"), ("Overlays", "")),
            LevelMapping(LevelState.Dead, ("Screens", "Fail"), ("Overlays", "")),
            LevelMapping(LevelState.Win, ("Screens", "Win"), ("Overlays", "")),
        };
        // The level stands still while paused and until the tap that continues it.
        var propertySetter = Add<LevelStatePropertySetter>("LevelStatePropertySetter");
        propertySetter.gameObject.AddComponent<TimeScaler>();
        propertySetter.stateMapping = new List<LevelStateProperty>
        {
            new LevelStateProperty { levelState = LevelState.Pause, timeScale = 0f, framesPerSecond = 60 },
            new LevelStateProperty { levelState = LevelState.Reward, timeScale = 0f, framesPerSecond = 60 },
            new LevelStateProperty { levelState = LevelState.TapToStartWithoutRetryCost, timeScale = 0f, framesPerSecond = 60 },
            new LevelStateProperty { levelState = LevelState.Playing, timeScale = 1f, framesPerSecond = 60 },
            new LevelStateProperty { levelState = LevelState.Reset, timeScale = 1f, framesPerSecond = 60 },
            new LevelStateProperty { levelState = LevelState.ResetFromCheckpoint, timeScale = 1f, framesPerSecond = 60 },
        };
        var backButton = Add<AndroidBackButton>("AndroidBackButton");
        backButton.gameObject.AddComponent<AndroidBackButtonLevelStateSetter>();
        var secretRoomCloser = Add<ResetSecretRoomLayerInSeconds>("ResetSecretRoomLayerInSeconds");
        secretRoomCloser.seconds = 2f;
        secretRoomCloser.toSet = new LayerState("Windows", "");
        // Inventory hangs the collected items on this anchor, which follows the character; RigidBodyOffset moves the
        // body of its child onto it.
        Add<Rigidbody2D>("AnchorPoint", Add<RigidBodyOffset>("InventoryItemAnchor").transform).isKinematic = true;

        var canvas = Add<Canvas>("Canvas").transform;
        AddLevelScreens(canvas);
        AddLevelWindows(canvas);
        AddTutorialWindow(canvas);
    }

    private static LayerManagerLevelStateMapping LevelMapping(LevelState state, params (string layer, string state)[] layers)
    {
        var mapping = new LayerManagerLevelStateMapping { levelState = state, layers = new List<LayerState>() };
        foreach (var layer in layers) mapping.layers.Add(new LayerState(layer.layer, layer.state));
        return mapping;
    }

    /// <summary>An object whose content shows while the layer is in the state named as the object.</summary>
    private static Transform LevelScreen(string state, string layer, Transform parent)
    {
        var visibility = Add<LayerVisibility>(state, parent);
        Serialize(visibility, "layersOR", new List<LayerState> { new LayerState(layer, state) });
        return visibility.transform;
    }

    /// <summary>Saves the content of a visibility inactive, as it starts hidden: it wakes when first shown.</summary>
    private static void LevelScreenHidden(Transform shown)
    {
        for (int i = 0; i < shown.childCount; i++) shown.GetChild(i).gameObject.SetActive(false);
    }

    /// <summary>A plain object that shows by its name only.</summary>
    private static Transform LevelMarker(string name, Transform parent)
    {
        var marker = new GameObject(name).transform;
        marker.SetParent(parent, false);
        return marker;
    }

    /// <summary>Content of the running level's overlay, shown when a trophy of the run is of one of the kinds.</summary>
    private static Transform RunInfo(string name, Transform overlay, params ATrophy.TrophyType[] kinds)
    {
        var info = Add<IsTrophyInfoNeededForRun>(name, overlay);
        info.trophyTypes = new List<ATrophy.TrophyType>(kinds);
        return info.transform;
    }

    /// <summary>
    /// The Win screen's trophy, one prefab per trophy kind (TrophyStatsCreator binds the copy to its slot): its goal,
    /// the value reached, whether it is gathered and whether it was gathered before the run, and its sound.
    /// </summary>
    private static List<TrophyStatsTrophyTarget> TrophyStatsPrefabs(Transform holder)
    {
        var prefabs = new List<TrophyStatsTrophyTarget>();
        foreach (ATrophy.TrophyType kind in System.Enum.GetValues(typeof(ATrophy.TrophyType)))
        {
            var trophy = Add<TrophyRootBinding>(kind + "Trophy", holder);
            TrophyGoalTexts(trophy.transform, 0, "");
            // A crown's trophy has a second goal: the time or the jumps, beside the jellies.
            if (kind == ATrophy.TrophyType.LUMSINTIME || kind == ATrophy.TrophyType.LUMSINJUMPS) TrophyGoalTexts(trophy.transform, 1, "Second");
            LevelMarker("Gathered", Add<IsTrophyGatheredVisibility>("Trophy", trophy.transform).transform);
            LevelMarker("GatheredBefore", Add<WasTrophyGatheredOnLevelStartVisibility>("BeforeRun", trophy.transform).transform);
            Add<PlayTrophySound>("PlayTrophySound", trophy.transform);
            prefabs.Add(new TrophyStatsTrophyTarget { type = kind, trophyStatsObject = trophy.gameObject });
        }
        return prefabs;
    }

    /// <summary>The target of the trophy's goal with that index and the value the run reached, named with the prefix.</summary>
    private static void TrophyGoalTexts(Transform trophy, int goal, string prefix)
    {
        var target = Add<TMPro.TextMeshProUGUI>(prefix + "Target", trophy).gameObject.AddComponent<SetTrophyText>();
        target.trophyText = SetTrophyText.TrophyText.TARGET;
        target.trophyInfoIdx = goal;
        var reached = Add<TMPro.TextMeshProUGUI>(prefix + "Reached", trophy).gameObject.AddComponent<SetTrophyText>();
        reached.trophyText = SetTrophyText.TrophyText.REACHED;
        reached.trophyInfoIdx = goal;
    }

    /// <summary>A button of the component's kind on an object with another name, where a screen holds two of a kind.</summary>
    private static T LevelButton<T>(string name, Transform parent) where T : Component
    {
        return Add<Button>(name, parent).gameObject.AddComponent<T>();
    }

    /// <summary>The start, tap-to-start, pause, fail and win screens, and the top overlay of the running level.</summary>
    private static void AddLevelScreens(Transform canvas)
    {
        // What the screens copy: the Win screen's trophies and the retries' change effect.
        var prefabs = new GameObject("LevelUiPrefabs").transform;
        prefabs.gameObject.SetActive(false);

        var start = LevelScreen("Start", "Screens", canvas);
        Label<LevelInfoSetter>(start);
        Label<LevelStartEnergyText>(start);
        Button<StartLevelButton>(start);
        Button<LeaveLevelButton>(start);
        Add<LevelStartInterstitialAd>("LevelStartInterstitialAd", start);
        LevelScreenHidden(start);

        // The prompt reads "resume" after a pause; the retry is free after a checkpoint or a pause.
        var tapToStart = LevelScreen("TapToStart", "Screens", canvas);
        Add<ActivateTopOverlayOnEnable>("TapToJump", tapToStart);
        tapToStart.gameObject.AddComponent<CanvasGettingReadyTextSetter>().text = Add<Text>("GettingReadyText", tapToStart);
        var withoutRetryCost = Add<LevelStateVisibility>("WithoutRetryCost", tapToStart);
        withoutRetryCost.visibleOn = new[] { LevelState.TapToStartWithoutRetryCost };
        LevelMarker("FreeRetry", withoutRetryCost.transform);
        HideContent(tapToStart);

        // The overlay fades while the character is near the top; it shows the run's values the trophies ask for.
        var overlay = LevelScreen("IngameTopOverlay", "Overlays", canvas);
        overlay.gameObject.AddComponent<CanvasGroup>();
        overlay.gameObject.AddComponent<IngameOverlayTransparency>();
        Button<PauseLevelButton>(overlay);
        Label<TimeThisRunText>(RunInfo("TimeInfo", overlay, ATrophy.TrophyType.TIME, ATrophy.TrophyType.LUMSINTIME));
        Label<JumpsText>(RunInfo("JumpsInfo", overlay, ATrophy.TrophyType.JUMPS, ATrophy.TrophyType.LUMSINJUMPS));
        Label<CollectedIngameLumsText>(RunInfo("LumsInfo", overlay, ATrophy.TrophyType.LUMS, ATrophy.TrophyType.LUMSINTIME, ATrophy.TrophyType.LUMSINJUMPS));
        var retries = Label<SetRetriesText>(overlay).gameObject.AddComponent<RetriesChangedEffect>();
        Serialize(retries, "prefab", LevelMarker("RetriesChanged", prefabs).gameObject);
        HideContent(overlay);

        var pause = LevelScreen("Pause", "Screens", canvas);
        Button<ResumeLevelButton>(pause);
        Button<ResetLevelButton>(pause);
        var hint = Add<IsSecretLevelRectHintAvailableVisibility>("SecretHint", pause).transform;
        Button<UnlockRandomSecretHintButton>(hint);
        Label<HintCostText>(hint);
        LevelMarker("EnoughCoins", Add<IsEnoughCoinsForHintAvailableVisibility>("EnoughCoinsForHint", hint).transform);
        LevelMarker("HintUnlocked", Add<IsMin1SecretLevelRectHintUnlockedVisibility>("SecretHintUnlocked", pause).transform);
        HideContent(pause);

        var fail = LevelScreen("Fail", "Screens", canvas);
        var retry = Button<ResetLevelButton>(fail);
        retry.quickReset = true;
        retry.gameObject.AddComponent<RetriesOrEnoughEnergyForRestartAvailableInteractability>();
        LevelMarker("RetryAvailable", Add<RetriesOrEnoughEnergyForRestartAvailableVisibility>("RetryOrEnergy", fail).transform);
        Label<SetRetriesText>(Add<RetriesGreaterThanOrEqualToVisibility>("RetriesLeft", fail).transform);
        var checkpoint = Add<IsCheckpointAvailableVisibility>("Checkpoint", fail).transform;
        LevelButton<ResetLevelButton>("ResetFromCheckpointButton", checkpoint).fromCheckpoint = true;
        Label<CheckpointCostsText>(checkpoint);
        Button<LeaveLevelButton>(fail);
        HideContent(fail);

        // The trophies of the run, each made in its slot: 1 to 3, or the crown's alone once it was open at the start.
        // Where the crown is open, its tutorial is checked and its unlock can be played.
        var win = LevelScreen("Win", "Screens", canvas);
        Label<WinScreenAnnotationText>(win);
        Label<TimeThisRunText>(win);
        LevelMarker("NewBestTime", Add<NewHighscoreVisibility>("NewHighscore", win).transform);
        Label<JumpsText>(win);
        Label<CollectedIngameLumsText>(win);
        var stats = win.gameObject.AddComponent<TrophyStatsCreator>();
        stats.trophyPrefabs = TrophyStatsPrefabs(prefabs);
        var crownChallenge = Add<WasSpecialTrophyUnlockedOnLevelStartVisibility>("CrownChallenge", win).transform;
        stats.trophyStatsParents = new[] { LevelMarker("Trophy1", win).gameObject, LevelMarker("Trophy2", win).gameObject, LevelMarker("Trophy3", win).gameObject, LevelMarker("Trophy4", crownChallenge).gameObject };
        var crown = Add<IsSpecialTrophyUnlockedVisibility>("CrownUnlocked", win).transform;
        Add<CheckTutorial>("CheckTutorial", crown);
        Button<TriggerSpecialTrophyUnlock>(crown);
        LevelMarker("CrownUnlockAnimation", Add<IsSpecialTrophyUnlockedTriggerVisibility>("CrownUnlockedNow", crown).transform);
        Add<PlayWinScreenSound>("PlayWinScreenSound", win);
        Button<ResetLevelButton>(win);
        Button<LeaveLevelButton>(win);
        HideContent(win);
    }

    /// <summary>
    /// The windows the level opens: the reward picked up (its button plays on), the secret room's, the bought hint's
    /// and the coins shop.
    /// </summary>
    private static void AddLevelWindows(Transform canvas)
    {
        AddCoinsShop(canvas);
        var reward = LevelScreen("RewardWindow", "Windows", canvas);
        reward.gameObject.AddComponent<SelectedRewardBinding>();
        Label<RewardHeaderText>(reward);
        Label<RewardTextSetter>(reward);
        Button<ResumeLevelButton>(reward);
        LevelScreenHidden(reward);

        foreach (var window in new[] { "SecretRoomOpened", "LevelSecretHintPurchaseInfoWindow" })
        {
            var shown = LevelScreen(window, "Windows", canvas);
            LevelMarker(window + "Content", shown);
            LevelScreenHidden(shown);
        }
    }
}
