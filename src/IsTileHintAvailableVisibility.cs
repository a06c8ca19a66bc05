using TordeRel;
using System.Collections;

public class IsTileHintAvailableVisibility : Visibility
{
    private IBinding<PuzzleTreasure> binding;

    private IBinding<PuzzleTileInfo> tileBinding;


    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), base.GetService<IBinding<PuzzleTreasure>>(ref this.binding), base.GetService<IBinding<PuzzleTileInfo>>(ref this.tileBinding));
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        // Updates only when the puzzle binding changes. A change to the tile binding alone leaves
        // visibility as it is. Hidden while no puzzle is selected.
        if (base.HasChanged(this.binding))
        {
            this.SetVisible(this.binding.Data != null && this.binding.Data.IsTileHintAvailable(this.tileBinding.Data.tileId));
        }
    }
}
