/*
 * During the loader's sync step, moves the single Rigidbody2D found in this object's hierarchy up
 * onto this object. It adds a new body here, copies the child body's settings onto it, then
 * destroys the child's body. If the search finds no body or more than one, it logs an error and
 * changes nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TordeRel;
using TordeRel.Coroutines;
using System.Linq;

public class RigidBodyOffset : AGundalfLoadingManagerSyncIniBehaviour {
	
	protected override IEnumerable Sync(CustomCoroutines.SyncMode mode) {
		List<Rigidbody2D> rigids = GetComponentsInChildren<Rigidbody2D> (true).ToList ();
		// The search includes this object itself, so a body already here counts toward the one
		// allowed.
		if (rigids == null || rigids.Count != 1) {
			Debug.LogError ("There must be exactly one child with a RigidBody2D!", gameObject);
			yield break;
		}
		// A body already on this object is where it belongs: there is nothing to move.
		if (rigids [0].gameObject == gameObject) yield break;
		// Only the properties copied below carry over; everything else keeps the values of a
		// freshly added body.
		Rigidbody2D rigid2D = gameObject.AddComponent<Rigidbody2D> ();
		rigid2D.isKinematic = rigids [0].isKinematic;
		rigid2D.interpolation = rigids [0].interpolation;
		rigid2D.sleepMode = rigids [0].sleepMode;
		rigid2D.collisionDetectionMode = rigids [0].collisionDetectionMode;
		rigid2D.mass = rigids [0].mass;
		rigid2D.drag = rigids [0].drag;
		rigid2D.angularDrag = rigids [0].angularDrag;
		rigid2D.gravityScale = rigids [0].gravityScale;
		rigid2D.constraints = rigids [0].constraints;
		
		Destroy (rigids [0]);
	}
}
