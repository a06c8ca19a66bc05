/*
 * Marks this PuzzleTreasure root binding changed whenever the puzzle manager service is reported
 * changed, in addition to the base handling.
 */
using TordeRel;
using System.Collections;

public class PuzzleTreasureRootBinding : RootBinding<PuzzleTreasure>
{
    PuzzleManager puzzleManager;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), GetService(ref puzzleManager));
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        if (HasChanged(puzzleManager))
        {
            SetChanged();
        }
    }
}
