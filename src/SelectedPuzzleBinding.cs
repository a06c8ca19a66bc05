using TordeRel;

/// <summary>
/// The selected treasure as a puzzle; the 'as' cast yields null when it is no puzzle.
/// </summary>
public class SelectedPuzzleBinding : BindingToBinding<Treasure, PuzzleTreasure>
{
	protected override PuzzleTreasure GetData(Treasure source)
	{
		return source as PuzzleTreasure;
	}
}
