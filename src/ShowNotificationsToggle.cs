/*
 * Binds a toggle to OptionsManager.showNotifications: it shows the stored value once awake and
 * writes user changes straight back.
 */
using System.Collections;
using TordeRel;

public class ShowNotificationsToggle : CSToggle
{
	protected override IEnumerable AwakeEx()
	{
		yield return base.AwakeEx();
		base.toggle.isOn = optionsManager.showNotifications;
	}

	public override void OnToggleValueChanged(bool value)
	{
		optionsManager.showNotifications = value;
	}
}
