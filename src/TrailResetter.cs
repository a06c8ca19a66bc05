/*
 * Clears the attached trail on level reset. ResetTrail is public for callers, and does nothing if
 * no TrailRenderer was found.
 */
using UnityEngine;
using System.Collections;

public class TrailResetter : LevelStateListeningInitializationBehaviour {
	private TrailRenderer trailRenderer;

	protected override IEnumerable AwakeEx() {
		trailRenderer = GetComponent<TrailRenderer>();
		return base.AwakeEx();
	}

	public override void OnLevelReset() {
		base.OnLevelReset();
		ResetTrail();
	}

	public void ResetTrail() {
		if (trailRenderer != null) {
			trailRenderer.Clear();
		}
	}
}
