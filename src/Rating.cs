/*
 * Opens the rating window on returning to the main menu after lastNewlyFinishedLevel was set to
 * one of the configured levels. Entering a Level scene clears that field. Entering MainMenu starts
 * a wait only when the level name is listed, the rating button was never clicked, an AppStoreLink
 * instance exists with a platform other than Quit, and no wait is already running. The wait
 * coroutine fetches LoadingManager on first use, polls each frame until loading reports Loaded,
 * and then shows the window through LayerManager.
 */
using TordeRel;
using System.Collections;
using System.Linq;
using UnityEngine;

public class Rating : InitializationBehaviour
{
    [Tooltip("Ids of the levels in which the rating dialog appears.")]
    [SerializeField] string[] occurrances;
    [System.NonSerialized] public LevelTargetInfo lastNewlyFinishedLevel;
    StatisticsProfile statisticsProfile;
    LoadingManager loadingManager;
    SceneState sceneState;
    TordeRel.Coroutines.CustomCoroutines.CoroutineEx waitForLoadingManager;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(
            base.AwakeEx(),
            GetService(ref statisticsProfile),
            GetService(ref sceneState));
        // Subscribing happens only after injection finishes. OnDestroyEx unsubscribes and checks
        // sceneState for null in case injection never completed.
        sceneState.StateChanged += OnSceneStateChanged;
    }

    protected override void OnDestroyEx()
    {
        if (sceneState != null)
        {
            sceneState.StateChanged -= OnSceneStateChanged;
        }

        base.OnDestroyEx();
    }

    void OnSceneStateChanged(SceneState.State state)
    {
        if (lastNewlyFinishedLevel == null)
        {
            return;
        }

        if (state == SceneState.State.MainMenu)
        {
            if (occurrances.Contains(lastNewlyFinishedLevel.name)
                && !statisticsProfile.ratingButtonClicked
                && AppStoreLink.DoesInstanceExist()
                && AppStoreLink.Instance.platform != AppStoreLink.Platform.Quit
                && waitForLoadingManager == null)
            {
                // The coroutine handle is stored in waitForLoadingManager, which makes the
                // condition above skip later MainMenu events while a wait is pending.
                StartCoroutine(WaitForLoadingManager(), ref waitForLoadingManager);
            }
        }
        else if (state == SceneState.State.Level)
        {
            lastNewlyFinishedLevel = null;
        }
    }

    IEnumerable WaitForLoadingManager()
    {
        // LoadingManager is only requested once; later runs reuse the cached reference.
        if (this.loadingManager == null)
        {
            yield return WaitForServiceAlive<LoadingManager>();
            yield return this.GetService(ref loadingManager);
        }

        while (true)
        {
            if (loadingManager.State == LoadingManager.LoadingState.Loaded)
            {
                FindObjectOfType<LayerManager>().Set("Windows", "RatingWindow", true);
                // Clearing the handle lets a later MainMenu visit start a new wait.
                waitForLoadingManager = null;

                break;
            }
            yield return null;
        }
    }
}
