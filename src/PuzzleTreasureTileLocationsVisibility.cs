/*
 * Shows this object only while the selected treasure is a puzzle whose id is in a configured list,
 * and recomputes this on every service change.
 */
using TordeRel;
using System.Collections;
using System.Collections.Generic;

public class PuzzleTreasureTileLocationsVisibility : Visibility
{
    IBinding<Treasure> treasureBinding;

    /// <summary>
    /// The puzzle ids that make this object visible. An empty list hides it for every puzzle.
    /// </summary>
    public List<int> visibleOnPuzzleIds = new List<int>();

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(
            base.AwakeEx(),
            GetService(out treasureBinding));
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        if(treasureBinding.Data != null && treasureBinding.Data.treasureType == Treasure.TreasureType.Puzzle)
        {
            var puzzleTreasure = treasureBinding.Data as PuzzleTreasure;

            SetVisible(visibleOnPuzzleIds.Contains(puzzleTreasure.puzzleId));
        }
        else
        {
            SetVisible(false);
        }
    }
}
