/*
 * Shows this object only while a bound treasure reports itself complete.
 */
using TordeRel;
using System.Collections;

public class TreasureCompleteVisibility : Visibility
{
    IBinding<Treasure> binding;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(
            base.AwakeEx(),
            GetService(out binding));
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        // Evaluated on every service change, not just on binding changes. A null treasure hides
        // it.
        SetVisible(binding.Data != null && binding.Data.IsComplete());
    }
}
