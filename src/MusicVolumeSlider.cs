/*
 * Binds a VolumeSlider to the options manager's music volume value and its list of music category
 * names.
 */
using UnityEngine;

public class MusicVolumeSlider : VolumeSlider
{
	protected override float GetOption()
	{
		return this.optionsManager.musicVolume;
	}

	protected override void SetOption(float value)
	{
		this.optionsManager.musicVolume = value;
	}

	protected override string[] GetCategoryNames()
	{
		return this.optionsManager.musicCategories;
	}
}
