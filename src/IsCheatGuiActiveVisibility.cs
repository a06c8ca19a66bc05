/*
 * Checks every frame and is visible exactly while the cheat GUI component is enabled.
 */
using TordeRel;
using TordeRel.CheatGui;

public class IsCheatGuiActiveVisibility : Visibility
{
    private void Update()
    {
        SetVisible(SingletonMonoBehaviour<CheatGui>.Instance.enabled);
    }
}
