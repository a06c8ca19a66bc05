/*
 * Wraps the player level and the experience collected within the current level, both held in the
 * profile's player-level data. Each getter reads through Get(out) into a local that starts at 0,
 * and each setter writes through Set and then calls SetChanged.
 */
using System.Collections;
using TordeRel;
using UnityEngine;

internal class PlayerProfile : SingletonInitializationBehaviour<PlayerProfile>
{
	public static event System.Action OnPlayerLevelChanged;
	
	[System.NonSerialized] SerializedPlayerLevel serializedPlayerLevel;

	protected override IEnumerable AwakeEx()
	{
		Profile profile;
		yield return WaitAll(base.AwakeEx(),
			GetService(out profile)
		);

		serializedPlayerLevel = profile.serializedProfile.serializedPlayerLevel;
	}

	public int CollectedExperienceThisLevel
	{
		get
		{
			int val = 0;
			serializedPlayerLevel.collectedExpInLevel.Get(out val);
			return val;
		}
		set
		{
			serializedPlayerLevel.collectedExpInLevel.Set(value);
			SetChanged();
		}
	}

	public int PlayerLevel
	{
		get
		{
			int val = 0;
			serializedPlayerLevel.playerLevel.Get(out val);
			return val;
		}
		set
		{
			serializedPlayerLevel.playerLevel.Set(value);
			// OnPlayerLevelChanged is raised before SetChanged and on every set, even when the
			// level stays the same.
			if (OnPlayerLevelChanged != null)
				OnPlayerLevelChanged();
			SetChanged();
		}
	}
}
