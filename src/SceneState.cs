/*
 * Holds the current scene state and the one before it, raising StateChanged with the new state on
 * each actual change. Both fields start as LoadingScene, so previousState equals state until the
 * first change.
 */
using UnityEngine;

public class SceneState : MonoBehaviour {
    public enum State {
        Undefined,
        MainMenu,
        Level,
        LoadingScene
    }

    public event System.Action<State> StateChanged;

    State _state = State.LoadingScene;
    State _previousState = State.LoadingScene;

    public State state {
        get {
            return _state;
        }
        set {
            // Assigning the current state again changes neither field and raises no event.
            if(value != _state) {
                _previousState = _state;
                _state = value;
                if(StateChanged != null) {
                    StateChanged(_state);
                }
            }
        }
    }

    public State previousState {
        get {
            return _previousState;
        }
    }
}
