/*
 * Shows its object only when the enclosing LevelRect is a secret level whose hint the current
 * LevelTargetInfo reports as unlocked. Initialization waits for both services, caches the parent
 * rect and subscribes to level state changes. Each state change re-evaluates visibility, and
 * destroy removes the subscription.
 */
using TordeRel;
using UnityEngine;

public class IsSecretLevelRectHintUnlockedVisibility : Visibility
{
    private IBinding<LevelTargetInfo> levelInfoBinding;
    private LevelRect parentRect;

    private LevelStateManager levelStateManager;

    protected override System.Collections.IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), GetService(ref levelInfoBinding), GetService(ref levelStateManager));
        parentRect = GetComponentInParent<LevelRect>();
        levelStateManager.StateChanged += LevelStateManager_StateChanged;
    }

    protected override void OnDestroyEx()
    {
        base.OnDestroyEx();

        levelStateManager.StateChanged -= LevelStateManager_StateChanged;
    }

    private void LevelStateManager_StateChanged(LevelStateManager.LevelState state)
    {
        base.OnServiceChanged();

        // A missing or non-secret parent is treated as a setup error: it is logged and the object
        // is hidden on every state change.
        if (parentRect == null)
        {
            Debug.LogError("No level rect found as parent!");
            SetVisible(false);
            return;
        }

        if (!parentRect.secret)
        {
            Debug.LogError("Parent level rect not set as Secret! -> Hints only allowed on secrets!");
            SetVisible(false);
            return;
        }

        // Null level info counts as locked, so the hint stays hidden.
        SetVisible(levelInfoBinding.Data != null && levelInfoBinding.Data.IsLevelSecretHintUnlocked(parentRect.id));
    }
}
