/*
 * Shows or hides its target according to a named switch in the switch system, inverted when
 * visibleWhenSwitchOff is set. At awake the name HIERARCHY is resolved to the name of a Switch
 * service, or to that of a DummySwitch service when no Switch is found. Registration for switch
 * events happens only after the end of that frame.
 */
using System.Collections;
using UnityEngine;
using TordeRel;

[SerializeWithLevel]
public class IsSwitchOnVisibility : Visibility
{
	[SerializeFieldWithLevel(0)]
	public SwitchSystem.SwitchName switchName;

	[Tooltip("invert value above gets overwritten by this value! this value gets serialized!"), SerializeFieldWithLevel(2)]
	public bool visibleWhenSwitchOff;

	public float CurTime
	{
		get; private set;
	}

	private SwitchSystem switchSystem;
	private Switch hierachySwitch;
	private DummySwitch dummyHierarchySwitch;
	private SwitchSystem.SwitchName? injectedHierarchySwitchName;

	protected override System.Collections.IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(), GetService(out switchSystem));

		if (switchName == SwitchSystem.SwitchName.HIERARCHY)
		{
			yield return TryGetService(out hierachySwitch);

			if (hierachySwitch != null) injectedHierarchySwitchName = hierachySwitch.switchName;
			else
			{
				yield return TryGetService(out dummyHierarchySwitch);
				injectedHierarchySwitchName = dummyHierarchySwitch.switchName;
			}
		}

		// Only an exact SwitchLever counts, not subclasses; when its leftIsOff is true, the
		// serialized flag itself is flipped before it becomes invert.
		if (hierachySwitch != null && hierachySwitch.GetType() == typeof(SwitchLever)) visibleWhenSwitchOff = visibleWhenSwitchOff ^ ((SwitchLever)hierachySwitch).leftIsOff;

		invert = visibleWhenSwitchOff;
		yield return new WaitForEndOfFrame(); //Wait for the end of the level load, because otherwise	the initialisation value would be wrong. As a switch gets triggered at the beginning of a level load
		switchSystem.RegisterOnSwitch(injectedHierarchySwitchName ?? switchName, OnSwitchTriggered);
	}

	void OnSwitchTriggered(bool on)
	{
		// The on argument is ignored; the current state is read back from the switch system.
		SetVisible(switchSystem.IsSwitchOn(injectedHierarchySwitchName ?? switchName));
	}
}
