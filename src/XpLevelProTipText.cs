/*
 * Shows a localized text for the player-level manager, filling the {number} placeholder with the
 * jellies needed for the next level and {level} with the next level number.
 */
using TordeRel;
using System;
using UnityEngine;

public class XpLevelProTipText : UIText<PlayerLevelManager>
{
    private Localizer localizer;

    [SerializeField]
    private string key;

    protected override System.Collections.IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), GetService(ref localizer));
    }

    protected override string GetText(PlayerLevelManager playerLevelManager)
    {
        String text = localizer.Text(this.key);

        int target = playerLevelManager.GetMaxNeededJelliesForNextLevel();
        text = text.Replace("{number}", target.ToString());

        // Current level plus one, so a player at level 3 sees 4.
        int level = playerLevelManager.GetPlayerLevel()+1;
        text = text.Replace("{level}", level.ToString());

        return text;
    }
}
