/*
 * Clicking this button opens the gamers network's achievements display.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class AchievementsButton : CSButton
{
	protected override void OnClicked()
	{
		TordeRel.GamersNetwork.GamersNetwork.ShowAchievements();
	}
}
