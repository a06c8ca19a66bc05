/*
 * Builds a localized line from the text stored under key. It fills {jellies} with the jellies
 * still needed and {level} with the player level plus one.
 */
using System.Collections;
using TordeRel;
using UnityEngine;
using UnityEngine.UI;

public class PlayerLevelInfoText : UIText<PlayerLevelManager>
{
	[SerializeField] private string key;

	private Localizer localizer;

	private const string jelliesToken = "{jellies}";
	private const string levelToken = "{level}";

	protected override IEnumerable AwakeEx()
	{
		yield return InitializationBehaviour.WaitAll(base.AwakeEx(),
			GetService(ref localizer));
	}

	protected override string GetText(PlayerLevelManager playerLevelManager)
	{
		string text = localizer.Text(key);
		// With a maximum of 30 and 12 collected, this gives 18.
		int jelliesLeft =
			playerLevelManager.GetMaxNeededJelliesForNextLevel() - playerLevelManager.GetCollectedJelliesThisLevel();
		text = text.Replace(jelliesToken, jelliesLeft.ToString());

		// One is added, so a player level of 0 is shown as 1.
		int currentLevel = playerLevelManager.GetPlayerLevel() + 1;
		text = text.Replace(levelToken, currentLevel.ToString());

		return text;
	}
}
