/*
 * Handles ordinary ground layers. The character connects to the surface and its jump direction
 * becomes the contact normal. A jump launches it along that normal while dropping any part of its
 * velocity that points into the surface.
 */
using UnityEngine;
using TordeRel;




public class NormalCollisionHandler : AbstractCollisionHandler
{
    protected override SurfaceType Surface {
        get { return SurfaceType.Normal; }
    }

    public override void CollisionEnterOrStay(CollisionInfo collision)
    {
        if(MayConnect(collision)) {
            charPhysics.TryConnectToNewCollider(collision);
        }
        if(charPhysics.ConnectedTo != null) {
            if(charPhysics.ConnectedTo.Value.incomingCollider == collision.incomingCollider) {
                CharacterIngameAnimationStateMachine.State = CharacterIngameAnimationStateMachine.CharacterVisibilityState.Normal;
                CharacterPhysics.jumpVector = collision.normal;
                charPhysics.EvaluateInput();
            }
        }
    }

    protected override bool ResponsibleForCollisionHandling(CollisionInfo coll)
    {
        return coll.colliderLayer == CharacterPhysics.normalLayer ||
               coll.colliderLayer == CharacterPhysics.normalLayer1 ||
               coll.colliderLayer == CharacterPhysics.normalLayer2;
    }

    protected override void Jump()
    {
        base.Jump();
        LevelAnalytic.Jump();
        Vector2 rigidBodyVelocity;
        Vector2 impulse;

        GetJumpProperties(out rigidBodyVelocity, out impulse);
        charPhysics.RigidBody2D.velocity = rigidBodyVelocity;
        charPhysics.RigidBody2D.AddForce(impulse, charPhysics.jumpForceMode);
        
        // The jump effect uses the contact stored by the base class, with its up axis oriented
        // along that contact's normal.
        if(InstantiateOnJump != null) {
            InstantiateOnJump.Instantiate(null,
                LastCollision.position,
                Quaternion.LookRotation(Vector3.forward,
                LastCollision.normal));
        }
    }

    private void GetJumpProperties(out Vector2 rigidBodyVelocity,out Vector2 impulse)
    {
        rigidBodyVelocity = charPhysics.RigidBody2D.velocity;

        Vector3 comingVelocityDir = new Vector3(CharacterPhysics.jumpVector.x, CharacterPhysics.jumpVector.y);
        Vector3 v = new Vector3(rigidBodyVelocity.x, rigidBodyVelocity.y, 0);
        // This is the velocity projected onto the jump vector; a negative dot product means the
        // character is moving into the surface. For example, normal (0, 1) and velocity (3, -2)
        // give projection (0, -2) and dot -2, so the velocity becomes (3, 0). With velocity (3,
        // 2), nothing is removed.
        Vector3 p = Vector3.Project(v, comingVelocityDir);

        if(Vector3.Dot(comingVelocityDir, p) < 0) {
            rigidBodyVelocity -= new Vector2(p.x, p.y);
        }

        // The impulse always has size initialJumpForce, whatever the length of jumpVector.
        impulse = CharacterPhysics.jumpVector.normalized * charPhysics.initialJumpForce;
    }
}
