/*
 * Shows itself only while the player is at maximum level, re-checking IsMaxLevel on every reported
 * service change.
 */
using System.Collections;
using TordeRel;

public class IsMaxLevelVisibility : Visibility
{
	private PlayerLevelManager playerLevelManager;

	protected override IEnumerable AwakeEx()
	{
		return WaitAll(base.AwakeEx(), GetService(ref playerLevelManager));
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();
		SetVisible(playerLevelManager.IsMaxLevel());
	}
}
