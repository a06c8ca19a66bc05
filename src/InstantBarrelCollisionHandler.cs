/*
 * Handles INSTANT barrels: the base barrel logic attaches the character, and this subclass fires
 * it out again in the same call.
 */
using UnityEngine;
using TordeRel;
using Game;






public class InstantBarrelCollisionHandler : BarrelCollisionHandler
{

    protected override SurfaceType Surface {
        get { return SurfaceType.InstantBarrel; }
    }

    public override void CollisionEnterOrStay(CollisionInfo collision)
    {
        base.CollisionEnterOrStay(collision);
        
        if(charPhysics.ConnectedTo != null) {
            if(charPhysics.ConnectedTo.Value.incomingCollider == collision.incomingCollider) {
                // Jump is called directly rather than through the OnJump event, so no OnJump
                // action reaches OnAction listeners for these barrels.
                Jump();
            }
        }

    }

    protected override bool ResponsibleForCollisionHandling(CollisionInfo coll)
    {
        Barrel barrel = coll.incomingCollider.GetComponent<Barrel>();
        return coll.colliderLayer == barrelLayer
            && barrel != null
            && barrel.barrelType == Barrel.BarrelType.INSTANT;
    }
}
