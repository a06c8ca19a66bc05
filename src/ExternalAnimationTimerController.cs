/*
 * Drives a shared set of animation timers: each timer registers once, and subclasses start, stop,
 * reset or reverse them all together. After initialization it computes the time at which the
 * longest animation curve ends. On each frame while the level is playing, once the first timer
 * reaches that time, it resets or stops every timer depending on controlType. A result of -1 turns
 * this end handling off.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TordeRel;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Events;

public class ExternalAnimationTimerController : LevelStateListeningInitializationBehaviour,
	IExternalAnimationTimerController {
	public enum RunType {
		OnceAndResetOnEndOfAnim,
		OnceAndClampOnEndOfAnim,
		AsLongAsOnResetOnEnd,
		AsLongAsOnLeaveOnEnd,
		AsLongAsOnReverseOnEnd,
	}

	#region LevelData
	[SerializeFieldWithLevel(0)] public RunType controlType = RunType.OnceAndClampOnEndOfAnim;
	#endregion

	private List<AnimationTimer> timers = new List<AnimationTimer>();
	private float resetTime;

	override protected IEnumerable AwakeEx() {
		yield return base.AwakeEx();
		// Only timers registered by the time base initialization finishes count toward this end
		// time.
		this.resetTime = GetLongestTimerCurveTime();
	}

	void Update() {
		if (levelStateManager.State == LevelStateManager.LevelState.Playing) {
			// Only the first registered timer's time is compared. With no timers, GetTimerTime
			// gives -1, which never reaches a non-negative end time.
			if (this.resetTime > -1 && GetTimerTime() >= this.resetTime) {
				switch (controlType) {
					case RunType.OnceAndResetOnEndOfAnim:
						ResetAnimations();
						break;
					case RunType.OnceAndClampOnEndOfAnim:
					case RunType.AsLongAsOnResetOnEnd:
					case RunType.AsLongAsOnLeaveOnEnd:
					case RunType.AsLongAsOnReverseOnEnd:
						StopAnimations();
						break;
				}
			}
		}
	}

	#region Interface Implementation: IExternalAnimationTimerController

	public void RegisterAnimationTimer (AnimationTimer timer) {
		if (!timers.Contains(timer)) {
			timers.Add(timer);
		}
	}

	#endregion

	#region Animation Functions
	public virtual void StartAnimations() {
		this.timers.ForEach(x => x.StartAnim());
	}

	virtual protected void ResetAnimations() {
		this.timers.ForEach(x => x.ResetAnim());
	}

	virtual protected void ReverseAnimations() {
		this.timers.ForEach(x => x.ReverseAnim());
	}

	virtual protected void StopAnimations() {
		this.timers.ForEach(x => x.StopAnim());
	}

	protected float GetTimerTime() {
		return (this.timers == null || this.timers.Count == 0) ? -1 : this.timers[0].curTime;
	}

	protected float GetLongestTimerCurveTime() {
		var timedAnimations = this.timers.Select(x => x.GetComponent<ITimedAnimation>()).Where(x => x != null).ToList();
		float longestTime = 0.0f;
		for (int i = 0; i < timedAnimations.Count; i++) {
			var curve = timedAnimations[i].getAnimationCurve();
			//curve returns null for non animation tweens.
			if (curve == null) {
				continue;
			}
			//PingPong or Loop result in wrong animation times, so no end time is used at all.
			if (curve.postWrapMode != WrapMode.ClampForever && curve.postWrapMode != WrapMode.Once) {
				// One looping curve makes the whole result -1, even if earlier curves already set
				// a time.
				return -1;
			}
			// Example: a last key at 2.0, a speed factor of 2 and a start offset of 0.25 give 2.0
			// / 2 - 0.25 = 0.75.
			var time = (curve.keys[curve.keys.Length - 1].time/timedAnimations[i].getAnimationSpeedFactor()) - timedAnimations[i].getStartTimeOffset();
			longestTime = time > longestTime ? time : longestTime;
		}
		return longestTime;
	}
	#endregion
}
