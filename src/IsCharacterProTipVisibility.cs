/*
 * Shows its object only while the bound tip is a character tip, re-checked on each binding change;
 * a null tip hides it.
 */
using System.Collections;
using TordeRel;
using UnityEngine;

public class IsCharacterProTipVisibility : Visibility
{
	private IBinding<ProTip> proTipBinding;

	protected override IEnumerable AwakeEx()
	{
		yield return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService(ref proTipBinding));
	}

	protected override void OnServiceChanged()
	{
		SetVisible(proTipBinding.Data is CharacterProTip);
	}
}
