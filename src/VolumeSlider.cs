/*
 * Base class for sliders tied to one volume option and a set of audio categories; subclasses
 * supply the option getter, setter and category names. When OptionsManager reports a change, the
 * stored value is applied to the categories and to the slider. A user move writes the option and
 * applies it to the categories at once.
 */
using System.Collections;
using TordeRel;

public abstract class VolumeSlider : CSSlider
{
	protected OptionsManager optionsManager;

	private string[] categoryNames;

	protected abstract float GetOption();

	protected abstract void SetOption(float value);

	protected abstract string[] GetCategoryNames();

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(), GetService(ref optionsManager));
		// categoryNames is only filled after the wait, so the loops below rely on AwakeEx having
		// finished.
		categoryNames = GetCategoryNames();
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();
		if (HasChanged(optionsManager))
		{
			UpdateVolumeFromOptions();
		}
	}

	private void UpdateVolumeFromOptions()
	{
		float option = GetOption();
		foreach (string category in categoryNames)
		{
			AudioController.SetCategoryVolume(category, option);
		}
		base.slider.value = option;
	}

	public override void OnSliderValueChanged(float value)
	{
		SetOption(value);
		foreach (string category in categoryNames)
		{
			AudioController.SetCategoryVolume(category, value);
		}
	}
}
