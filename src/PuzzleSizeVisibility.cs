using TordeRel;
using System.Collections;

public class PuzzleSizeVisibility : Visibility
{
    public PuzzleTreasure.PuzzleSize size;
    [Injected]
    IBinding<PuzzleTreasure> selectedPuzzleBinding;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(
            base.AwakeEx(),
            GetService(out selectedPuzzleBinding));
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        // Re-evaluated only when the selected puzzle changes; shown just for puzzles of this size,
        // hidden while none is selected.
        if(HasChanged(selectedPuzzleBinding))
        {
            SetVisible(selectedPuzzleBinding.Data != null && selectedPuzzleBinding.Data.size == size);
        }
    }
}
