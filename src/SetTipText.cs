/*
 * Localized text whose key is the bound tip's lokaID, read through the tip binding fetched in
 * AwakeEx.
 */
using TordeRel;
using System.Collections;
using TMPro;

public class SetTipText : LocalizedText
{
	private IBinding<SerializedTip> tipRootBinding;
	private TextMeshProUGUI text;
	private string myKey;

	protected override System.Collections.IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(),
							 GetService(ref tipRootBinding));
	}

	protected override string GetKey()
	{
		// With no bound tip, the key is empty.
		return tipRootBinding.Data == null ? string.Empty : tipRootBinding.Data.lokaID;
	}
}
