/*
 * Exposes the treasure manager's SelectedTreasure as a bound value for other components.
 */
using TordeRel;
using System.Collections;

public class SelectedTreasureBinding : Binding<Treasure>
{
    TreasureManager manager;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(
            base.AwakeEx(),
            GetService(out manager));
    }

    protected override Treasure GetData()
    {
        return manager.SelectedTreasure;
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        // Flags a change only when the manager reports one, so consumers then pick up the new
        // selection.
        if(HasChanged(manager)) SetChanged();
    }
}
