/*
 * On click, loads the quick loading scene only if both the selected level package and the selected
 * target are unlocked; otherwise it logs an error and stops.
 */
using TordeRel;
using UnityEngine;

public class CanvasEnterLevelButton : CSButton
{
	protected override void OnClicked()
	{
		if (!SingletonInitializationBehaviour<LevelPackages>.instance.SelectedLevelPackage.IsUnlocked())
		{
			Debug.LogError("LevelPackage is not unlocked!");
			return;
		}
		if (!SingletonInitializationBehaviour<TargetManager>.instance.SelectedTarget.IsTargetUnlocked())
		{
			Debug.LogError("Level is not Unlocked!");
			return;
		}
		SingletonInitializationBehaviour<SceneFader>.instance.LoadScene("QuickLoadingScene", true);
	}
}
