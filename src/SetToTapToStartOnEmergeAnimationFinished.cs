/*
 * Moves the level into play once the emerge animation after the start animations ends, using the
 * retry-free start after continuing from a checkpoint.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TordeRel;

public class SetToTapToStartOnEmergeAnimationFinished : LevelStateListeningInitializationBehaviour {
    private EmergeVisibilityAnimator emergeVisibilityAnimator;

    protected override IEnumerable AwakeEx() {
        yield return WaitAll(
            base.AwakeEx(),
            GetService(out emergeVisibilityAnimator)
        );
        levelStateManager.StateChanged += LevelStateManager_StateChanged;
        // Calling the handler with the current state covers a level already in a start-animation
        // state before this subscribed.
        LevelStateManager_StateChanged(levelStateManager.State);
    }

    private void LevelStateManager_StateChanged(LevelStateManager.LevelState state) {
        if (state == LevelStateManager.LevelState.StartAnimations) {
            // Each qualifying state change adds another one-shot handler to the animator's next
            // animation end.
            emergeVisibilityAnimator.OnNextAnimationEnded += () => {
                levelStateManager.TapToStart();
            };
        } else if (state == LevelStateManager.LevelState.ContinueFromCheckpointStartAnimations) {
            emergeVisibilityAnimator.OnNextAnimationEnded += () => {
                levelStateManager.TapToStartWithoutRetryCost();
            };
        }
    }
}
