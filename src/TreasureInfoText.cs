/*
 * Localizes its text as usual, then lets the bound treasure replace wildcards in the result of the
 * base post-processing.
 */
using System.Collections;
using TordeRel;
using UnityEngine.UI;

public class TreasureInfoText : LocalizedText 
{
	private IBinding<Treasure> treasureBinding;

	protected override IEnumerable AwakeEx ()
	{
		yield return WaitAll
		(
			base.AwakeEx (),
			GetService (ref treasureBinding)
		);
	}

	protected override string PostProcess (string localizedText)
	{
		return treasureBinding.Data.ReplaceInfoWildcards (base.PostProcess(localizedText));
	}
}
