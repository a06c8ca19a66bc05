/*
 * Shows one field of a bound TargetInfo in a TextMeshPro label, with the field chosen by toSet.
 * AwakeEx collects the label and the binding and localizer services, and OnServiceChanged then
 * refreshes whatever has changed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TordeRel;
using TMPro;

public class LevelInfoSetter : InitializationBehaviour
{
	public enum TargetInfoToSet { ID, TARGETINFO, NAME, TITLE }
	public TargetInfoToSet toSet = TargetInfoToSet.TITLE;

	private IBinding<TargetInfo> binding;
	private Localizer localizer;
	TextMeshProUGUI text;
	string levelNameTemplate;

	protected override IEnumerable AwakeEx()
	{
		text = GetComponent<TextMeshProUGUI>();

		yield return WaitAll(
			base.AwakeEx(),
			GetService(ref binding),
			GetService(ref localizer)
		);
	}

	protected override void OnServiceChanged()
	{
		if (HasChanged(localizer))
		{
			// This runs before the binding check, so the TITLE case below uses the current
			// localized template when both services change together.
			levelNameTemplate = localizer.Text("LC_LevelName"); 
		}

		if (HasChanged(binding) && binding.Data != null)
		{
			switch (toSet)
			{
				case TargetInfoToSet.ID:
					text.text = binding.Data.assignedIdAtMap.ToString();
					break;
				case TargetInfoToSet.TARGETINFO:
					text.text = binding.Data.targetInfo;
					break;
				case TargetInfoToSet.NAME:
					text.text = binding.Data.name;
					break;
				case TargetInfoToSet.TITLE:
					if (binding.Data is LevelTargetInfo)
					{
						// With a template "Level {number}" and index 4, this shows "Level 4";
						// non-level data leaves the label as it is.
						text.text = levelNameTemplate.Replace("{number}", ((LevelTargetInfo)binding.Data).index.ToString());
					}
					break;
			}
		}	
	}
}
