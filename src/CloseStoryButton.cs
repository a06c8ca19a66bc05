/*
 * On click, marks the bound story target done and then has the selected level package select its
 * next level.
 */
using UnityEngine;
using TordeRel;
using System.Collections;

public class CloseStoryButton : CSButton {

    private IBinding<StoryTargetInfo> storyBinding; 

    protected override IEnumerable AwakeEx()
    {
        // Clicks rely on storyBinding, which is resolved here alongside base setup.
        yield return InitializationBehaviour.WaitAll(
            base.AwakeEx(),
            GetService(ref storyBinding)
        );
    }

    protected override void OnClicked()
    {
        storyBinding.Data.SetDone();
        SingletonInitializationBehaviour<LevelPackages>.instance.SelectedLevelPackage.SelectNextLevel(false);
    }
}
