/*
 * While playing, maps rigidbody speed to trail lifetime, with slow speeds giving long trails and
 * fast ones short. A sharp deceleration starts a ramp that eases the speed used from the pre-drop
 * value to the real one, so the trail does not snap short. On a win, trail time and widths shrink
 * to zero over finLerpTime. A level reset clears the trail and restores the stored widths and
 * time.
 */
using UnityEngine;
using System.Collections;
using TordeRel;

public class TailTrailScaler : LevelStateListeningInitializationBehaviour {
	private Rigidbody2D _rigidbody;

	private TrailRenderer trailRenderer;
	[SerializeField] private float slowTime = 0.4f;
	[SerializeField] private float fastTime = 0.1f;
	[SerializeField] private float slowSpeed;
	[SerializeField] private float fastSpeed = 10f;

	[SerializeField] private float finLerpTime = 3f;
	/// <summary>
	/// A value of -1 means nothing has been captured yet. finTime is captured on the first win
	/// frame and reset to -1 on level reset.
	/// </summary>
	private float trailStartWidth = -1f;
	private float trailEndWidth = -1f;
	private float finTime = -1f;
	private float curWinLerpTime = 0f;

	[SerializeField]
	[Tooltip("Should be negative. If the character decelerates faster than this negative acceleration we begin to lerp.")]
	private float lerpEntryLowerDecelerationThreshold = -30;

	[SerializeField]
	[Tooltip("Should be positive. If the character accelerates faster than this positive acceleration we stop lerping.")]
	private float lerpExitUpperAccelerationThreshold = 30;

	[SerializeField]
	private float lerpDuration = 0.5f;

	private float previousSpeed;
	private bool isLerping;
	private float lerpStartSpeed;
	private float lerpTime;

	protected override IEnumerable AwakeEx() {
		trailRenderer = GetComponent<TrailRenderer>();
		trailStartWidth = trailRenderer.startWidth;
		trailEndWidth = trailRenderer.endWidth;

		yield return WaitAll( base.AwakeEx(), GetService(out _rigidbody));

		// Seeding this keeps the first frame's acceleration from being measured against zero
		// speed.
		previousSpeed = _rigidbody.velocity.magnitude;
	}

	private void Update() {
		if (levelStateManager.State == LevelStateManager.LevelState.Playing) {
			float speed = _rigidbody.velocity.magnitude;

			// Acceleration is change of speed / time that has passed since the last frame
			float accel = (speed - previousSpeed) / Time.deltaTime;

			// A drop from 10 to 9 in 1/60 s gives an acceleration of -60, which is past -30 and
			// starts a ramp.
			if (!isLerping && accel <= lerpEntryLowerDecelerationThreshold) {
				isLerping = true;
				lerpTime = 0f;
				// The ramp starts from the last speed used for the trail, which may itself be
				// smoothed.
				lerpStartSpeed = previousSpeed;
			}

			if (isLerping && accel >= lerpExitUpperAccelerationThreshold) {
				isLerping = false;
			}

			if (isLerping) {
				lerpTime += Time.deltaTime;
				// With lerpDuration 0.5, after 0.25 s the speed shown is halfway between the start
				// speed and the actual one; at 0.5 s it is the actual speed and the ramp ends, so the
				// next hard stop starts a new one.
				speed = Mathf.Lerp(lerpStartSpeed, speed, lerpTime / lerpDuration);
				if (lerpTime >= lerpDuration) isLerping = false;
			}

			// With slowSpeed 0 and fastSpeed 10, a speed of 5 gives alpha 0.5 and a trail time of
			// 0.25. InverseLerp clamps, so any speed above 10 stays at 0.1.
			float alpha = Mathf.InverseLerp(slowSpeed, fastSpeed, speed);
			trailRenderer.time = Mathf.Lerp(slowTime, fastTime, alpha);

			// This stores the smoothed speed, so during a ramp the next acceleration is measured
			// against the value shown, not the raw one.
			previousSpeed = speed;
		}
		else if (levelStateManager.State == LevelStateManager.LevelState.Win) {
			curWinLerpTime += Time.deltaTime;
			// The trail time is captured once, on the first win frame, as the value the fade
			// starts from.
			if (finTime == -1f) {
				finTime = trailRenderer.time;
			}
			// Lerp clamps t at 1, so after finLerpTime seconds the trail stays at zero time and
			// width.
			trailRenderer.time = Mathf.Lerp(finTime, 0f, curWinLerpTime / finLerpTime);
			trailRenderer.startWidth = Mathf.Lerp(trailStartWidth, 0f, curWinLerpTime / finLerpTime);
			trailRenderer.endWidth = Mathf.Lerp(trailEndWidth, 0f, curWinLerpTime / finLerpTime);
		}
	}
	public override void OnLevelReset() {
		base.OnLevelReset();
		// Clearing drops old points so no trail stretches across the reset jump.
		trailRenderer.Clear();
		trailRenderer.startWidth = trailStartWidth;
		trailRenderer.endWidth = trailEndWidth;
		trailRenderer.time = finTime;
		curWinLerpTime = 0f;
		// This re-arms the capture for the next win.
		finTime = -1f;
	}
}
