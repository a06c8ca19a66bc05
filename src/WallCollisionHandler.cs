/*
 * Handles contacts with the three slide-wall layers. While touching a wall it connects the
 * physics, sets the wall animation state, stores a jump direction pointing away from the wall,
 * presses the character into the wall and brakes fast falls. Jump keeps the current velocity or
 * zeroes it, depending on brakeBeforeJump. It then adds the normalized stored direction times
 * initialJumpForce and can spawn an effect at the last contact.
 */
using TordeRel;
using Game.AbilityActions;
using UnityEngine;

public class WallCollisionHandler : AbstractCollisionHandler {

	public bool brakeBeforeJump = false;

	public float maxWallSpeed = 3f;
	public float minJumpAngle = 60f;
	public float wallPressForce = 0.1f;
	public float breakForceMult = 1f;

	protected override SurfaceType Surface { get { return SurfaceType.Wall; } }
	
	public override void CollisionEnterOrStay (CollisionInfo collision)
	{
		if (MayConnect (collision)) {
			// Angular velocity is zeroed only when a new connection is made.
			if (charPhysics.TryConnectToNewCollider (collision))
				charPhysics.RigidBody2D.angularVelocity = 0;

			// The grip logic runs only when the current connection is this contact's collider.
			if (charPhysics.ConnectedTo != null && charPhysics.ConnectedTo.Value.incomingCollider == collision.incomingCollider)
			{
				CharacterIngameAnimationStateMachine.State = CharacterIngameAnimationStateMachine.CharacterVisibilityState.Wall;
				//grip
				CharacterPhysics.jumpVector = new Vector2 (Mathf.Cos(minJumpAngle * Mathf.Deg2Rad)*(collision.normal.x>0?1:-1), Mathf.Sin (minJumpAngle * Mathf.Deg2Rad));
				
				charPhysics.RigidBody2D.AddForce (-collision.normal * wallPressForce);
				
				// This is the excess of total speed, not only of y. At speed 5 with maxWallSpeed 3
				// the excess is 2. While falling, the opposing force is then 2×breakForceMult −
				// gravity.y, which is 11.81 when gravity.y is -9.81 and breakForceMult is 1.
				float verticalVelocity = charPhysics.RigidBody2D.velocity.magnitude - maxWallSpeed;
				if (verticalVelocity > 0) {
					if (charPhysics.RigidBody2D.velocity.y < 0) {
						charPhysics.RigidBody2D.AddForce (charPhysics.RigidBody2D.velocity.normalized * - (verticalVelocity * breakForceMult - Physics2D.gravity.y));
					}
				}
			}
		}
	}

	public override void CollisionExit (bool force)
	{
		base.CollisionExit (force);
	}

	protected override void Jump ()
	{
		base.Jump ();
		
		LevelAnalytic.Jump();

		Vector2 rigidBodyVelocity;
		Vector2 impulse;
		
		GetJumpProperties(out rigidBodyVelocity, out impulse);
		
		charPhysics.RigidBody2D.velocity = rigidBodyVelocity;
		charPhysics.RigidBody2D.AddForce (impulse,charPhysics.jumpForceMode);
		
		if (InstantiateOnJump != null) {
			GameObjectHelper.Instantiate(InstantiateOnJump, null, LastCollision.position, Quaternion.LookRotation(Vector3.forward, LastCollision.normal));
		}
	}

	private void GetJumpProperties (out Vector2 rigidBodyVelocity, out Vector2 impulse)
	{
		rigidBodyVelocity = charPhysics.RigidBody2D.velocity;
		if (brakeBeforeJump) {
			rigidBodyVelocity = Vector2.zero;
		}
		// Normalizing makes the jump strength depend only on initialJumpForce.
		impulse = CharacterPhysics.jumpVector.normalized * charPhysics.initialJumpForce;
	}

	protected override bool ResponsibleForCollisionHandling (CollisionInfo coll)
	{
		return coll.colliderLayer == CharacterPhysics.slideWallLayer || 
			coll.colliderLayer == CharacterPhysics.slideWallLayer1 ||
				coll.colliderLayer == CharacterPhysics.slideWallLayer2;
	}
}
