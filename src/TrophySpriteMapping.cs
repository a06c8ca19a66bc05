using UnityEngine;

/// <summary>
/// Associates a trophy type with a visible representation.
/// </summary>
[System.Serializable]
public class TrophySpriteMapping {	
	/// <summary>
	/// One entry per trophy type; TrophyManager takes the first match.
	/// </summary>
	public ATrophy.TrophyType trophyType;
	public GameObject gatheredPrefab;
	public GameObject ungatheredPrefab;
}
