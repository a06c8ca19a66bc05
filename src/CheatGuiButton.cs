/*
 * Button that turns the cheat GUI on when clicked only if the Cheat service allows it, and
 * otherwise turns it off.
 */
using System.Collections;
using TordeRel;
using TordeRel.CheatGui;

public class CheatGuiButton : CSButton
{
    private CheatGui cheatGui;
    private Cheat cheat;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), GetService(out cheatGui), GetService(out cheat));
    }

    protected override void OnClicked()
    {
        cheatGui.enabled = cheat.allowGui;
    }
}
