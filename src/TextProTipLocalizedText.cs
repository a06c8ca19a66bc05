/*
 * Supplies the localization key from the bound pro tip's proTipString, or an empty key while no
 * pro tip is bound.
 */
using UnityEngine;
using System.Collections;
using TordeRel;

public class TextProTipLocalizedText : LocalizedText
{
    private IBinding<TextProTip> proTipBinding;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), GetService(ref proTipBinding));
    }
    
    protected override string GetKey()
    {
        if (proTipBinding.Data == null)
            return string.Empty;
        return proTipBinding.Data.proTipString;
    }
}
