/*
 * Plays the value-changed effect each time jellies are gathered, and listens for that event only
 * while the object is enabled.
 */
using System.Collections;
using TordeRel;

public class JelliesChangedEffect : ValueChangedEffect
{
	private PlayerLevelManager playerLevelManager;

	protected override IEnumerable AwakeEx()
	{
		yield return InitializationBehaviour.WaitAll(base.AwakeEx(),
			GetService(ref playerLevelManager));
	}

	protected override void OnEnableEx()
	{
		base.OnEnableEx();
		playerLevelManager.OnJelliesGathered += OnValueChanged;
	}

	protected override void OnDisableEx()
	{
		// The manager can still be null if the object is disabled before AwakeEx has resolved it.
		if (playerLevelManager != null)
		{
			playerLevelManager.OnJelliesGathered -= OnValueChanged;
		}
		base.OnDisableEx();
	}
}
