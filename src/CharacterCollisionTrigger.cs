/*
 * Turns 2D physics contacts between the character's collider and this object's collider into
 * collision and trigger callbacks, which are delivered from Update while the level is Playing. The
 * physics callbacks only set pending flags. Update consumes at most one flag per frame through an
 * else-if chain, with collision checked before trigger. Collision is also inferred when the
 * character physics reports this collider as its connected incoming collider. activeCollision
 * records that case so an exit is raised once the connection ends.
 */
using System;
using UnityEngine;
using TordeRel;

public class CharacterCollisionTrigger : LevelStateListeningInitializationBehaviour
{
	private Action<bool> OnCollision;
	private Action<bool> OnTrigger;

	private CharacterPhysics charPhysics;
	private Collider2D					collider2d;

	bool callCollisionEnter, callCollisionExit;
	bool callTriggerEnter, callTriggerExit;

	bool activeCollision;

	protected override System.Collections.IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(), GetService(out charPhysics));

		collider2d = GetComponent<Collider2D>();
	}

	public override void OnLevelReset()
	{
		base.OnLevelReset();

		callCollisionEnter = false;
		callCollisionExit  = false;
		callTriggerEnter   = false;
		callTriggerExit    = false;

		// Pending flags are cleared so contacts recorded before a reset are not delivered
		// afterwards.
		activeCollision = false;
	}

	void Update()
	{
		if (levelStateManager.State == LevelStateManager.LevelState.Playing)
		{
			// While the character stays connected to this collider, this branch is taken on every
			// frame, so listeners receive true repeatedly, and a pending trigger flag waits until
			// neither collision branch applies.
			if ((callCollisionEnter || 
				(charPhysics.ConnectedTo.HasValue && charPhysics.ConnectedTo.Value.incomingCollider == collider2d)) && 
				OnCollision != null)
			{
				activeCollision = true;
				OnCollision.Invoke(true);
				callCollisionEnter = false;
			}
			else if ((callCollisionExit ||
				(activeCollision &&
				(!charPhysics.ConnectedTo.HasValue ||
				charPhysics.ConnectedTo.Value.incomingCollider != collider2d))) && 
				OnCollision != null)
			{
				activeCollision = false;
				OnCollision.Invoke(false);
				callCollisionExit = false;
			}
			else if (callTriggerEnter)
			{
				OnTrigger.Invoke(true);
				callTriggerEnter = false;
			}
			else if (callTriggerExit)
			{
				OnTrigger.Invoke(false);
				callTriggerExit = false;
			}
		}
	}

	public void AddOnCharacterCollision(Action<bool> onCollision)
	{
		this.OnCollision += onCollision;
	}

	public void AddOnCharacterTrigger(Action<bool> onTrigger)
	{
		this.OnTrigger += onTrigger;
	}

	public void OnCollisionEnter2D(Collision2D coll)
	{
		if (levelStateManager.State == LevelStateManager.LevelState.Playing)
		{
			// Flags are recorded only when a listener exists and the contact is with the
			// character's own collider, which is what lets Update invoke OnTrigger without a null
			// check.
			if (OnCollision != null && coll.collider == charPhysics.characterCollider)
			{
				callCollisionEnter = true;
			}
		}
	}

	public void OnCollisionExit2D(Collision2D coll)
	{
		if (levelStateManager.State == LevelStateManager.LevelState.Playing)
		{
			if (OnCollision != null && coll.collider == charPhysics.characterCollider)
			{
				callCollisionExit = true;
			}
		}
	}

	public void OnTriggerEnter2D(Collider2D coll)
	{
		if (levelStateManager.State == LevelStateManager.LevelState.Playing)
		{
			if (OnTrigger != null && coll == charPhysics.characterCollider)
			{
				callTriggerEnter = true;
			}
		}
	}

	public void OnTriggerExit2D(Collider2D coll)
	{
		if (levelStateManager.State == LevelStateManager.LevelState.Playing)
		{
			if (OnTrigger != null && coll == charPhysics.characterCollider)
			{
				callTriggerExit = true;
			}
		}
	}
}
