/*
 * Drives a map node button for its bound target. When the target profile changes, the button is
 * enabled for unlocked level, story and reward nodes. An unlocked barrier is enabled only when the
 * collected trophies reach its cost. On click the node is selected; barrier and reward nodes are
 * then marked done and move the selected level package on to its next level.
 */
using System.Collections;
using TordeRel;

public class TargetMapNodeButton : CSButton
{
	private IBinding<TargetInfo> binding;
	private TargetManager manager;
	private TargetProfile levelProfile;

	protected override IEnumerable AwakeEx()
	{
		yield return InitializationBehaviour.WaitAll(base.AwakeEx(),
			GetService(ref binding),
			GetService(ref manager),
			GetService(ref levelProfile));
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();
		if (HasChanged(levelProfile))
		{
			// Any other target type leaves interactable as it was.
			switch (binding.Data.GetTargetType())
			{
				case TargetInfo.TargetType.LEVEL:
				case TargetInfo.TargetType.STORY:
				case TargetInfo.TargetType.REWARD:
					button.interactable = binding.Data.IsTargetUnlocked();
					break;
				case TargetInfo.TargetType.BARRIER:
					button.interactable = binding.Data.IsTargetUnlocked() &&
					                      SingletonInitializationBehaviour<TrophyManager>.instance
						                      .getTotalCollectedTrophiesCount(new ATrophy.TrophyClass[1]) >=
					                      (binding.Data as BarrierTargetInfo).trophyCost;
					break;
			}
		}
	}

	protected override void OnClicked()
	{
		// A story is handed over before the selection, which can open the story window at once.
		if (binding.Data.GetTargetType() == TargetInfo.TargetType.STORY)
		{
			SingletonInitializationBehaviour<StoryManager>.instance.story =
				binding.Data as StoryTargetInfo;
		}
		// Then the node is selected, for every type; level nodes do nothing else.
		manager.SetSelectedTarget(binding.Data, true);
		switch (binding.Data.GetTargetType())
		{
			case TargetInfo.TargetType.BARRIER:
				binding.Data.SetDone();
				SingletonInitializationBehaviour<LevelPackages>.instance.SelectedLevelPackage
					.SelectNextLevel(false, .5f);
				AudioController.Play("unlocktrophybarrier");
				break;
			case TargetInfo.TargetType.REWARD:
				binding.Data.SetDone();
				SingletonInitializationBehaviour<LevelPackages>.instance.SelectedLevelPackage
					.SelectNextLevel(false);
				break;
		}
		
	}
}
