/*
 * Exposes effect volume, music volume and the notification setting from the profile as properties
 * that can be edited in the cheat GUI. AwakeEx waits for the Profile service and keeps its options
 * object, so each setter writes into that object and then calls SetChanged.
 */
using System;
using System.Collections;
using TordeRel;
using TordeRel.CheatGui;

public class OptionsProfile : SingletonInitializationBehaviour<OptionsProfile>
{
	[NonSerialized] private SerializedOptions serializedOptions;
	
	[CheatGuiDisplayable(isEditable = true)]
	public float effectVolume
	{
		get
		{
			return serializedOptions.effectVolume;
		}
		set
		{
			serializedOptions.effectVolume = value;
			SetChanged();
		}
	}

	[CheatGuiDisplayable(isEditable = true)]
	public float musicVolume
	{
		get
		{
			return serializedOptions.musicVolume;
		}
		set
		{
			serializedOptions.musicVolume = value;
			SetChanged();
		}
	}
	
	[CheatGuiDisplayable(isEditable = true)]
	public bool showNotifications
	{
		get
		{
			return serializedOptions.showNotifications;
		}
		set
		{
			serializedOptions.showNotifications = value;
			SetChanged();
		}
	}
	
	protected override IEnumerable AwakeEx()
	{
		Profile profile;
		yield return WaitAll(base.AwakeEx(),
			GetService(out profile)
		);
		
		// Until this line runs, serializedOptions is unset, so the properties must not be used
		// before initialization has finished.
		serializedOptions = profile.serializedProfile.serializedOptions;
	}
}
