/*
 * Writes one trophy value into the TextMeshPro text on this object: either the goal's target or
 * the value reached so far. It can tint the text by whether that goal is met, and it is refreshed
 * on every service change once the binding has data.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class SetTrophyText : TordeRel.InitializationBehaviour
{
	public enum TrophyText
	{
		TARGET,
		REACHED
	}

	private TrophyRootBinding binding;

	public bool getSpriteOfLevelStartTrophyState;

	public bool useReachedColorsForTargetText;

	private TextMeshProUGUI text;

	[Tooltip("Only for trophies with multiple goals!")]
	public int trophyInfoIdx;

	public TrophyText trophyText;

	public Color trophyGoalReachedColor = Color.green;

	public Color trophyGoalNotReachedColor = Color.red;

	protected override IEnumerable AwakeEx()
	{
		yield return TordeRel.InitializationBehaviour.WaitAll(base.AwakeEx(), GetService(ref binding));
		// Fetched only after the services are ready, before any update writes to it.
		text = GetComponent<TextMeshProUGUI>();
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();
		if (binding.Data != null)
		{
			switch (trophyText)
			{
			case TrophyText.TARGET:
				text.text = binding.Data.getTrophyTarget(trophyInfoIdx);
				// Target text is tinted only when this option is on; otherwise its color is left
				// as is.
				if (useReachedColorsForTargetText)
				{
					text.color = (binding.Data.GetTrophyGoalReached(trophyInfoIdx) ? trophyGoalReachedColor : trophyGoalNotReachedColor);
				}
				break;
			case TrophyText.REACHED:
				text.text = binding.Data.getCurrentTrophyValue(trophyInfoIdx);
				// The reached value is always tinted, green or red by default.
				text.color = (binding.Data.GetTrophyGoalReached(trophyInfoIdx) ? trophyGoalReachedColor : trophyGoalNotReachedColor);
				break;
			}
		}
	}
}
