/*
 * Sways the object sideways in LateUpdate with a sine wave whose phase advances with distance
 * travelled, so the wobble quickens with rigidbody speed.
 */
using UnityEngine;
using TordeRel;
using System.Collections;

public class TailWobbler : InitializationBehaviour {
	private Rigidbody2D _rigidbody;
	[SerializeField] private float amplitude = 0.2f;
	[SerializeField] private float frequency = 1f;
	[SerializeField] private float scale = 1f;
	private Transform _transform;
	private float distance;

	protected override IEnumerable AwakeEx() {
		_transform = GetComponent<Transform>();

		return WaitAll( base.AwakeEx(), GetService(out _rigidbody));
	}
	private void LateUpdate() {
		Vector2 velocity = _rigidbody.velocity;
		float speed = velocity.magnitude;

		// At rest, the phase stops and the last offset is held.
		if (speed == 0f) {
			return;
		}

		Vector3 myPos = _transform.localPosition;
		// Speed is floored at 1, so slow motion still wobbles. With frequency 1, scale 1 and speed
		// 4, there are four full cycles per second.
		distance += Mathf.Max(1f, speed) * Time.deltaTime * scale;
		myPos.x = Mathf.Sin(Mathf.PI * 2f * frequency * distance) * amplitude;

		_transform.localPosition = myPos;
	}
}
