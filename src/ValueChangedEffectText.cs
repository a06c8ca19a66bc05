/// <summary>
/// Formats the effect's delta with a sign: 5 becomes "+5", 0 becomes "+0", and -3 stays "-3".
/// </summary>
public class ValueChangedEffectText : UIText<ValueChangedEffect>
{
	protected override string GetText(ValueChangedEffect valueChangedEffect)
	{
		if (valueChangedEffect.delta >= 0)
			return "+" + valueChangedEffect.delta;
		else
			return valueChangedEffect.delta.ToString();
	}
}
