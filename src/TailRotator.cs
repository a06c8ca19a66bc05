/*
 * Each frame, points this object's up axis along the rigidbody's velocity, so it faces the
 * direction of travel.
 */
using UnityEngine;
using TordeRel;
using System.Collections;

public class TailRotator : InitializationBehaviour {
	private Rigidbody2D _rigidbody;
	private Transform _transform;

	protected override IEnumerable AwakeEx() {
		_transform = GetComponent<Transform>();

		return WaitAll( base.AwakeEx(), GetService(out _rigidbody));
	}
	private void Update() {
		Vector2 velocity = _rigidbody.velocity;
		float speed = velocity.magnitude;

		// At zero speed there is no direction, so the last heading is kept.
		if (speed == 0f) {
			return;
		}

		Vector2 dir = velocity.normalized;

		_transform.up = dir;
	}
}
