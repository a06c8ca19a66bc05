/*
 * Mirrors this object horizontally each frame to face the way the character is heading, taken from
 * the body's x velocity or from the static CharacterPhysics.jumpVector. The facing lives in
 * curLeft and only changes once x passes ±0.001, so values near zero keep the last facing.
 */
using TordeRel;
using UnityEngine;

public class GameObjectFlipByVelocity : InitializationBehaviour
{
    public bool useVelocityInsteadOfJumpVec = false;
    private CharacterPhysics charPhysics;
    public bool curLeft = false;
    
    protected override System.Collections.IEnumerable AwakeEx()
    {
        yield return WaitAll(
            base.AwakeEx(),
            GetService(out charPhysics)
        );
    }


    void Update()
    {
        if (useVelocityInsteadOfJumpVec)
        {
            if (curLeft)
            {
                if (charPhysics.RigidBody2D.velocity.x > 0.001f)
                {
                    curLeft = false;
                }
            }
            else if (!curLeft)
            {
                if (charPhysics.RigidBody2D.velocity.x < -0.001f)
                {
                    curLeft = true;
                }
            }
        }
        else
        {
            // The 0.001 dead zone keeps a vertical or resting vector from flipping the object back
            // and forth.
            if (curLeft && CharacterPhysics.jumpVector.x > 0.001f)
            {
                curLeft = false;
            }
            else if (!curLeft && CharacterPhysics.jumpVector.x < -0.001f)
            {
                curLeft = true;
            }
        }

        if (curLeft)
        {
            transform.localScale = new Vector3(Mathf.Sign(transform.localScale.x) == -1 ? transform.localScale.x : transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
        }
        else
        {
            transform.localScale = new Vector3(Mathf.Sign(transform.localScale.x) == 1 ? transform.localScale.x : transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
        }
    }
}
