/*
 * Exposes the music volume, effect volume and notification setting stored in OptionsProfile, and
 * each setter calls SetChanged only when it receives a different value. Once the profile is
 * available, AwakeEx applies the stored volumes to every configured music and effect audio
 * category.
 */
using System.Collections;
using TordeRel;
using UnityEngine;

public class OptionsManager : SingletonInitializationBehaviour<OptionsManager>
{
	private OptionsProfile optionsProfile;

	[SerializeField]
	public string[] musicCategories;

	[SerializeField]
	public string[] effectCategories;

	public float effectVolume
	{
		get
		{
			return optionsProfile.effectVolume;
		}
		set
		{
			// Exact float comparison: assigning the same value again does not call SetChanged.
			if (optionsProfile.effectVolume != value)
			{
				optionsProfile.effectVolume = value;
				SetChanged();
			}
		}
	}

	public float musicVolume
	{
		get
		{
			return optionsProfile.musicVolume;
		}
		set
		{
			if (optionsProfile.musicVolume != value)
			{
				optionsProfile.musicVolume = value;
				SetChanged();
			}
		}
	}

	public bool showNotifications
	{
		get
		{
			return optionsProfile.showNotifications;
		}
		set
		{
			if (optionsProfile.showNotifications != value)
			{
				optionsProfile.showNotifications = value;
				SetChanged();
			}
		}
	}

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(), GetService(ref optionsProfile));
		foreach (string category in musicCategories)
		{
			AudioController.SetCategoryVolume(category, musicVolume);
		}
		foreach (string category in effectCategories)
		{
			AudioController.SetCategoryVolume(category, effectVolume);
		}
	}
}
