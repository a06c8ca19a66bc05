/*
 * Abstract base for slider components: once inherited initialization finishes, it takes the Slider
 * on the same GameObject and forwards every value change to the overridable OnSliderValueChanged.
 */
using UnityEngine;
using System.Collections;
using TordeRel;
using UnityEngine.UI;

/// <summary>
/// A base slider for Sliders in the CommunityStudio Interface
/// </summary>
public abstract class CSSlider : InitializationBehaviour
{
	protected Slider slider;

	protected override IEnumerable AwakeEx()
	{
		yield return base.AwakeEx();
		slider = GetComponent<Slider>();
		slider.onValueChanged.AddListener(OnSliderValueChanged);
	}

	protected override void OnDestroyEx()
	{
        // The slider is null when the object is destroyed before AwakeEx assigned it.
        if (slider != null)
        {
		    slider.onValueChanged.RemoveListener(OnSliderValueChanged);
        }
		base.OnDestroyEx();
	}

	public virtual void OnSliderValueChanged(float value) {}
}
