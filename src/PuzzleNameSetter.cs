/*
 * Writes a localized header naming the bound puzzle into this object's TextMeshPro text, using the
 * binding and localizer gathered during setup.
 */
using UnityEngine;
using System.Collections;
using TMPro;
using TordeRel;

public class PuzzleNameSetter : InitializationBehaviour
{
    TextMeshProUGUI text;
    IBinding<PuzzleTreasure> binding;
    Localizer localizer;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(
            base.AwakeEx(),
            GetService(out binding),
            GetService(out localizer));
        text = GetComponent<TextMeshProUGUI>();
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        if(binding.Data == null) return;

        // Only the {number} placeholder is filled: for example, puzzleId 7 puts 7 in that spot of
        // the localized text.
        text.text = localizer.Text("LC_PuzzleHeader").Replace("{number}", binding.Data.puzzleId.ToString());
    }
}
