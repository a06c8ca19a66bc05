/*
 * Shows its object only when the bound puzzle reports the hint for the bound tile's id as
 * unlocked.
 */
using TordeRel;

public class IsHintUnlockedVisibility : Visibility
{
	[Injected]
	private IBinding<PuzzleTreasure> puzzleBinding; 
	[Injected]
	private IBinding<PuzzleTileInfo> puzzleTileInfoBinding;

	protected override System.Collections.IEnumerable AwakeEx()
	{
		return WaitAll(base.AwakeEx(), GetService(ref puzzleBinding), GetService(ref puzzleTileInfoBinding));
	}

	protected override void OnServiceChanged()
	{
		// Both bindings are needed, the puzzle for the check and the tile info for its id, so
		// either being unbound hides the object.
		if (!puzzleBinding.IsBound || !puzzleTileInfoBinding.IsBound)
		{
			SetVisible(false);
			return;
		}

		SetVisible(puzzleBinding.Data.IsTileHintUnlocked(puzzleTileInfoBinding.Data.tileId));
	}
}
