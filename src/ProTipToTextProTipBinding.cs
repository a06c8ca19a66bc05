/*
 * Narrows a bound tip to a text tip; any other kind becomes null.
 */
using TordeRel;

public class ProTipToTextProTipBinding : BindingToBinding<ProTip, TextProTip>
{
	protected override TextProTip GetData(ProTip proTip)
	{
		return proTip as TextProTip;
	}
}
