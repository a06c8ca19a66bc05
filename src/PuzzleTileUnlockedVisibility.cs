using TordeRel;
using System.Collections;

public class PuzzleTileUnlockedVisibility : Visibility
{
    IBinding<PuzzleTreasure> binding;
    IBinding<PuzzleTileInfo> tileBinding;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(
            base.AwakeEx(),
            GetService(out binding),
            GetService(out tileBinding));
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        // Re-evaluated only when the puzzle binding changes; shown once the bound tile is found,
        // hidden while no puzzle is selected.
        if(HasChanged(binding))
        {
            SetVisible(binding.Data != null && binding.Data.IsPuzzleTileFound(tileBinding.Data.tileId));
        }
    }
}
