/*
 * Starts every registered timer when a character collides with any child collider. On leaving, the
 * AsLongAs run types reset, stop or reverse the timers, while the Once types ignore it and rely on
 * the end-of-animation handling.
 */
using TordeRel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[SerializeWithLevel]
public class StartAnimationTimerOnCollision : ExternalAnimationTimerController {

	override protected IEnumerable AwakeEx() {
		yield return base.AwakeEx();
		IColliderCreator[] collCreators = this.GetComponentsInChildren<IColliderCreator>(true);
		// Each collider creator must finish initializing so that its colliders are found below.
		foreach (int i in Enumerable.Range(0, collCreators.Length)) {
			//wait until CollisionCreator is also initialized.
			yield return WaitForServiceSync((SyncInitializationBehaviour)collCreators[i]);
		}
		var colliders = this.GetComponentsInChildren<Collider2D>(true).ToList();
		colliders.ForEach(x => x.gameObject.AddComponent<CharacterCollisionTrigger>().AddOnCharacterCollision((collided) => {
			if (collided) {
				this.StartAnimations();
			}
			else {
				switch (controlType) {
					case RunType.AsLongAsOnResetOnEnd:
						this.ResetAnimations();
						break;
					case RunType.AsLongAsOnLeaveOnEnd:
						this.StopAnimations();
						break;
					case RunType.AsLongAsOnReverseOnEnd:
						this.ReverseAnimations();
						break;
				}
			}
		}));
	}
}
