/*
 * Handles bouncy-layer surfaces with the full attach-and-jump behavior of NormalCollisionHandler.
 * It differs only in the layer it accepts and in reporting the Bouncy surface type to OnAction
 * listeners.
 */
using UnityEngine;
using System.Collections;
using TordeRel;





public class BouncyCollisionHandler : NormalCollisionHandler
{
    int bouncyLayer;

    protected override SurfaceType Surface {
        get { return SurfaceType.Bouncy; }
    }

    protected override IEnumerable AwakeEx()
    {
        bouncyLayer = LayerMask.NameToLayer("Bouncy");

        return base.AwakeEx();
    }

    protected override bool ResponsibleForCollisionHandling(CollisionInfo coll)
    {
        return coll.colliderLayer == bouncyLayer;
    }
}
