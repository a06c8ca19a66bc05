/*
 * Tip showing a plain string, which is also passed to TipManager when the tip is added.
 */
using System;

[Serializable]
public class TextProTip : ProTip
{
	public string proTipString;
}
