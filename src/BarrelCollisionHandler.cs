/*
 * Handles trigger barrels. On contact the character is made kinematic, snapped to the barrel and
 * held there each physics step, until a jump fires it out along the barrel's up direction, scaled
 * by the barrel's shoot strength.
 */
using UnityEngine;
using System.Collections;
using TordeRel;
using Game;




public class BarrelCollisionHandler : AbstractCollisionHandler
{

    protected Barrel currentBarrel;
    protected int barrelLayer;

    protected override SurfaceType Surface {
        get { return SurfaceType.Barrel; }
    }

    protected override IEnumerable AwakeEx()
    {
        barrelLayer = LayerMask.NameToLayer("Barrel");

        return base.AwakeEx();
    }

    public override void CollisionEnterOrStay(CollisionInfo collision)
    {
        if(MayConnect(collision)) {
            if(charPhysics.TryConnectToNewCollider(collision)) {
                // The Barrel is looked up among the children of the collider's parent, so it may
                // sit on a sibling of the collider's object.
                currentBarrel = charPhysics.ConnectedTo.Value.incomingCollider.transform.parent.GetComponentInChildren<Barrel>();

                charPhysics.RigidBody2D.SetKinematicResetVelocities(true);
                // Making the barrel collider a trigger stops it from physically pushing against
                // the character held inside it.
                collision.incomingCollider.isTrigger = true;
                charPhysics.transform.position = currentBarrel.transform.position;
            }
        }
        if(charPhysics.ConnectedTo != null) {
            if(charPhysics.ConnectedTo.Value.incomingCollider == collision.incomingCollider) {
                CharacterIngameAnimationStateMachine.State = CharacterIngameAnimationStateMachine.CharacterVisibilityState.Barrel;
                // The barrel's rotation applied to up gives its facing; a barrel rotated 90
                // degrees about z yields (-1, 0).
                CharacterPhysics.jumpVector = currentBarrel.transform.rotation * Vector2.up;
            }
        }
    }

    protected override void Jump()
    {
        base.Jump();
        
        // Only TRIGGER barrels are counted, so the INSTANT barrels handled by the subclass add no
        // analytics events here.
        if(currentBarrel.barrelType == Barrel.BarrelType.TRIGGER) {
            LevelAnalytic.Jump();
        }

        CharacterIngameAnimationStateMachine.State = CharacterIngameAnimationStateMachine.CharacterVisibilityState.Jumped;
        CharacterPhysics.jumpVector = currentBarrel.transform.rotation * Vector2.up;

        if(currentBarrel.barrelType == Barrel.BarrelType.TRIGGER) {
            LevelAnalytic.BarrelShoot();
        }
        Vector2 rigidBodyVelocity;
        Vector2 impulse;

        GetJumpProperties(out rigidBodyVelocity, out impulse);
            // Kinematic mode is turned off and the body is placed at the barrel center before the
            // velocity and impulse are applied.
            charPhysics.RigidBody2D.SetKinematicResetVelocities(false);
            charPhysics.RigidBody2D.position = currentBarrel.transform.position;
            charPhysics.RigidBody2D.velocity = rigidBodyVelocity;
            charPhysics.RigidBody2D.AddForce(impulse, charPhysics.jumpForceMode);

        if(InstantiateOnJump != null) {
            InstantiateOnJump.Instantiate(null, currentBarrel.transform.position, currentBarrel.transform.rotation);
        }
        // Clearing the barrel stops FixedUpdate from pulling the character back.
        currentBarrel = null;
    }


    private void GetJumpProperties(out Vector2 rigidBodyVelocity, out Vector2 impulse)
    {
        rigidBodyVelocity = charPhysics.RigidBody2D.velocity;
        // For example, a jump vector of (-1, 0) and a shoot strength of 10 give an impulse of
        // (-10, 0); without a barrel, the impulse stays unit length.
        impulse = CharacterPhysics.jumpVector.normalized;
        if(currentBarrel != null) {
            impulse *= currentBarrel.barrelShootStrength;
        }
    }

    public override void OnLevelReset()
    {
        base.OnLevelReset();

        currentBarrel = null;
    }

    protected void FixedUpdate()
    {
        if(currentBarrel != null) {
            // Follows the barrel each physics step, so a moving barrel carries the character with
            // it.
            charPhysics.RigidBody2D.MovePosition(currentBarrel.transform.position);
        }
    }

    protected override bool ResponsibleForCollisionHandling(CollisionInfo coll)
    {
        // Unlike CollisionEnterOrStay, this requires the Barrel component on the collider's own
        // object.
        Barrel barrel = coll.incomingCollider.GetComponent<Barrel>();
        return coll.colliderLayer == barrelLayer
            && barrel!=null
            && barrel.barrelType == Barrel.BarrelType.TRIGGER;
    }
}
