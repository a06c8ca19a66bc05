/*
 * Fills this object's Image in proportion to the bound treasure's completion percent, divided by
 * 100 so that 75 becomes a fill of 0.75.
 */
using System.Collections;
using TordeRel;
using UnityEngine;
using UnityEngine.UI;

public class TreasureCompletionPercentImageFillRate : InitializationBehaviour
{
	private IBinding<Treasure> treasureBinding;
	private Image image;

	protected override IEnumerable AwakeEx ()
	{
		yield return WaitAll
		(
			base.AwakeEx (),
			GetService (ref treasureBinding)
		);

		image = GetComponent <Image>();
	}

	protected override void OnServiceChanged ()
	{
		base.OnServiceChanged ();
		image.fillAmount = treasureBinding.Data.GetCompletionPercent () / 100f;
	}
}
