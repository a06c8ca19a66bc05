/*
 * Extends the vanish animator so that every Collider2D on this object and its children is switched
 * off while the animation runs and on again when it finishes. The colliders are also switched on
 * when the level state manager reports a reset or a reset from a checkpoint, so a reset during a
 * vanish does not leave them off.
 */
using TordeRel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class VanishVisibilityAnimatorDeactivateAllColliders : VanishVisibilityAnimator
{
	LevelStateManager levelStateManager;

	List<Collider2D> colls = new List<Collider2D>();

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(), GetService(ref levelStateManager));
		this.levelStateManager.StateChanged += this.LevelStateManager_StateChanged;
	}

	protected override void OnDestroyEx()
	{
		this.levelStateManager.StateChanged -= this.LevelStateManager_StateChanged;
	}

	void LevelStateManager_StateChanged(LevelStateManager.LevelState state)
	{
		if (state == LevelStateManager.LevelState.Reset || state == LevelStateManager.LevelState.ResetFromCheckpoint)
		{
			this.setColliders(true);
		}
	}

	public override void StartAnimation()
	{
		// The colliders are disabled before the base animation starts, so nothing collides with
		// the object while it vanishes.
		setColliders(false);

		base.StartAnimation();
	}

	public override void OnAnimationFinished()
	{
		base.OnAnimationFinished();
		setColliders(true);
	}

	public void setColliders(bool enabled)
	{
		// The list is gathered again on each call, inactive children included, so colliders added
		// since the last call are covered too.
		colls = GetComponentsInChildren<Collider2D>(true).ToList();
		for (int i = 0; i < colls.Count; i++)
		{
			colls[i].enabled = enabled;
		}
	}
}
