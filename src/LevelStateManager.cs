/*
 * Central level state machine: the public methods set State, and each real change records the
 * previous state in LastState, raises StateChanged and calls SetChanged. A completed load shows a
 * fullscreen ad and starts a reset, which passes through Reset or ResetFromCheckpoint and, at the
 * end of that frame, CameraRepositioning. In either TapToStart state, LateUpdate waits for a jump
 * press not over UI and then starts play, charging a retry only for the plain TapToStart. Pausing
 * the application during play moves the level to Pause.
 */
using TordeRel;
using TordeRel.AdProvider;
using TordeRel.Math;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class LevelStateManager : SingletonInitializationBehaviour<LevelStateManager>
{
    public enum LevelResetModeEnum
    {
        FromStartWithStartScreen = 0,
        FromStartQuick = 1,
        FromCheckpoint = 2
    }

    public event System.Action<LevelState> StateChanged;

    public enum LevelState
    {
        Unloaded,
        Reset,
        ResetFromCheckpoint,
        CameraRepositioning,
        StartScreen,
        StartAnimations,
        TapToStart,
        Playing,
        Pause,
        Reward,
        Dead,
        Win,
        SpecialAttack,
        ContinueFromCheckpointStartAnimations,
        TapToStartWithoutRetryCost,
        Tutorial
    }

    public LevelState state = LevelState.Unloaded;

    public LevelResetModeEnum LevelResetMode { get; private set; }

    public LevelState State
    {
        get { return state; }
        private set
        {
            // Assigning the current state does nothing: no event, no SetChanged and LastState is
            // unchanged.
            if (state == value) return;

            // The LastState setter ignores its value and copies State, which still holds the old
            // state here, so this must run before state is overwritten.
            LastState = State;
            state = value;
            // Raised only when something has subscribed; the state change completes either way.
            if (StateChanged != null) StateChanged(state);

            SetChanged();
        }
    }

    public LevelState _lastState = LevelState.Unloaded;
    public LevelState LastState {
        get { return _lastState; }
        // Ignores value and stores the current State.
        private set { _lastState = State; }
    }

    public CharacterDeathInformation lastDeathInformation;

    private LoadingManager loadingManager;
    private List<RaycastResult> raycastHits = new List<RaycastResult>();

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(
            base.AwakeEx(),
            GetService(out loadingManager)
        );
        // Every completed load triggers the ad and a reset, using LevelResetMode as last set,
        // since loading itself never changes the mode.
        loadingManager.OnLoadComplete += LevelFinishedLoading;
    }

    protected override void OnDestroyEx()
    {
        loadingManager.OnLoadComplete -= LevelFinishedLoading;
    }

    private void LevelFinishedLoading()
    {
        AdProvider.ShowFullscreenAd(AdLocation.NextLevel);
        StartCoroutine(LevelResetting());
    }

    public void ResetLevelAndSetToDelay(LevelResetModeEnum resetMode = LevelResetModeEnum.FromStartWithStartScreen)
    {
        // Ignores requests while a reset is already underway or at StartScreen, so repeated
        // presses do not start overlapping resets; only an accepted request changes
        // LevelResetMode.
        if (State != LevelState.Reset && State != LevelState.ResetFromCheckpoint && State != LevelState.StartScreen && State != LevelState.CameraRepositioning)
        {
            LevelResetMode = resetMode;
            StartCoroutine(LevelResetting());
        }
    }

    public void CharacterDied(CharacterDeathInformation deathInformation)
    {
        // Stored before the state change so Dead listeners can read how the character died.
        lastDeathInformation = deathInformation;
        State = LevelState.Dead;
    }

    public void FinishReached()
    {
        State = LevelState.Win;
    }

    public void Pause()
    {
        State = LevelState.Pause;
    }

    public void Reward()
    {
        State = LevelState.Reward;
    }

    public void StartAnimations()
    {
        State = LevelState.StartAnimations;
    }

    public void ContinueFromCheckpointStartAnimations()
    {
        State = LevelState.ContinueFromCheckpointStartAnimations;
    }

    public void Play()
    {
        State = LevelState.Playing;
    }

    public void ShowTutorial()
    {
        State = LevelState.Tutorial;
    }

    public void SpecialAttack()
    {
        State = LevelState.SpecialAttack;
    }

    public void TapToStart()
    {
        State = LevelState.TapToStart;
    }

    public void TapToStartWithoutRetryCost()
    {
        State = LevelState.TapToStartWithoutRetryCost;
    }

    public void StartScreen()
    {
        State = LevelState.StartScreen;
    }

    /// <summary>
    /// The first jump press after the start animations begins play; only the plain TapToStart
    /// costs a retry. Late in the frame, so that the press that starts play is not also a jump.
    /// </summary>
    private void LateUpdate()
    {
        // Runs in LateUpdate so the press that starts play is checked after this frame's other
        // updates have read input.
        if ((State == LevelState.TapToStart || State == LevelState.TapToStartWithoutRetryCost) && JumpPressed())
        {
            if (State == LevelState.TapToStart) GetService<LevelRetries>().Retry();
            Play();
        }
    }

    private bool JumpPressed()
    {
        // The J key counts regardless of what is under the pointer.
        if (Input.GetKeyDown(KeyCode.J))
        {
            return true;
        }
        else if ((Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began) || Input.GetMouseButtonDown(0))
        {
            PointerEventData pointerData = new PointerEventData(EventSystem.current);
            // When a mouse click and a touch happen together, the mouse position is used.
            pointerData.position = Input.GetMouseButtonDown(0) ? Input.mousePosition.XY() : Input.touches[0].position;
            raycastHits.Clear();
            EventSystem.current.RaycastAll(pointerData, raycastHits);

            // A press counts only when no UI element is hit, so taps on buttons do not start play;
            // e.g. a tap on a pause button returns false.
            return raycastHits.Count == 0;
        }
        return false;
    }

    IEnumerable LevelResetting()
    {
        if (LevelResetMode == LevelResetModeEnum.FromCheckpoint)
        {
            // Listeners of ResetFromCheckpoint get OnLevelResetFromCheckpoint, which defaults to
            // the full reset handling.
            State = LevelState.ResetFromCheckpoint;
        }
        else
        {
            State = LevelState.Reset;
        }
        yield return new WaitForEndOfFrame(); //Not a great solution but works - happens when t_start button is pressed in Menu
        State = LevelState.CameraRepositioning;
    }

    private void OnApplicationPause(bool pause)
    {
        // Pausing the app in any other state leaves the level state unchanged.
        if (pause && State == LevelState.Playing)
            Pause();
    }
}
