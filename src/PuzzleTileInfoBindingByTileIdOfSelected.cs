/*
 * Publishes the tile info with this id from the selected puzzle, and looks it up again only when
 * the puzzle binding reports a change.
 */
using UnityEngine;
using System.Collections;
using TordeRel;

public class PuzzleTileInfoBindingByTileIdOfSelected : RootBinding<PuzzleTileInfo>
{
    /// <summary>
    /// The tile to look up. It is -1 unless set per instance.
    /// </summary>
    public int id = -1;

    [Injected]
    IBinding<PuzzleTreasure> puzzleBinding;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(
            base.AwakeEx(),
            GetService(out puzzleBinding));
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        if(HasChanged(puzzleBinding))
        {
            // If the puzzle or the tile is missing, an error is logged and SetImmediate is
            // skipped, so the previously published tile stays.
            if(puzzleBinding.Data == null)
            {
                Debug.LogError("Selected Puzzle is null!", this);
                return;
            }

            var tile = puzzleBinding.Data.GetPuzzleTileInfo(id);

            if(tile == null)
            {
                Debug.LogError($"Tile {id} not found in Puzzle {puzzleBinding.Data.puzzleId}", this);
                return;
            }

            SetImmediate(tile);
        }
    }
}
