/*
 * Turns a child particle system's emission on while the character is connected to a
 * SlideWall-layer collider, and off otherwise or on level reset. On wall contact, startEmission
 * waits for the end of the frame and starts manageEmissionDirection, which re-aims the up vector
 * every frame while on the wall. It then mirrors this object's local x and enables emission one
 * frame later if the contact still holds.
 */
using TordeRel;
using UnityEngine;
using System.Collections;

public class IsCharacterOnWallParticleEmissionEnabled : LevelStateListeningInitializationBehaviour
{
	private CharacterPhysics charPhysics;
	private SetUpVectorWhenOnWall setUpVec;

	ParticleSystem.EmissionModule emissionModule;
	Vector3 pos;

	int slideWallLayer;
	protected override IEnumerable AwakeEx ()
	{
		slideWallLayer = LayerMask.NameToLayer("SlideWall");
		yield return WaitAll(base.AwakeEx(), GetService(ref charPhysics), GetService(ref setUpVec));

		emissionModule = GetComponentInChildren<ParticleSystem>().emission;

		// The original local y and z are kept in pos, and only x is rewritten when emission
		// starts.
		pos = transform.localPosition;
	}
	protected override void OnServiceChanged ()
	{
		base.OnServiceChanged ();

		if(HasChanged(charPhysics))
		{
			if(charPhysics.ConnectedTo != null && charPhysics.ConnectedTo.Value.colliderLayer == slideWallLayer)
			{
				StartCoroutine(startEmission());

			}else{
				emissionModule.enabled = false;
			}
		}
	}
	IEnumerable startEmission ()
	{
		yield return new WaitForEndOfFrame();
		StartCoroutine(manageEmissionDirection());
		// When jumpVector.x is 0.5 (away to the right), a local x of 0.3 becomes -0.3. Otherwise
		// it becomes +0.3.
		pos.x = CharacterPhysics.jumpVector.x>0? -Mathf.Abs(transform.localPosition.x) : Mathf.Abs(transform.localPosition.x);
		transform.localPosition = pos;
		yield return null;
		// The contact is checked again because it may have ended during the two waits.
		emissionModule.enabled = charPhysics.ConnectedTo != null && charPhysics.ConnectedTo.Value.colliderLayer == slideWallLayer;
	}
	IEnumerable manageEmissionDirection ()
	{
		while(charPhysics.ConnectedTo != null && charPhysics.ConnectedTo.Value.colliderLayer == slideWallLayer)
		{
			if(CharacterPhysics.jumpVector.x > 0)
			{
				// When jumping right, the up vector is rotated 180° while rising and 340° while
				// falling. When jumping left, it is rotated 160° while rising and left unrotated
				// otherwise.
				setUpVec.up = charPhysics.RigidBody2D.velocity.y > 0?  Quaternion.Euler(0, 0, 180) * Vector3.up  : Quaternion.Euler(0, 0, 340)*Vector3.up;
			}
			else{
				setUpVec.up = charPhysics.RigidBody2D.velocity.y > 0? Quaternion.Euler(0, 0, 160)*Vector3.up : Vector3.up;
			}
			yield return null;
		}

	}
	public override void OnLevelReset ()
	{
		base.OnLevelReset ();
		
		emissionModule.enabled = false;
	}
}
