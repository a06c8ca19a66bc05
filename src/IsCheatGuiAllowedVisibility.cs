/*
 * Visible while the Cheat service allows the cheat GUI. It is re-evaluated on each service change
 * rather than every frame.
 */
using System.Collections;
using TordeRel;

public class IsCheatGuiAllowedVisibility : Visibility
{
    private Cheat cheat;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), GetService(out cheat));
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        SetVisible(cheat.allowGui);
    }
}
