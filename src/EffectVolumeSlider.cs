/*
 * Binds a VolumeSlider to the options manager's effect volume value and its list of effect
 * category names.
 */
using UnityEngine;

public class EffectVolumeSlider : VolumeSlider
{
	protected override float GetOption()
	{
		return this.optionsManager.effectVolume;
	}

	protected override void SetOption(float value)
	{
		this.optionsManager.effectVolume = value;
	}

	protected override string[] GetCategoryNames()
	{
		return this.optionsManager.effectCategories;
	}
}
