/*
 * Exposes the puzzle manager's selected tile number as a bound int value.
 */
using TordeRel;
using System.Collections;

public class SelectedPuzzleTileBinding : Binding<int>
{
    PuzzleManager manager;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(
            base.AwakeEx(),
            GetService(out manager));
    }

    protected override int GetData()
    {
        return manager.selectedPuzzleTile;
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        // Marks this binding changed only when the manager changes, so dependents then re-read
        // GetData.
        if(HasChanged(manager)) SetChanged();
    }
}
