/*
 * Opens a mini-game chest for one key. It spends the key, marks the chest open, publishes a random
 * reward through the reward binding, tracks the use and raises ChestOpened. ResetChest closes the
 * chest and clears the reward.
 */
using System;
using System.Collections;
using TordeRel;

public class MiniGameChest : InitializationBehaviour
{
	private MiniGameManager miniGameManager;
	private KeysProfile keysProfile;
	private MenuRewardRootBinding rewardRootbinding;
	private GameTracker gameTracker;

	protected override IEnumerable AwakeEx()
	{
		yield return InitializationBehaviour.WaitAll(base.AwakeEx(), 
			GetService(ref miniGameManager),
			GetService(ref keysProfile),
			GetService(ref rewardRootbinding),
			GetService(ref gameTracker));
	}

	public bool Open { get; private set; }

	public void OpenChest()
	{
		// With no keys the call does nothing, and ChestOpened is not raised.
		if (keysProfile.keys >= 1)
		{
			keysProfile.DecreaseKeys(1, GameTracker.ResourceLocation.MinigameReward);
			Open = true;
			rewardRootbinding.SetImmediate(miniGameManager.CollectRandomReward());
			gameTracker.TrackUseKey();
			if (ChestOpened != null)
				ChestOpened();
		}
	}

	public event Action ChestOpened;

	public void ResetChest()
	{
		if (Open)
		{
			Open = false;
			rewardRootbinding.SetImmediate(null);
		}
	}
}
