/*
 * Starts play again after a level reset once the camera has settled. The reset hooks choose which
 * coroutine will run: OnLevelReset picks a full restart and OnLevelResetFromCheckpoint picks a
 * checkpoint resume. The chosen coroutine is started when the level state manager reports
 * CameraRepositioning.
 */
using System.Collections;
using TordeRel;
using UnityEngine;

public class GameReadySetter : LevelStateListeningInitializationBehaviour
{
    CameraMover cameraMover;
    LevelCheckpointHandler levelCheckpointHandler;
    LevelRetries levelRetries;
    System.Func<IEnumerable> OnReset;

    protected override IEnumerable AwakeEx() {
        yield return
            WaitAll(
                base.AwakeEx(),
                GetService(out levelStateManager),
                GetService(out levelCheckpointHandler),
                GetService(out levelRetries)
            );
        cameraMover = GetComponent<CameraMover>();
        // The handler is subscribed only after the services resolve, and OnDestroyEx removes it
        // again.
        levelStateManager.StateChanged += OnLevelStateManagerStateChanged;
    }

    protected override void OnDestroyEx()
    {
        base.OnDestroyEx();
        levelStateManager.StateChanged -= OnLevelStateManagerStateChanged;
    }

    public void OnLevelStateManagerStateChanged(LevelStateManager.LevelState state)
    {
        if (state == LevelStateManager.LevelState.CameraRepositioning)
        {
            // OnReset must already be set by one of the reset hooks when this state arrives; if
            // neither hook ran, invoking it throws on null.
            StartCoroutine(OnReset());
        }
    }

    public override void OnLevelReset()
    {
        base.OnLevelReset();
        OnReset = resetLevel;
    }

    public override void OnLevelResetFromCheckpoint()
    {
        OnReset = ResetLevelFromCheckpoint;
    }
    IEnumerable resetLevel()
    {

        // Both coroutines share this sequence: poll every frame until the character is inside the
        // camera frustum, then wait 0.2 s and one more end of frame.
        while (!cameraMover.CharacterIsInCamFrustum())
        {
            yield return null; //wait until camera is in position
        }

        yield return new WaitForSeconds(.2f); //wait some time before starting animations

        yield return new WaitForEndOfFrame(); //wait one more frame before starting animations

        // switch behavior between level start and restart
        if (levelStateManager.LevelResetMode == LevelStateManager.LevelResetModeEnum.FromStartWithStartScreen)
        {
            levelStateManager.StartScreen();
        }
        else
        {
            // With no retries left, retries are refilled and level costs paid only when the
            // checkpoint handler reports enough energy; animations start in either case.
            if (levelRetries.RetriesLeft <= 0 && levelCheckpointHandler.HasEnoughEnergyToReset())
            {
                levelRetries.ResetRetries();
                levelCheckpointHandler.PayLevelCosts();

            }
            levelStateManager.StartAnimations();
        }
    }

    IEnumerable ResetLevelFromCheckpoint()
    {
        while (!cameraMover.CharacterIsInCamFrustum())
        {
            yield return null; //wait until camera is in position
        }

        yield return new WaitForSeconds(.2f); //wait some time before starting animations

        yield return new WaitForEndOfFrame(); //wait one more frame before starting animations

        levelStateManager.ContinueFromCheckpointStartAnimations();

    }

}
