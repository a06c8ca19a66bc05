/*
 * Quits the application when this button is clicked.
 */
using TordeRel;
using UnityEngine;

public class ExitGameButton : CSButton
{
    protected override void OnClicked()
    {
        Application.Quit();
    }
}
