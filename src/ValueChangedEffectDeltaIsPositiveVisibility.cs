/*
 * Shows its object when the ValueChangedEffect service's delta is zero or more, so a zero change
 * counts as positive.
 */
using TordeRel;

public class ValueChangedEffectDeltaIsPositiveVisibility : Visibility
{
	private ValueChangedEffect valueOffsetEffect;

	protected override System.Collections.IEnumerable AwakeEx()
	{
		return WaitAll(base.AwakeEx(), GetService(ref valueOffsetEffect));
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();

		SetVisible(valueOffsetEffect.delta >= 0);
	}
}
