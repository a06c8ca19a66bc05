using UnityEngine;
using System.Collections;
using TordeRel;
using UnityEngine.UI;

/// <summary>
/// A base button for Buttons in the CommunityStudio Interface
/// </summary>
public abstract class CSButton : InitializationBehaviour
{
	protected Button button;

	/// <summary>
	/// Expects a Button on the same GameObject; clicks reach OnClicked only after base
	/// initialisation.
	/// </summary>
	protected override IEnumerable AwakeEx()
	{
		yield return base.AwakeEx();
		button = GetComponent<Button>();
		button.onClick.AddListener(OnClicked);
	}

	protected override void OnDestroyEx()
	{
		// Destroy can happen before AwakeEx has assigned the button.
		if (button != null)
		{
			button.onClick.RemoveListener(OnClicked);
		}
		base.OnDestroyEx();
	}

	protected abstract void OnClicked();
}
