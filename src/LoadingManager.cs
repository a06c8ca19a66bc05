/*
 * Tracks loading state for a scene and runs SyncInitializationBehaviours behind a loading screen.
 * On each scene load a checker coroutine waits a short real-time delay, moves to Ready, starts
 * anything queued earlier, then drains the queue, switching between Loading and Loaded. Callers
 * use StartSyncBehaviourWithLoadingScreen; other code watches State or OnLoadComplete.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TordeRel;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class LoadingManager : InitializationBehaviour {
    /// <summary>
    /// Starts as Unloaded, the enum default, until the first checker after a scene load sets Ready.
    /// </summary>
    public enum LoadingState : int {
        Unloaded,
        Loading,
        Loaded,
        Ready
    }

    public event Action OnLoadComplete;

    private LoadingState _state;
    public LoadingState State {
        get {
            return _state;
        }
        private set {
            if (value == _state) {
                return;
            }
            _state = value;
            // OnLoadComplete runs before SetChanged and only on a transition into Loaded.
            if (_state == LoadingState.Loaded && OnLoadComplete != null) {
                OnLoadComplete();
            }
            SetChanged();
        }
    }
    public float delayAfterSceneChange = 0.5f;

    /// <summary>
    /// Holds behaviours requested before the first Ready; they start only when the checker runs.
    /// </summary>
    private List<SyncInitializationBehaviour> toStartWhenReady = new List<SyncInitializationBehaviour>();
    /// <summary>
    /// FIFO queue of started behaviours that still need waiting on.
    /// </summary>
    private List<SyncInitializationBehaviour> toLoad = new List<SyncInitializationBehaviour>();
    private TordeRel.Coroutines.CustomCoroutines.CoroutineEx loadChecker;

    protected override IEnumerable AwakeEx() {
        yield return base.AwakeEx();
        SceneManager.sceneLoaded += SceneManager_sceneLoaded;
    }

    protected override void OnDestroyEx() {
        SceneManager.sceneLoaded -= SceneManager_sceneLoaded;
    }

    private void SceneManager_sceneLoaded(Scene arg0, LoadSceneMode arg1) {
        // The checker of the scene before stops, so that it neither sets Ready after this scene's syncs ended nor
        // shares the queue with this one.
        if (loadChecker != null) {
            loadChecker.Stop();
        }
        StartCoroutine(LoadChecker(), ref loadChecker);
    }

    public void StartSyncBehaviourWithLoadingScreen(SyncInitializationBehaviour toWaitFor) {
        // Before the first scene load nothing starts; once State has left Unloaded, later scene
        // loads never queue here again.
        if (State == LoadingState.Unloaded) {
            toStartWhenReady.Add(toWaitFor);
        } else {
            toLoad.Add(toWaitFor);
            toWaitFor.StartSyncronization(TordeRel.Coroutines.CustomCoroutines.SyncMode.TIMED);
        }
    }

    private IEnumerable LoadChecker() {
        // Real-time wait, so a zero time scale cannot stall loading.
        if (delayAfterSceneChange != 0f) {
            yield return new WaitForSecondsRealtime(delayAfterSceneChange);
        }

        // Ready comes first so a behaviour asking to load during these starts is started at once.
        State = LoadingState.Ready;
        for (int i = 0; i < toStartWhenReady.Count; i++) {
            toLoad.Add(toStartWhenReady[i]);
            toStartWhenReady[i].StartSyncronization(TordeRel.Coroutines.CustomCoroutines.SyncMode.TIMED);
        }
        toStartWhenReady.Clear();

        while (true) {
            // Polls each frame while the queue is empty; this coroutine never ends by itself.
            while (toLoad.Count == 0) {
                yield return null;
            }

            State = LoadingState.Loading;
            while (toLoad.Count > 0) {
                // Behaviours are awaited one at a time in request order; items added meanwhile go
                // to the tail and are awaited in the same run.
                yield return WaitForServiceSync(toLoad[0]);
                toLoad.RemoveAt(0);
            }
            if (toLoad.Count == 0) {
                State = LoadingState.Loaded;
            }
        }
    }
}
