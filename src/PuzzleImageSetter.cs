/*
 * Copies the bound puzzle's sprite onto this object's Image, once setup has obtained both the
 * binding and the component.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using TordeRel;

public class PuzzleImageSetter : InitializationBehaviour
{
    Image image;
    IBinding<PuzzleTreasure> binding;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(
            base.AwakeEx(),
            GetService(out binding));
        image = GetComponent<Image>();
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        // When no puzzle is bound, the previous sprite stays in place.
        if(binding.Data == null) return;

        image.sprite = binding.Data.puzzleSprite;
    }
}
