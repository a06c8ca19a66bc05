/*
 * Records the object's start position and rotation after base initialization and writes them back
 * on level reset. It calls SetKinematicResetVelocities with true on reset, finish and death, and
 * with false when play starts or resumes.
 */
using UnityEngine;
using System.Collections;
using TordeRel;

public class RigidComponentStarter : LevelStateListeningInitializationBehaviour {

	private Vector3 startpos;
	private Vector3 startrot;

	private Rigidbody2D rb;
	
	protected override IEnumerable AwakeEx () {
		yield return WaitAll (base.AwakeEx());
		// Captured once, after base initialization, so every reset returns the object to the same
		// world pose.
		startpos = transform.position;
		startrot = transform.eulerAngles;

		rb = GetComponent<Rigidbody2D> ();
	}
	
	public override void OnLevelReset() {
		rb.SetKinematicResetVelocities (true);
		transform.position = startpos;
		transform.eulerAngles = startrot;
	}
	
	public override void OnLevelStartOrResume() {
		rb.SetKinematicResetVelocities (false);
	}
	
	public override void OnCharacterReachesFinish(){
		rb.SetKinematicResetVelocities (true);
	}
	
	public override void OnCharacterDies() {
		rb.SetKinematicResetVelocities (true);
	}
}
