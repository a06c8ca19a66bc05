// Scene 1 (the main menu), made in code from the project's own components, as its scene file would make it.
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
    /// <summary>Scene 1: the main menu and its layers.</summary>
    private static void BuildMainMenu()
    {
        var layerManager = Add<LayerManager>("LayerManager");
        Serialize(layerManager, "layerDefinitions", Layer("Screens", "Map"), Layer("Windows", ""), Layer("LoadingScreen", "Loading"));
        Add<SceneStateSetter>("SceneStateSetter").state = SceneState.State.MainMenu;
        var canvas = Add<Canvas>("Canvas").transform;
        // Each counter spawns the change of its value; the keys button shows what it buys and for how much.
        var valueChange = ValueChangePrefab();
        ChangeEffect<PremiumChangedEffect>(Label<CurPremiumText>(canvas), valueChange);
        ChangeEffect<KeysChangedEffect>(Label<CurKeysCountText>(canvas), valueChange);
        ChangeEffect<EnergyChangedEffect>(Label<CurEnergyText>(canvas), valueChange);
        Label<EnergyTimerText>(canvas);
        AddEnergyDisplay(canvas);
        var buyKeys = Button<BuyKeysButton>(canvas);
        Label<BuyKeysAmountText>(buyKeys.transform);
        Label<BuyKeysCostsText>(buyKeys.transform);
        // While there is no key: when the next video for a key may be watched.
        var noKey = Add<Min1KeyVisibility>("NoKey", canvas);
        Serialize(noKey, "invert", true);
        Label<RewardedVideoRemainingTimeText>(noKey.transform).playVideoFor = RewardedVideoManager.PlayVideoFor.Key;
        HideContent(noKey.transform);
        var refill = Button<RefillEnergyButton>(canvas);
        Label<RefillEnergyCostText>(refill.transform);
        refill.gameObject.AddComponent<CanvasGroup>();
        refill.gameObject.AddComponent<Interactability>();
        Text("CoinsHeader", "LC_GemsBigHeader", canvas);
        Text("KeysHeader", "LC_KeysBigHeader", canvas);
        Text("EnergyHeader", "LC_EnergyBigHeader", canvas);
        Add<Slider>("MusicVolumeSlider", canvas).gameObject.AddComponent<MusicVolumeSlider>();
        Add<Slider>("EffectVolumeSlider", canvas).gameObject.AddComponent<EffectVolumeSlider>();
        Add<Toggle>("ShowNotificationsToggle", canvas).gameObject.AddComponent<ShowNotificationsToggle>();
        Button<CheatGuiButton>(Add<IsCheatGuiAllowedVisibility>("CheatGuiAllowed", canvas).transform);
        Button<ExitGameButton>(LayerContent("Windows", "ExitConfirmation", canvas));
        AddStoreAndServicesUi(canvas);
        AddMapAndDomainUi(canvas);
        AddLevelEnergyCheck(canvas.Find("LevelInfoWindow"));

        // The music, sounds and version label; behind the open cheat panel a backdrop (once loading is done) that
        // keeps clicks from the menu, with the panel's sound.
        Add<MenuMusic>("MenuMusic");
        canvas.Find("CurPremiumText").gameObject.AddComponent<PremiumChangedSound>();
        Serialize(canvas.Find("BuyKeysButton").gameObject.AddComponent<PlaySoundButton>(), "soundName", "button_click");
        Label<VersionLabel>(canvas);
        var cheatGuiActive = Add<IsCheatGuiActiveVisibility>("CheatGuiActive", canvas);
        cheatGuiActive.servicesToWaitForBeforeEmerging.Add(new SyncIniResetSruct { behaviour = UnityEngine.Object.FindObjectOfType<WaitForLoadingManager>(), resetAndStart = true });
        var backdrop = Add<Image>("CheatGuiBackdrop", cheatGuiActive.transform);
        Serialize(backdrop.gameObject.AddComponent<PlaySound>(), "soundName", "window_open");
        backdrop.gameObject.SetActive(false);
    }

    /// <summary>The coins shop, the ads, gamers network, invite and rating parts of the main menu.</summary>
    static partial void AddStoreAndServicesUi(Transform canvas);

    /// <summary>The map with its target nodes and the treasure, character, minigame and tips screens.</summary>
    static partial void AddMapAndDomainUi(Transform canvas);


    /// <summary>A text in the current language, by its key.</summary>
    private static void Text(string name, string key, Transform parent)
    {
        var text = Add<TMPro.TextMeshProUGUI>(name, parent).gameObject.AddComponent<LocalizedText>();
        Serialize(text, "key", key);
    }
}
