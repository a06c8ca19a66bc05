/*
 * Drives the character's visual squash and its impact animation from CharacterPhysics events.
 * While squash points arrive, the Animator is disabled and the transform is scaled and placed by
 * code. A null list signals the end of the squash and starts a reset one fixed step later. The
 * shared resetCo reference makes a new squash cancel a pending reset, and keeps more than one
 * reset from being started.
 */
using UnityEngine;
using System.Collections;
using TordeRel.Coroutines.CustomCoroutines;
using System.Collections.Generic;
using System.Linq;

public class SquashAndStretchAnimator : LevelStateListeningInitializationBehaviour {
	private CharacterPhysics charPhysics;
	private Animator animator;
	private CoroutineEx resetCo;

	protected override IEnumerable AwakeEx() {
		yield return WaitAll(base.AwakeEx(), GetService(out charPhysics));

		animator = GetComponent<Animator>();
		charPhysics.OnHardImpact += OnContactMade;
		charPhysics.OnCharacterSquashing += OnCharacterSquashing;
	}

	/// <summary>
	/// The null check covers destruction before AwakeEx resolved the service, when no handlers were
	/// attached.
	/// </summary>
	protected override void OnDestroyEx() {
		if (charPhysics != null) {
			charPhysics.OnHardImpact -= OnContactMade;
			charPhysics.OnCharacterSquashing -= OnCharacterSquashing;
		}
		base.OnDestroyEx ();
	}

	public override void OnLevelReset() {
		base.OnLevelReset();
		transform.localScale = Vector3.one;
		transform.localPosition = Vector3.zero;
		resetCo = null;
	}

	private void OnCharacterSquashing(List<SquashingVec> points) {
		if (points == null) {
			if (resetCo == null) {
				resetCo = StartCoroutine(ResetCharacterSquash());
			}
			return;
		}

		if (resetCo != null) {
			resetCo.Stop();
			resetCo = null;
		}
		animator.enabled = false;
		// With no contact surface, the Animator stays disabled and the transform is left as it
		// was.
		if (!charPhysics.ConnectedTo.HasValue) {
			return;
		}

		float squashDis = points.Sum(x => x.squashDistance);

		transform.rotation = Quaternion.LookRotation(transform.forward, charPhysics.ConnectedTo.Value.normal);
		// With radius 0.5, a total squash of 0.2 gives scale 0.2 and localScale (1.1, 0.8), so the
		// width grows by half of what the height loses.
		float scale = squashDis / (charPhysics.characterCollider.radius*2f);
		transform.localScale = new Vector3 (1f + scale/2f, 1f - scale, transform.localScale.z);
		// This places the sprite along the first point's normal, half the gap between the first
		// two points. It requires at least two points.
		transform.position = points[0].otherCollisionPoint + points[0].collisionNormal * (Vector2.Distance(points[0].otherCollisionPoint,points[1].otherCollisionPoint)/2f);
	}

	private IEnumerable ResetCharacterSquash() {
		yield return new WaitForFixedUpdate();
		transform.localScale = Vector3.one;
		transform.localPosition = Vector3.zero;
		animator.enabled = true;
		resetCo = null;
	}

	private void OnContactMade(CollisionInfo coll, float force) {
		// During a squash, only the Animator is turned off, so the contact animation does not
		// override the scale set by code.
		if (!charPhysics.squashing) {
			animator.enabled = true;
			transform.rotation = Quaternion.LookRotation(transform.forward, coll.normal);
			animator.SetTrigger("ContactMade");
		}
		else {
			animator.enabled = false;
		}
	}
}
