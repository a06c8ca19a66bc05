/*
 * On click, marks every unlocked treasure whose unlock is not yet confirmed as confirmed, once
 * AwakeEx has obtained the treasure manager service.
 */
using System.Collections;
using TordeRel;

public class ConfirmPuzzleUnlockButton : CSButton
{
    TreasureManager treasureManager;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), GetService(ref treasureManager));
    }

    protected override void OnClicked()
    {
        foreach (Treasure treasure in treasureManager.treasures)
        {
            if (treasure.IsUnlocked() && !treasure.unlockConfirmed)
            {
                treasure.unlockConfirmed = true;
            }
        }
    }
}
