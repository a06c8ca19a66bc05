/*
 * Switches a UI label between the resume and start prompts as level-state callbacks arrive.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasGettingReadyTextSetter : LevelStateListeningInitializationBehaviour
{
	/// <summary>
	/// Assigned in the inspector, and each callback overwrites its text.
	/// </summary>
	public Text text;
	public string startText = "Press to start";
	public string resumeText = "Press to resume";

	public override void OnGamePaused()
	{
		base.OnGamePaused();

		text.text = resumeText;
	}

	public override void OnLevelReset()
	{
		base.OnLevelReset();

		text.text = startText;
	}
}
