/*
 * Builds a localized hint about a puzzle treasure for the bound character. While tiles remain, it
 * fills the `key` template with the remaining count. Once none remain, it fills the `collectKey`
 * template with the found count instead. Both templates also get `{name}` replaced by the
 * character's name.
 */
using System.Collections;
using TordeRel;
using UnityEngine;

public class CharacterProTipText : UIText<IBinding<PuzzleTreasure>>
{
	Localizer localizer;
    IBinding<Character> characterBinding;

	[SerializeField]
	string key;

    [SerializeField]
    string collectKey;

	protected override IEnumerable AwakeEx()
	{
		return WaitAll(
			base.AwakeEx(),
            GetService(out localizer),
            GetService(out characterBinding)
        );
	}

	protected override string GetText(IBinding<PuzzleTreasure> puzzleTreasureBinding)
	{
		// If either binding has no data, the result is empty text rather than a half-filled
		// template.
		if (puzzleTreasureBinding.Data == null || characterBinding.Data == null)
		{
			return string.Empty;
		}

		var puzzleTreasure = puzzleTreasureBinding.Data;

        int remainingTiles = puzzleTreasure.GetRemainingTilesCount();
        // Example: with 0 remaining and 5 found tiles, `{number}` in the collect template becomes
        // "5". With 2 remaining, the key template gets "2".
        if (remainingTiles == 0)
        {
            string collectedText = localizer.Text(collectKey);
            collectedText = collectedText.Replace("{number}", puzzleTreasure.GetFoundTilesCount().ToString());
            collectedText = collectedText.Replace("{name}", characterBinding.Data.name);

            return collectedText;
        }

        string s = localizer.Text(key);
		s = s.Replace("{number}", remainingTiles.ToString());

        s = s.Replace("{name}", characterBinding.Data.name);

        return s;
	}
}
