/*
 * During loading sync, applies the inspector-configured layer states one per frame, then may open
 * the mini game or treasure screen. The mini game screen opens automatically only when the
 * MiniGameManager flag is set and the player has enough keys. The treasure screen opens when any
 * treasure is complete but unclaimed.
 */
using TordeRel;
using GundalfLoading;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class LayerManagerPreloader : AGundalfLoadingManagerSyncIniBehaviour {
    private LayerManager layerManager;
    private GameTracker gameTracker;
    private KeysProfile keysProfile;
    private Configuration config;
    private TreasureManager treasureManager;

    /// <summary>
    /// Filled in the inspector; each entry gives a layer name and the state to set on it.
    /// </summary>
    public List<LayerState> layersToSet;

    protected override IEnumerable AwakeEx() {
        yield return InitializationBehaviour.WaitAll(
            base.AwakeEx(),
            GetService(out layerManager),
            GetService(out gameTracker),
            GetService(out keysProfile),
            GetService(out config),
            GetService(out treasureManager)
        );
    }

    protected override IEnumerable Sync(TordeRel.Coroutines.CustomCoroutines.SyncMode mode) {
        for (int i = 0; i < layersToSet.Count; i ++) {
            layerManager.Set(layersToSet[i].layer, layersToSet[i].state, false);
            // Waiting for end of frame spreads the layer changes over frames instead of applying
            // them in one frame.
            yield return new UnityEngine.WaitForEndOfFrame();
        }

        // show mini game screen
        if (SingletonInitializationBehaviour<MiniGameManager>.instance.showMinigameScreenOnNextMainMenuSceneLoad &&
            keysProfile.keys >= config.keysThresholdToEnterMinigameOnLevelExit) {

            // Records the entry as automated before the screen opens, so tracking can tell it from
            // a manual entry.
            gameTracker.minigameEnterMethod = GameTracker.MinigameEnterMethod.Automated;
            // Clearing the flag makes the automatic entry one-shot; if keys are short the flag
            // stays set for a later load.
            SingletonInitializationBehaviour<MiniGameManager>.instance.showMinigameScreenOnNextMainMenuSceneLoad = false;
            layerManager.Set("Screens", "MiniGame", true);
        }

        // Runs after the mini game check, so both screens can be requested in one sync.
        if (treasureManager.treasures.Any(p => p.IsComplete() && !p.IsRewardCollected())) {
            layerManager.Set("Screens", "Treasure", true);
        }
    }
}
