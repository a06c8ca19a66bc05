/*
 * Holds inspector-edited lists of named prefab collections and named segment settings, and looks
 * either one up by exact name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PatchPalette : MonoBehaviour
{
	public List<PatchCollection> collections = new List<PatchCollection>();
	public List<SegmentSettings> settings = new List<SegmentSettings>();

	public List<GameObject> getCollection(string name)
	{
		// FirstOrDefault takes the first match, so a later entry with a duplicate name is never
		// returned. An unknown name yields null, not an empty list.
		PatchCollection result = collections.FirstOrDefault(x => x.name.Equals(name));

		return result == null ? null : result.patches;
	}

	public SegmentSettings getSettings(string name)
	{
		return settings.FirstOrDefault(x => x.name.Equals(name));
	}
}

[Serializable]
public class PatchCollection
{
	public string name;
	public List<GameObject> patches = new List<GameObject>();
}

[Serializable]
public class SegmentSettings {
	public string name;
	public bool firstAndLastSpecial = false;
	public bool autoScaleToFit = false;

	/// <summary>
	/// The Range attributes only bound the inspector sliders; values set from code are not clamped.
	/// </summary>
	[Range(0.1f, 5f)]
	public float objectsPerUnitOnSpline;

	[Range(0f, 1f)]
	public float RandomPositionOffsetMaxPercent = 0f;
	[Range(-1f, 1f)]
	public float FixedPositionOffset = 0f;

	[Range(0f, 1f)]
	public float RandomScaleMultiplierMaxPercent = 0f;
	[Range(0f, 2f)]
	public float FixedScaleMultiplier;

	[Range(-2f, 2f)]
	public float pivotNormalOffset = 0f;
}
