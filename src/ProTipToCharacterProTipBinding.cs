/*
 * Narrows a bound tip to a character tip; any other kind becomes null.
 */
using TordeRel;

public class ProTipToCharacterProTipBinding : BindingToBinding<ProTip, CharacterProTip>
{
	protected override CharacterProTip GetData(ProTip proTip)
	{
		return proTip as CharacterProTip;
	}
}
