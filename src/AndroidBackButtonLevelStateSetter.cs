/*
 * Pauses, resumes or restarts the level whenever the back button raises onButtonPress, subscribing
 * once the AndroidBackButton service is obtained and unsubscribing on destroy.
 */
using TordeRel;
using System.Collections;

public class AndroidBackButtonLevelStateSetter : LevelStateListeningInitializationBehaviour
{
    private AndroidBackButton androidBackButton;

	protected override IEnumerable AwakeEx()
	{
        yield return WaitAll(
            base.AwakeEx(),
            GetService(ref androidBackButton));
        androidBackButton.onButtonPress += AndroidBackButton_onButtonPress;
	}

    protected override void OnDestroyEx()
    {
        base.OnDestroyEx();
        androidBackButton.onButtonPress -= AndroidBackButton_onButtonPress;
    }

    private void AndroidBackButton_onButtonPress()
    {
        // Any active or about-to-start state pauses the level; because the event fires after the
        // window or screen handling, one press can both close a layer and pause.
        if (levelStateManager.State == LevelStateManager.LevelState.Playing ||
            levelStateManager.State == LevelStateManager.LevelState.TapToStart ||
            levelStateManager.State == LevelStateManager.LevelState.TapToStartWithoutRetryCost || 
            levelStateManager.State == LevelStateManager.LevelState.StartAnimations || 
            levelStateManager.State == LevelStateManager.LevelState.ContinueFromCheckpointStartAnimations ||
            levelStateManager.State == LevelStateManager.LevelState.Reset)
        {
            levelStateManager.Pause();
        }
        else if (levelStateManager.State == LevelStateManager.LevelState.Pause || levelStateManager.state == LevelStateManager.LevelState.Tutorial)
        {
            // Pause and Tutorial resume through the path that charges no retry cost.
            levelStateManager.TapToStartWithoutRetryCost();
        }
        else if (levelStateManager.State == LevelStateManager.LevelState.Win)
        {
            // On Win the level restarts from its start screen; every other state leaves the level
            // unchanged.
            levelStateManager.ResetLevelAndSetToDelay(LevelStateManager.LevelResetModeEnum.FromStartWithStartScreen);
        }
    }
}
