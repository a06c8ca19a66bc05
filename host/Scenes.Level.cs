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
    /// has faded in (the fader goes with the scene, and with it the call it makes).
    /// </summary>
    private static void BuildQuickLoadingScene()
    {
        var go = Add<CanvasGroup>("QuickLoadingScene").gameObject;
        go.AddComponent<SceneFader>();
        go.AddComponent<QuickLoadingScene>();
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
        Add<LevelStatePropertySetter>("LevelStatePropertySetter").stateMapping = new List<LevelStateProperty>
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
        // Inventory hangs the collected items on this anchor, which follows the character.
        Add<Rigidbody2D>("InventoryItemAnchor").isKinematic = true;

        var canvas = Add<Canvas>("Canvas").transform;
        AddLevelScreens(canvas);
        AddLevelWindows(canvas);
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
    private static void LevelMarker(string name, Transform parent)
    {
        new GameObject(name).transform.SetParent(parent, false);
    }

    /// <summary>A button of the component's kind on an object with another name, where a screen holds two of a kind.</summary>
    private static T LevelButton<T>(string name, Transform parent) where T : Component
    {
        return Add<Button>(name, parent).gameObject.AddComponent<T>();
    }

    /// <summary>The start, tap-to-start, pause, fail and win screens, and the top overlay of the running level.</summary>
    private static void AddLevelScreens(Transform canvas)
    {
        var start = LevelScreen("Start", "Screens", canvas);
        Label<LevelInfoSetter>(start);
        Label<LevelStartEnergyText>(start);
        Button<StartLevelButton>(start);
        Button<LeaveLevelButton>(start);
        LevelScreenHidden(start);

        var tapToStart = LevelScreen("TapToStart", "Screens", canvas);
        Add<ActivateTopOverlayOnEnable>("TapToJump", tapToStart);
        LevelScreenHidden(tapToStart);

        var overlay = LevelScreen("IngameTopOverlay", "Overlays", canvas);
        Button<PauseLevelButton>(overlay);
        Label<TimeThisRunText>(overlay);
        Label<JumpsText>(overlay);
        Label<CollectedIngameLumsText>(overlay);
        Label<SetRetriesText>(overlay);
        LevelScreenHidden(overlay);

        var pause = LevelScreen("Pause", "Screens", canvas);
        Button<ResumeLevelButton>(pause);
        Button<ResetLevelButton>(pause);
        var hint = Add<IsSecretLevelRectHintAvailableVisibility>("SecretHint", pause).transform;
        Button<UnlockRandomSecretHintButton>(hint);
        Label<HintCostText>(hint);
        LevelScreenHidden(hint);
        LevelScreenHidden(pause);

        var fail = LevelScreen("Fail", "Screens", canvas);
        var retry = Button<ResetLevelButton>(fail);
        retry.quickReset = true;
        retry.gameObject.AddComponent<RetriesOrEnoughEnergyForRestartAvailableInteractability>();
        Label<SetRetriesText>(fail);
        var checkpoint = Add<IsCheckpointAvailableVisibility>("Checkpoint", fail).transform;
        LevelButton<ResetLevelButton>("ResetFromCheckpointButton", checkpoint).fromCheckpoint = true;
        Label<CheckpointCostsText>(checkpoint);
        LevelScreenHidden(checkpoint);
        Button<LeaveLevelButton>(fail);
        LevelScreenHidden(fail);

        var win = LevelScreen("Win", "Screens", canvas);
        Label<TimeThisRunText>(win);
        Label<JumpsText>(win);
        Label<CollectedIngameLumsText>(win);
        for (int id = 1; id <= 3; id++)
        {
            var trophy = Add<TrophyRootBinding>("Trophy" + id, win);
            trophy.trophyId = id;
            Add<TMPro.TextMeshProUGUI>("Target", trophy.transform).gameObject.AddComponent<SetTrophyText>().trophyText = SetTrophyText.TrophyText.TARGET;
            Add<TMPro.TextMeshProUGUI>("Reached", trophy.transform).gameObject.AddComponent<SetTrophyText>().trophyText = SetTrophyText.TrophyText.REACHED;
            LevelMarker("Gathered", Add<IsTrophyGatheredVisibility>("Trophy", trophy.transform).transform);
        }
        Button<ResetLevelButton>(win);
        Button<LeaveLevelButton>(win);
        LevelScreenHidden(win);
    }

    /// <summary>
    /// The windows the level opens: the reward picked up (its button plays on), the secret room's, the bought hint's
    /// and the coins shop.
    /// </summary>
    private static void AddLevelWindows(Transform canvas)
    {
        var reward = LevelScreen("RewardWindow", "Windows", canvas);
        reward.gameObject.AddComponent<SelectedRewardBinding>();
        Label<RewardHeaderText>(reward);
        Label<RewardTextSetter>(reward);
        Button<ResumeLevelButton>(reward);
        LevelScreenHidden(reward);

        foreach (var window in new[] { "SecretRoomOpened", "LevelSecretHintPurchaseInfoWindow", "CoinsShop" })
        {
            var shown = LevelScreen(window, "Windows", canvas);
            LevelMarker(window + "Content", shown);
            LevelScreenHidden(shown);
        }
    }
}
