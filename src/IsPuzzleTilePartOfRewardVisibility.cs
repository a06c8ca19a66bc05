/*
 * Shows the element only when the bound reward is a puzzle-tile reward for the same tile id as the
 * bound puzzle tile. Any other reward type hides it.
 */
using TordeRel;
using System.Collections;

public class IsPuzzleTilePartOfRewardVisibility : Visibility
{
	[Injected] private IBinding<PuzzleTileInfo> puzzleTileBinding;
	[Injected] private IBinding<Reward> rewardBinding;

    protected override IEnumerable AwakeEx()
    {
        yield return (WaitAll(base.AwakeEx(), base.GetService<IBinding<PuzzleTileInfo>>(ref this.puzzleTileBinding), base.GetService<IBinding<Reward>>(ref this.rewardBinding)));
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        // Until both bindings are bound, visibility keeps its previous state.
        if(!rewardBinding.IsBound || !puzzleTileBinding.IsBound)
        {
            return;
        }

		if(rewardBinding.Data.GetRewardType() != Reward.RewardType.PuzzleTile)
		{
			SetVisible(false);
			return;
		}

	    // The cast relies on the type check above: a PuzzleTile reward carries a
	    // PuzzleTileRewardConfigEntry as its config.
	    var entry = (PuzzleTileRewardConfigEntry) rewardBinding.Data.config;
	    SetVisible(puzzleTileBinding.Data.tileId == entry.tileId);
    }
}
