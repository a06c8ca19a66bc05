/*
 * When clicked, sets the game tracker's minigame entry method to Button, using the tracker
 * obtained during awake.
 */
using System.Collections;

public class SetMinigameButtonEnterMethodButton : CSButton
{
    private GameTracker gameTracker;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), GetService(ref gameTracker));
    }

    protected override void OnClicked()
    {
        gameTracker.minigameEnterMethod = GameTracker.MinigameEnterMethod.Button;
    }
}
