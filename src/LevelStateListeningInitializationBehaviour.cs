/*
 * Base class that turns LevelStateManager state changes into virtual hooks that subclasses
 * override. AwakeEx obtains the manager and subscribes, and OnDestroyEx unsubscribes, so
 * subclasses overriding either must call the base. Only six states reach a hook; the others are
 * ignored. By default a checkpoint reset runs the same handling as a full reset.
 */
using TordeRel;
using System.Collections;

public abstract class LevelStateListeningInitializationBehaviour : InitializationBehaviour
{
    protected LevelStateManager levelStateManager;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(
            base.AwakeEx(),
            GetService(out levelStateManager)
        );

        // Subscribes only after the manager is obtained, so state changes before that point reach
        // no hook.
        levelStateManager.StateChanged += OnStateChanged;
    }

    protected override void OnDestroyEx()
    {
        base.OnDestroyEx();
        levelStateManager.StateChanged -= OnStateChanged;
    }

    /// <summary>
    /// Runs only for real changes, since the State setter returns early when the value is
    /// unchanged.
    /// </summary>
    private void OnStateChanged(LevelStateManager.LevelState state)
    {
        switch (state)
        {
            case LevelStateManager.LevelState.Playing:
                OnLevelStartOrResume();
                break;
            case LevelStateManager.LevelState.Dead:
                OnCharacterDies();
                break;
            case LevelStateManager.LevelState.Pause:
                OnGamePaused();
                break;
            case LevelStateManager.LevelState.Win:
                OnCharacterReachesFinish();
                break;
            case LevelStateManager.LevelState.Reset:
                OnLevelReset();
                break;
            case LevelStateManager.LevelState.ResetFromCheckpoint:
                OnLevelResetFromCheckpoint();
                break;
        }
    }

    public virtual void OnLevelStartOrResume() { }
    public virtual void OnLevelReset() { }
    /// <summary>
    /// Subclasses that need different checkpoint behaviour override this; otherwise a checkpoint
    /// reset runs OnLevelReset.
    /// </summary>
    public virtual void OnLevelResetFromCheckpoint() { OnLevelReset(); }
    public virtual void OnCharacterDies() { }
    public virtual void OnGamePaused() { }
    public virtual void OnCharacterReachesFinish() { }
}
