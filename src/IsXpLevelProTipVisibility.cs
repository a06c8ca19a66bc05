/*
 * Shows its object only while the bound tip is an XP level tip, re-checked on each change; a null
 * tip hides it.
 */
using System.Collections;
using TordeRel;

public class IsXpLevelProTipVisibility : Visibility
{
	private IBinding<ProTip> proTipBinding;

	protected override IEnumerable AwakeEx()
	{
		yield return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService(ref proTipBinding));
	}

	protected override void OnServiceChanged()
	{
		SetVisible(proTipBinding.Data is XpLevelProTip);
	}
}
