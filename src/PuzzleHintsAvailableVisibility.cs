/*
 * Shows the element while a puzzle is bound and LockedHintsAvailable returns true. Null data hides
 * it, and the check reruns on every service change.
 */
using TordeRel;
using System.Collections;

public class PuzzleHintsAvailableVisibility : Visibility
{
    private IBinding<PuzzleTreasure> puzzleBinding;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), base.GetService<IBinding<PuzzleTreasure>>(ref this.puzzleBinding));
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        this.SetVisible(this.puzzleBinding.Data != null && this.puzzleBinding.Data.LockedHintsAvailable());
    }
}
