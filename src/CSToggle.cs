/*
 * Abstract base for toggle components: it waits for inherited initialization and the
 * OptionsManager service together, then takes the Toggle on the same GameObject and forwards its
 * changes to the overridable OnToggleValueChanged, so optionsManager is already set when a change
 * arrives.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using TordeRel;


/// <summary>
/// A base toggle for Toggles in the CommunityStudio Interface
/// </summary>
public abstract class CSToggle : InitializationBehaviour
{
	protected Toggle toggle;
	protected OptionsManager optionsManager;

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(), GetService(out optionsManager)); 
		toggle = GetComponent<Toggle>();
		toggle.onValueChanged.AddListener(OnToggleValueChanged);
	}

	protected override void OnDestroyEx()
	{
		if (toggle != null)
		{
			toggle.onValueChanged.RemoveListener(OnToggleValueChanged);
		}

		base.OnDestroyEx();
	}

	public virtual void OnToggleValueChanged(bool value) {}
}
