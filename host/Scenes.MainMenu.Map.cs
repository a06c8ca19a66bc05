// The map and the domain screens and windows of scene 1 (the main menu), made in code from the project's own
// components, as its scene file would make them. Content that a visibility shows later is saved inactive, so that it
// wakes when it is first shown.
using System;
using System.Collections.Generic;
using System.Reflection;
using TordeRel;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// The map (target nodes along the paths, the map marker, the screen buttons), the level info, story, reward and
    /// tutorial windows, and the treasure, character, minigame and tips screens.
    /// </summary>
    static partial void AddMapAndDomainUi(Transform canvas)
    {
        // At the end of loading the loading screen layer is cleared (rewards wait for that); on coming back to the menu
        // it opens the minigame after a level won trophies (with enough keys), the treasures when one is complete and
        // not paid out.
        Add<LayerManagerPreloader>("LayerManagerPreloader").layersToSet = new List<LayerState> { new LayerState("LoadingScreen", "") };
        AddMap(canvas);
        AddLevelInfoWindow(canvas);
        AddStoryWindow(canvas);
        AddRewardWindow(canvas);
        AddTutorialWindow(canvas);
        AddTreasureScreen(canvas);
        AddCharacterScreen(canvas);
        AddMiniGameScreen(canvas);
        AddTipsScreen(canvas);
        AddMenuCamera(canvas);
    }

    /// <summary>
    /// The menu's camera: a fixed width of view, the first of the stacked cameras (it makes the texture they draw to,
    /// which the canvas's raw image shows); the canvas scales by its pixel rect.
    /// </summary>
    private static void AddMenuCamera(Transform canvas)
    {
        var camera = Add<Camera>("MenuCamera");
        camera.orthographic = true;
        camera.gameObject.AddComponent<CameraSize>();
        camera.gameObject.AddComponent<OnRenderImageAction>();
        camera.gameObject.AddComponent<SingleGameObjectWithName>();
        canvas.gameObject.AddComponent<CameraSizeCanvasScaler>();
        var stackImage = Add<RawImage>("CameraStackImage", canvas);
        stackImage.enabled = false;
        stackImage.gameObject.AddComponent<SetRawRenderImage>();
    }

    /// <summary>
    /// The map screen: LevelButtonsCreator places a node per target of the level packages on the path the target
    /// names (Path_Core, Path_Bonus), from the node prefab of its type; ScrollToSelectedLevelInMap scrolls to the
    /// selected node and then opens its window; the marker (BlazeMapMover) moves on to the next unread story or
    /// barrier.
    /// </summary>
    private static void AddMap(Transform canvas)
    {
        var map = LayerContent("Screens", "Map", canvas);
        var view = UiObject("MapScrollView", map);
        view.gameObject.AddComponent<ScrollRect>();
        view.gameObject.AddComponent<MapScrollingFramerateSetter>();
        view.sizeDelta = new Vector2(600f, 1000f);
        var content = UiObject("MapContent", view);
        content.sizeDelta = new Vector2(600f, 2400f);

        var buttonsCreator = map.gameObject.AddComponent<LevelButtonsCreator>();
        buttonsCreator.parent = content.gameObject;
        buttonsCreator.contentRect = content;
        buttonsCreator.paths = new List<LevelButtonsCreator.PathNodeCount>
        {
            new LevelButtonsCreator.PathNodeCount { path = MapPath("Path_Core", content, new Vector2(0f, 100f), new Vector2(0f, 1300f)) },
            new LevelButtonsCreator.PathNodeCount { path = MapPath("Path_Bonus", content, new Vector2(200f, 1400f), new Vector2(200f, 2000f)) }
        };
        Serialize(buttonsCreator, "targetNodePrefabs", new List<LevelButtonsCreator.LevelNodePrefab>
        {
            NodePrefab(TargetInfo.TargetType.LEVEL, LevelNodePrefab()),
            NodePrefab(TargetInfo.TargetType.STORY, StoryNodePrefab()),
            NodePrefab(TargetInfo.TargetType.BARRIER, BarrierNodePrefab()),
            NodePrefab(TargetInfo.TargetType.REWARD, RewardNodePrefab())
        });

        var scroll = map.gameObject.AddComponent<ScrollToSelectedLevelInMap>();
        scroll.scrollAni = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f));
        scroll.contentTransform = content;
        scroll.levelState = new LayerState("Windows", "LevelInfoWindow");
        scroll.storyState = new LayerState("Windows", "StoryWindow");
        map.gameObject.AddComponent<MapTutorialChecker>();
        Add<FirstStoryAutoStarter>("FirstStoryAutoStarter", AfterLoading(map, buttonsCreator)).firstStoryName = "Intro";

        var marker = UiObject("MapMarker", content).gameObject.AddComponent<BlazeMapMover>();
        marker.blazeStartPosFirstTime = UiObject("BlazeStart", content);
        marker.blazeEndPosition = UiObject("BlazeEnd", content);
        marker.blazeEndPosition.anchoredPosition = new Vector2(200f, 2100f);
        marker.gameObject.AddComponent<ChildSpriteScaler>();
        // The selected character's node: it vanishes on a new selection and shows again at the selected target.
        var characterNode = UiObject("CharacterMapNode", content);
        characterNode.gameObject.AddComponent<VanishVisibilityAnimator>();
        StaticText("Character", "character", characterNode.gameObject.AddComponent<CharacterMapNodeVisibility>().transform);

        Label<CurTrophiesCountText>(map);
        Label<PlayerLevelText>(map);
        Label<PlayerJelliesText>(map);
        AddPlayerLevelBar(map);
        var treasures = Add<IsOneTreasureUnlockedVisibility>("TreasuresUnlocked", map);
        ScreenButton("TreasureButton", "Treasure", treasures.transform);
        var characterButton = ScreenButton("CharacterButton", "Character", map);
        StaticText("NewCharacter", "new", Add<CharacterManagerNotification>("CharacterNotification", characterButton.transform).transform);
        ScreenButton("MiniGameButton", "MiniGame", map).gameObject.AddComponent<SetMinigameButtonEnterMethodButton>();
        var tipsButton = ScreenButton("TipsButton", "Tips", map);
        StaticText("NewTips", "new", Add<TipNotificationVisibility>("TipNotification", tipsButton.transform).transform);
        HideContent(map, rootShown: true);
    }

    /// <summary>
    /// The XP level in the menu: the bar filling towards the next level, what is still needed, the reward of the next
    /// level, a mark at the last level, and an effect for each gain of jellies.
    /// </summary>
    private static void AddPlayerLevelBar(Transform map)
    {
        var bar = Add<SceneStateVisibility>("PlayerLevelBar", map);
        Serialize(bar, "state", SceneState.State.MainMenu);
        Add<Image>("PlayerLevelBarImage", bar.transform).gameObject.AddComponent<PlayerLevelBarPercentage>();
        Serialize(Label<PlayerLevelInfoText>(bar.transform), "key", "LC_PlayerLevelInfo");
        var nextReward = Add<NextLevelRewardBinding>("NextLevelReward", bar.transform);
        Label<RewardHeaderText>(nextReward.transform).name = "NextRewardHeaderText";
        Label<RewardTextSetter>(nextReward.transform).name = "NextRewardText";
        StaticText("MaxLevel", "max level", Add<IsMaxLevelVisibility>("MaxLevelReached", bar.transform).transform);
        var jelliesEffect = Add<JelliesChangedEffect>("JelliesChangedEffect", bar.transform);
        Serialize(jelliesEffect, "prefab", Placeholder("JelliesGathered", jelliesEffect.transform));
    }

    /// <summary>
    /// A part of the map that wakes once no loading screen is up, loading is Loaded and the map's nodes are placed, for
    /// what selects a target to open its window: the scroll to a target selected while loading only jumps.
    /// </summary>
    private static Transform AfterLoading(Transform map, LevelButtonsCreator buttonsCreator)
    {
        var visibility = Add<LayerVisibility>("AfterLoading", map);
        Serialize(visibility, "layersOR", new List<LayerState> { new LayerState("LoadingScreen", "") });
        visibility.servicesToWaitForBeforeEmerging.Add(new SyncIniResetSruct { behaviour = visibility.gameObject.AddComponent<WaitForLoadingManager>(), resetAndStart = true });
        visibility.servicesToWaitForBeforeEmerging.Add(new SyncIniResetSruct { behaviour = buttonsCreator });
        return visibility.transform;
    }

    /// <summary>The window of the selected level: its title, start costs and trophies, and the button that enters it.</summary>
    private static void AddLevelInfoWindow(Transform canvas)
    {
        var window = LayerContent("Windows", "LevelInfoWindow", canvas);
        window.gameObject.AddComponent<SelectedTargetBinding>();
        window.gameObject.AddComponent<SelectedLevelBinding>();
        // The window's panel: rounded, taking the touches behind it, opaque again each time it shows.
        var panel = Add<CanvasGroup>("Panel", window);
        panel.gameObject.AddComponent<ResetCanvasGroupAlphaOnEnable>();
        panel.gameObject.AddComponent<RoundedRectangle>();
        panel.gameObject.AddComponent<EmptyGraphic>();
        Label<LevelInfoSetter>(window).gameObject.AddComponent<VertexAttributeModifierUpdater>();
        Label<LevelStartEnergyText>(window);
        // The level's rewards (secrets): found of all, and the marks once all are found and the level is done to 100 %.
        Label<LevelSecretCounterText>(window);
        var rewards = Add<DoesLevelHaveRewardsDefinedVisibility>("LevelHasRewards", window);
        StaticText("AllItemsFound", "all items found", Add<AllItemsInLevelFoundVisibility>("AllItemsFound", rewards.transform).transform);
        StaticText("AllRewardsGathered", "all rewards gathered", Add<AllLevelRewardsGatheredVisibility>("AllRewardsGathered", rewards.transform).transform);
        StaticText("Done100Percent", "100 %", Add<IsLevelDone100PercentVisibility>("LevelDone100Percent", window).transform);
        for (int id = 1; id <= 3; id++)
        {
            var trophy = Add<TrophyRootBinding>("Trophy" + id, window);
            trophy.trophyId = id;
            Label<SetTrophyText>(trophy.transform);
            Add<SetTrophySprite>("TrophySprite", trophy.transform);
            var timeTrophy = Add<IsTrophyOfTypeVisibility>("TimeTrophy", trophy.transform);
            timeTrophy.trophyTypeToCheck = ATrophy.TrophyType.TIME;
            StaticText("Stopwatch", "stopwatch", timeTrophy.transform);
            StaticText("Gathered", "gathered", Add<IsTrophyGatheredVisibility>("TrophyGathered", trophy.transform).transform);
        }
        Button<CanvasEnterLevelButton>(window);
        ScreenButton("CloseLevelInfoButton", "", window, "Windows");
        HideContent(window);
    }

    /// <summary>The window of the selected story: its name and art; closing it marks it read and selects the next target.</summary>
    private static void AddStoryWindow(Transform canvas)
    {
        var window = LayerContent("Windows", "StoryWindow", canvas);
        // It emerges a moment after it is set, so that a story handed over right after the selection (as
        // FirstStoryAutoStarter does) is the one it shows.
        var delayer = window.gameObject.AddComponent<VisibilityDelayer>();
        delayer.delay = 0.1f;
        window.GetComponent<LayerVisibility>().servicesToWaitForBeforeEmerging.Add(new SyncIniResetSruct { behaviour = delayer, resetAndStart = true });
        window.gameObject.AddComponent<SelectedTargetBinding>();
        window.gameObject.AddComponent<SelectedStoryBinding>();
        Label<LevelInfoSetter>(window).toSet = LevelInfoSetter.TargetInfoToSet.NAME;
        Add<InstantiateStoryPrefab>("StoryArt", window);
        var close = Button<CloseStoryButton>(window);
        LayerSetting(close.gameObject.AddComponent<LayerButton>(), "Windows", "");
        HideContent(window);
    }

    /// <summary>The window that shows the reward granted last (RewardManager opens it unless the reward is silent).</summary>
    private static void AddRewardWindow(Transform canvas)
    {
        var window = LayerContent("Windows", "RewardWindow", canvas);
        window.gameObject.AddComponent<SelectedRewardBinding>();
        // Shown again, with its animation, for each reward; a glow shown whenever the window wakes.
        var shown = Add<OnRewardChangedVisibility>("RewardShown", window);
        shown.gameObject.AddComponent<EmergeVisibilityAnimator>();
        StaticText("RewardArt", "reward", shown.transform);
        StaticText("Glow", "glow", Add<OnEnableVisibility>("RewardGlow", window).transform);
        // The puzzle a tile reward belongs to (the reward manager selects it), with the tile it grants marked.
        var puzzle = Add<SelectedTreasureBinding>("RewardPuzzle", window);
        puzzle.gameObject.AddComponent<SelectedPuzzleBinding>();
        Add<HintListManager>("RewardPuzzleTiles", puzzle.transform).hintPrefab = RewardTilePrefab();
        Label<RewardHeaderText>(window);
        Label<RewardTextSetter>(window);
        Label<PlayerLevelFromRewardDataText>(window);
        ScreenButton("CloseRewardWindowButton", "", window, "Windows");
        HideContent(window);
    }

    /// <summary>The popup of the tutorial the TutorialManager shows, with the button that completes it.</summary>
    private static void AddTutorialWindow(Transform canvas)
    {
        var window = Add<TutorialVisibility>("TutorialWindow", canvas).transform;
        Label<TutorialText>(window);
        Button<CompleteTutorialButton>(window);
        HideContent(window);
    }

    /// <summary>
    /// The treasures: a view per treasure (TreasureViewCreator; clicking a view, named by the treasure's id, selects
    /// it), the hints of the selected puzzle with the button that buys one, and the button that confirms the unlocked
    /// treasures.
    /// </summary>
    private static void AddTreasureScreen(Transform canvas)
    {
        var screen = LayerContent("Screens", "Treasure", canvas);
        var creator = screen.gameObject.AddComponent<TreasureViewCreator>();
        creator.parent = UiObject("TreasureViews", screen).gameObject;
        creator.treasureViewPrefabs = new List<TreasureViewCreator.TreasureViewPrefab>
        {
            new TreasureViewCreator.TreasureViewPrefab { type = Treasure.TreasureType.Puzzle, prefab = TreasureViewPrefab() }
        };
        Add<CheckTutorial>("CheckTutorial", screen);

        var selected = Add<SelectedTreasureBinding>("SelectedPuzzle", screen);
        selected.gameObject.AddComponent<SelectedPuzzleBinding>();
        Label<PuzzleNameSetter>(selected.transform);
        // The puzzle's picture in the frame of its size, where the puzzles' tile locations are drawn.
        var tileLocations = Add<PuzzleTreasureTileLocationsVisibility>("PuzzleTileLocations", selected.transform);
        tileLocations.visibleOnPuzzleIds = new List<int> { 1, 2, 3, 5 };
        foreach (PuzzleTreasure.PuzzleSize size in Enum.GetValues(typeof(PuzzleTreasure.PuzzleSize)))
        {
            var frame = Add<PuzzleSizeVisibility>(size + "PuzzleFrame", tileLocations.transform);
            frame.size = size;
            Add<Image>("PuzzleImage", frame.transform).gameObject.AddComponent<PuzzleImageSetter>();
        }
        StaticText("Complete", "complete", Add<TreasureCompleteVisibility>("PuzzleComplete", selected.transform).transform);
        var hintsAvailable = Add<PuzzleHintsAvailableVisibility>("HintsAvailable", selected.transform);
        Button<UnlockRandomPuzzleTileHint>(hintsAvailable.transform);
        Label<HintCostText>(hintsAvailable.transform);
        Add<HintListManager>("Hints", selected.transform).hintPrefab = HintPrefab();

        Button<ConfirmPuzzleUnlockButton>(screen);
        // The character that a puzzle wins, shown with the treasures.
        foreach (var treasure in UnityEngine.Object.FindObjectOfType<TreasureManager>().puzzleTreasures.FindAll(t => t.rewardId.StartsWith("CHAR_")))
        {
            var reward = Add<MenuRewardRootBinding>("CharacterReward" + treasure.treasureId, screen);
            reward.SetImmediate(treasure.reward);
            reward.gameObject.AddComponent<RewardToCharacterBinding>();
            Add<InstantiateCharacterPrefab>("InstantiateCharacterPrefab", reward.transform).prefabType = InstantiateCharacterPrefab.PrefabTypeEnum.Icon;
        }
        ScreenButton("BackToMapButton", "Map", screen);
        HideContent(screen);
    }

    /// <summary>
    /// The characters, one entry each: swapping to an entry shows that character (and selects it if unlocked);
    /// leaving the screen marks the new characters as seen.
    /// </summary>
    private static void AddCharacterScreen(Transform canvas)
    {
        var screen = LayerContent("Screens", "Character", canvas);
        Add<CheckTutorial>("CheckTutorial", screen);
        StaticText("NewCharacter", "new character", Add<CharacterManagerNotification>("CharacterNotification", screen).transform);
        foreach (var character in UnityEngine.Object.FindObjectOfType<CharacterManager>().characters)
        {
            var entry = Button<SwapCharacterButton>(screen);
            entry.name = "SwapTo" + character.name;
            entry.gameObject.AddComponent<CharacterRootBinding>().SetImmediate(character);
            StaticText("CharacterName", character.name, entry.transform);
            var unlocked = Add<CharacterLockStateVisibility>("CharacterUnlocked", entry.transform);
            unlocked.visibleOn = new List<SerializedCharacter.CharacterState> { SerializedCharacter.CharacterState.NotInReach, SerializedCharacter.CharacterState.Unlocked };
            StaticText("Unlocked", "unlocked", unlocked.transform);
            var locked = Add<CharacterLockStateVisibility>("CharacterLocked", entry.transform);
            locked.visibleOn = new List<SerializedCharacter.CharacterState> { SerializedCharacter.CharacterState.Undiscovered, SerializedCharacter.CharacterState.Locked };
            StaticText("Locked", "locked", locked.transform);
            var shown = Add<IsCharacterShownInCharacterScreenVisibility>("CharacterShown", entry.transform);
            Add<InstantiateCharacterPrefab>("InstantiateCharacterPrefab", shown.transform).prefabType = InstantiateCharacterPrefab.PrefabTypeEnum.Icon;
            // The puzzle that wins this character, if one does: how to win its pieces, and how far it is.
            var puzzle = Add<CharacterToTreasureBinding>("CharacterPuzzle", entry.transform).gameObject.AddComponent<IsTreasureRewardTeaseredVisibility>();
            Serialize(Label<TreasureInfoText>(puzzle.transform), "key", "LC_PuzzleKeyGameText");
            Add<Image>("PuzzleCompletion", puzzle.transform).gameObject.AddComponent<TreasureCompletionPercentImageFillRate>();
        }
        // The skill level that the special attack asks for.
        var specialAttack = Add<SpecialAttackRequirementCheck>("SpecialAttack", screen).transform;
        Label<SpecialAttackRectRequirementText>(specialAttack);
        var skillLevel = Add<SpecialAttackRectRequiredSkillLevelVisibility>("RequiresSkillLevel1", specialAttack);
        skillLevel.skillLevel = 1;
        StaticText("SkillLevel", "skill level 1", skillLevel.transform);
        ScreenButton("BackToMapButton", "Map", screen).gameObject.AddComponent<SetCharactersViewedButton>();
        HideContent(screen);
    }

    /// <summary>
    /// Three chests; the button of a closed one opens it, which costs a key and shows the reward it grants. When all
    /// are open they close again.
    /// </summary>
    private static void AddMiniGameScreen(Transform canvas)
    {
        var screen = LayerContent("Screens", "MiniGame", canvas);
        var chests = Add<MiniGameChestResetter>("Chests", screen);
        for (int i = 1; i <= 3; i++)
        {
            var chest = Add<MenuRewardRootBinding>("Chest" + i, chests.transform).gameObject.AddComponent<MiniGameChest>();
            var closed = Add<IsMiniGameChestOpenVisibility>("ChestClosed", chest.transform);
            Serialize(closed, "invert", true);
            Add<Button>("OpenChest" + i, closed.transform).onClick.AddListener(chest.OpenChest);
            var opened = Add<IsMiniGameChestOpenVisibility>("ChestOpened", chest.transform);
            Label<RewardHeaderText>(opened.transform);
            Label<RewardTextSetter>(opened.transform);
        }
        ScreenButton("BackToMapButton", "Map", screen);
        HideContent(screen);
    }

    /// <summary>The tips: a badge while some are unread, and the button that marks them all read.</summary>
    private static void AddTipsScreen(Transform canvas)
    {
        var screen = LayerContent("Screens", "Tips", canvas);
        StaticText("NewTips", "new tips", Add<TipNotificationVisibility>("TipNotification", screen).transform);
        Button<SetAllTipsReadButton>(screen);
        AddTipList(screen);
        var tutorialButton = Button<ShowTutorialButton>(screen);
        tutorialButton.tutorialID = "TrophiesKeys";
        tutorialButton.tutorialLokaString = "LC_TrophiesKeysTutorial";
        ScreenButton("BackToMapButton", "Map", screen);
        HideContent(screen);
    }

    /// <summary>A level node: its number and its marks (locked, selected, done).</summary>
    private static GameObject LevelNodePrefab()
    {
        var node = NodePrefabRoot("LevelNode");
        node.AddComponent<LevelRootBinding>();
        node.AddComponent<Button>();
        node.AddComponent<Animator>();
        node.AddComponent<RandomAnimationStart>();
        node.AddComponent<TargetMapNodeButton>();
        Label<LevelInfoSetter>(node.transform).toSet = LevelInfoSetter.TargetInfoToSet.TARGETINFO;
        NodeMarks(node.transform, "done");
        HideContent(node.transform);
        return node;
    }

    /// <summary>A story node: its marks (locked, selected, read).</summary>
    private static GameObject StoryNodePrefab()
    {
        var node = NodePrefabRoot("StoryNode");
        node.AddComponent<StoryRootBinding>();
        node.AddComponent<Button>();
        node.AddComponent<TargetMapNodeButton>();
        NodeMarks(node.transform, "read");
        HideContent(node.transform);
        return node;
    }

    /// <summary>A barrier node: its trophy cost, a mark while enough trophies are collected, and its marks (locked, selected, open).</summary>
    private static GameObject BarrierNodePrefab()
    {
        var node = NodePrefabRoot("BarrierNode");
        node.AddComponent<BarrierRootBinding>();
        node.AddComponent<Button>();
        node.AddComponent<TargetMapNodeButton>();
        Label<LevelInfoSetter>(node.transform).toSet = LevelInfoSetter.TargetInfoToSet.TARGETINFO;
        StaticText("EnoughTrophies", "enough trophies", Add<IsEnoughTrophiesAvailableVisibility>("TrophiesAvailable", node.transform).transform);
        NodeMarks(node.transform, "open");
        HideContent(node.transform);
        return node;
    }

    /// <summary>A reward node: its chest while it is not opened (the chest is the button), a mark once it is.</summary>
    private static GameObject RewardNodePrefab()
    {
        var node = NodePrefabRoot("RewardNode");
        var closed = Add<IsTargetDoneVisibility>("RewardNotOpened", node.transform);
        Serialize(closed, "invert", true);
        Add<Button>("RewardChest", closed.transform).gameObject.AddComponent<TargetMapNodeButton>();
        StaticText("Opened", "opened", Add<IsTargetDoneVisibility>("RewardOpened", node.transform).transform);
        HideContent(node.transform);
        return node;
    }

    /// <summary>The root of a node prefab: an inactive object with the target's binding, which the creator sets.</summary>
    private static GameObject NodePrefabRoot(string name)
    {
        var node = UiObject(name, null).gameObject;
        node.SetActive(false);
        node.AddComponent<TargetRootBinding>();
        return node;
    }

    /// <summary>The marks of a node: "locked" until it is unlocked, "selected" while it is the selected target, the done text once it is done.</summary>
    private static void NodeMarks(Transform node, string doneText)
    {
        var locked = Add<isTargetUnlockedVisibility>("TargetLocked", node);
        Serialize(locked, "invert", true);
        StaticText("Locked", "locked", locked.transform);
        StaticText("Selected", "selected", Add<IsTargetSelectedVisibility>("TargetSelected", node).transform);
        StaticText("Done", doneText, Add<IsTargetDoneVisibility>("TargetDone", node).transform);
    }

    private static LevelButtonsCreator.LevelNodePrefab NodePrefab(TargetInfo.TargetType type, GameObject prefab)
    {
        return new LevelButtonsCreator.LevelNodePrefab { targetType = type, prefab = prefab };
    }

    /// <summary>A straight path between two points of the map's content.</summary>
    private static Game.Path MapPath(string name, Transform content, Vector2 from, Vector2 to)
    {
        var path = Add<Game.Path>(name, content);
        path.nodes = new List<PathPoint2D> { new PathPoint2D(from, 0f), new PathPoint2D(to, 0f) };
        // Its line, and the line of its dots drawn along it.
        path.gameObject.AddComponent<LineRenderer>();
        path.gameObject.AddComponent<Game.LineRendererFeeder>();
        var dots = Add<LineRenderer>("PathDots", path.transform).gameObject.AddComponent<SplineLineRenderer>();
        dots.path = path;
        return path;
    }

    /// <summary>
    /// A treasure's view, which TreasureViewCreator names by the treasure's id and binds to it: clicking it selects the
    /// treasure; it shows the treasure's name, how much of it is found and whether it is unlocked, complete and paid out.
    /// </summary>
    private static GameObject TreasureViewPrefab()
    {
        var view = UiObject("TreasureView", null).gameObject;
        view.SetActive(false);
        view.AddComponent<TreasureRootBinding>();
        view.AddComponent<PuzzleTreasureRootBinding>();
        view.AddComponent<Button>();
        view.AddComponent<SetSelectedTreasure>();
        Label<TreasureIdText>(view.transform);
        Label<TreasureCompletionRequirementText>(view.transform);
        StaticText("Unlocked", "unlocked", Add<IsTreasureUnlockedVisibility>("TreasureUnlocked", view.transform).transform);
        StaticText("Complete", "complete", Add<TreasureCompleteVisibility>("TreasureComplete", view.transform).transform);
        StaticText("RewardCollected", "reward collected", Add<IsTreasureRewardCollectedVisibility>("TreasureRewardCollected", view.transform).transform);
        HideContent(view.transform);
        return view;
    }

    /// <summary>One tile of the selected puzzle (HintListManager sets which): where it lies once its hint is bought, or that it is found.</summary>
    private static GameObject HintPrefab()
    {
        var hint = Add<PuzzleTileInfoBindingByTileIdOfSelected>("Hint", null).gameObject;
        hint.SetActive(false);
        Label<PuzzleHintTextSetter>(Add<IsHintUnlockedVisibility>("HintUnlocked", hint.transform).transform);
        StaticText("HintAvailable", "hint available", Add<IsTileHintAvailableVisibility>("TileHintAvailable", hint.transform).transform);
        StaticText("Found", "found", Add<PuzzleTileUnlockedVisibility>("TileFound", hint.transform).transform);
        HideContent(hint.transform);
        return hint;
    }

    /// <summary>One tile of the reward's puzzle, marked if it is the tile the reward grants.</summary>
    private static GameObject RewardTilePrefab()
    {
        var tile = Add<PuzzleTileInfoBindingByTileIdOfSelected>("RewardTile", null).gameObject;
        tile.SetActive(false);
        StaticText("Won", "won", Add<IsPuzzleTilePartOfRewardVisibility>("TileOfReward", tile.transform).transform);
        HideContent(tile.transform);
        return tile;
    }

    /// <summary>A button that sets a layer (the Screens layer unless given) to the state.</summary>
    private static LayerButton ScreenButton(string name, string state, Transform parent, string layer = "Screens")
    {
        var button = Add<Button>(name, parent).gameObject.AddComponent<LayerButton>();
        LayerSetting(button, layer, state);
        return button;
    }

    private static void LayerSetting(LayerButton button, string layer, string state)
    {
        Serialize(button, "layer", layer);
        Serialize(button, "state", state);
    }

    /// <summary>A fixed text, as a label of the scene.</summary>
    private static void StaticText(string name, string text, Transform parent)
    {
        Add<TMPro.TextMeshProUGUI>(name, parent).text = text;
    }

    /// <summary>
    /// Saves the content under the visibilities in and below root inactive (the root's own stays as it is when the root
    /// is shown at the start): each part wakes when its visibility first shows it, not before its visibility has
    /// decided, which would stop its start-up half-way.
    /// </summary>
    private static void HideContent(Transform root, bool rootShown = false)
    {
        foreach (var visibility in root.GetComponentsInChildren<Visibility>(true))
        {
            if (rootShown && visibility.transform == root)
                continue;
            for (int i = 0; i < visibility.transform.childCount; i++)
                visibility.transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    private static readonly ConstructorInfo rectObject = typeof(GameObject).GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(string), typeof(Type) }, null);

    /// <summary>An object of the canvas: its transform is a RectTransform, as Unity gives every UI object.</summary>
    private static RectTransform UiObject(string name, Transform parent)
    {
        var go = (GameObject)rectObject.Invoke(new object[] { name, typeof(RectTransform) });
        if (parent != null) go.transform.SetParent(parent, false);
        return (RectTransform)go.transform;
    }
}
