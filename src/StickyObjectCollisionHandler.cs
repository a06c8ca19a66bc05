/*
 * Sticks the character to sticky-layer surfaces with a FixedJoint2D. On connecting, the body is
 * stopped, rotated to an angle derived from the contact normal and placed one collider radius off
 * the surface. It is then jointed using anchors computed in each body's local space. After a short
 * grace period, each physics step compares the two anchors in world space and releases the joint
 * when they drift apart. A jump also releases the joint and launches the character from rest along
 * a jump vector taken from its rotation.
 */
using UnityEngine;
using System.Collections;
using TordeRel;
using TordeRel.Math;

public class StickyObjectCollisionHandler : AbstractCollisionHandler
{
    int stickyLayer;
    int stickyLayer1;
    int stickyLayer2;

    Vector2 collisionLocalNormal;

    /// <summary>
    /// Found on this GameObject after base initialization. It is reused across attachments, because
    /// DestroyJoint only disables it.
    /// </summary>
    public FixedJoint2D fixedJoint { get; protected set; }

    protected override SurfaceType Surface {
        get { return SurfaceType.Sticky; }
    }

    /// <summary>
    /// Radius of the circle drawn around each anchor. The joint breaks once the anchors are farther
    /// apart than twice this value, that is, when the two circles no longer overlap.
    /// </summary>
    public float ExitCircleRadius = 0.1f;

    public bool drawOwnCircle = true;
    public bool drawConnectedCircle = true;

    protected override IEnumerable AwakeEx()
    {
        stickyLayer = LayerMask.NameToLayer("Sticky");
        stickyLayer1 = LayerMask.NameToLayer("Sticky+1");
        stickyLayer2 = LayerMask.NameToLayer("Sticky+2");

        yield return base.AwakeEx();

        fixedJoint = gameObject.GetComponent<FixedJoint2D>();
    }

    protected override void Jump()
    {
        base.Jump();
        if(InstantiateOnJump != null) {
            // The connected body is still assigned after base.Jump has disabled the joint, so the
            // effect appears at the connected anchor in world space.
            InstantiateOnJump.Instantiate(null, fixedJoint.connectedBody.transform.TransformPoint(fixedJoint.connectedAnchor), Quaternion.LookRotation(Vector3.forward, CharacterPhysics.jumpVector.normalized));
        }
        DestroyJoint();
        LevelAnalytic.Jump();
        Vector2 rigidBodyVelocity;

        Vector2 impulse;

        GetJumpProperties(out rigidBodyVelocity, out impulse);
        charPhysics.RigidBody2D.velocity = rigidBodyVelocity;
        charPhysics.RigidBody2D.angularVelocity = 0;
        charPhysics.RigidBody2D.interpolation = RigidbodyInterpolation2D.Interpolate;

        charPhysics.RigidBody2D.AddForce(impulse, charPhysics.jumpForceMode);
    }


    private void GetJumpProperties(out Vector2 rigidBodyVelocity, out Vector2 impulse)
    {
        // Prior velocity is discarded, so each sticky jump starts from rest.
        rigidBodyVelocity = Vector2.zero;
        impulse = CharacterPhysics.jumpVector.normalized * charPhysics.initialJumpForce;
    }


    public override void CollisionEnterOrStay(CollisionInfo collision)
    {
        if(MayConnect(collision)) {
            if(charPhysics.TryConnectToNewCollider(collision)) {

                charPhysics.RigidBody2D.velocity = Vector2.zero;
                charPhysics.RigidBody2D.rotation = Vector2Helper.Angle(collision.normal.XY()) - 90;
                // Places the center one radius off the surface: contact (2, 0), normal (0, 1) and
                // radius 0.5 give (2, 0.5).
                charPhysics.RigidBody2D.position = collision.position + collision.normal * charPhysics.characterCollider.radius;
                // Derived from the rotation just set rather than from the normal, matching the
                // formula FixedUpdate uses later.
                CharacterPhysics.jumpVector = Quaternion.Euler(0, 0, charPhysics.RigidBody2D.rotation) * Vector2.up;

                fixedJoint.autoConfigureConnectedAnchor = false;
                fixedJoint.dampingRatio = 1;
                // Both anchors mark the same world contact point, each expressed in its own body's
                // local space.
                fixedJoint.anchor = RigidBodyInverseTransformPoint(charPhysics.RigidBody2D, collision.position);
                fixedJoint.connectedAnchor = RigidBodyInverseTransformPoint(collision.incomingBody, collision.position);
                fixedJoint.connectedBody = collision.incomingCollider.GetComponent<Rigidbody2D>();

                if(fixedJoint.connectedBody == null) {
                    fixedJoint.connectedBody = collision.incomingCollider.transform.parent.GetComponentInParent<Rigidbody2D>();

                    if(fixedJoint.connectedBody == null) {
                        Debug.LogError("No Rigidbody2d found!", collision.incomingCollider.gameObject);
                        // Returns before the joint is enabled and before lastCollisionFrameCount
                        // is updated.
                        return;
                    }
                }
                fixedJoint.enabled = true;


                // Starts the grace period checked in FixedUpdate.
                lastCollisionFrameCount = Time.frameCount;
                if(levelStateManager.State == LevelStateManager.LevelState.Playing) {
                    CharacterIngameAnimationStateMachine.State = CharacterIngameAnimationStateMachine.CharacterVisibilityState.Sticky;
                }
            }
        }
    }

    Vector3 RigidBodyInverseTransformPoint(Rigidbody2D rb, Vector2 wPos)
    {
        // Undoes the rigidbody pose. With the body at (1, 1), rotation 90 and scale 1, point (1,
        // 2) becomes offset (0, 1), then (1, 0) after rotating by -90 degrees. Position and
        // rotation come from the rigidbody; scale comes from its Transform.
        wPos -= rb.position;
        wPos = Quaternion.Euler(0, 0, -rb.rotation) * wPos;
        wPos = Vector2.Scale(wPos, new Vector3(1.0f / rb.transform.lossyScale.x, 1.0f / rb.transform.lossyScale.y, 1.0f / rb.transform.lossyScale.z));
        return wPos;
    }

    Vector3 RigidBodyTransformPoint(Rigidbody2D rb, Vector2 lPos)
    {
        // Reverses RigidBodyInverseTransformPoint by scaling, then rotating, then translating.
        lPos = Vector2.Scale(lPos, new Vector3(rb.transform.lossyScale.x, rb.transform.lossyScale.y, rb.transform.lossyScale.z));
        lPos = Quaternion.Euler(0, 0, rb.rotation) * lPos;
        lPos += rb.position;
        return lPos;
    }

    long lastCollisionFrameCount = 0;

    void FixedUpdate()
    {
        // Anchor distance is checked only once Time.frameCount exceeds the attach frame by more
        // than two; if attached on frame 100, checks begin on frame 103.
        if(fixedJoint != null && fixedJoint.enabled && Time.frameCount > lastCollisionFrameCount + 2) {
            if(Vector2.Distance(RigidBodyTransformPoint(charPhysics.RigidBody2D, fixedJoint.anchor).XY(), RigidBodyTransformPoint(fixedJoint.connectedBody, fixedJoint.connectedAnchor).XY()) > ExitCircleRadius * 2) {

                if(levelStateManager.State == LevelStateManager.LevelState.Playing) {
                    CharacterIngameAnimationStateMachine.State = CharacterIngameAnimationStateMachine.CharacterVisibilityState.Normal;
                }
                DestroyJoint();
            }
            else {
                // While held, the jump direction follows the body's rotation, which can change as
                // the joint moves it.
                CharacterPhysics.jumpVector = Quaternion.Euler(0, 0, charPhysics.RigidBody2D.rotation) * Vector2.up;
                if(levelStateManager.State == LevelStateManager.LevelState.Playing) {
                    CharacterIngameAnimationStateMachine.State = CharacterIngameAnimationStateMachine.CharacterVisibilityState.Sticky;
                }
            }
        }
    }

    public override void OnLevelReset()
    {
        base.OnLevelReset();

        DestroyJoint();
    }

    protected void DestroyJoint()
    {
        if(fixedJoint) {
            fixedJoint.enabled = false;
            // Calls the base exit directly, because calling the overridden CollisionExit with
            // force would enter DestroyJoint again, endlessly.
            base.CollisionExit(true);
        }
    }

    public override void CollisionExit(bool force)
    {
        // Exits without force are ignored, so losing physical contact does not release the joint.
        // Release comes from the distance check, a jump, a level reset or a forced exit.
        if (force) {
            DestroyJoint();
        }
    }

    protected override bool ResponsibleForCollisionHandling(CollisionInfo coll)
    {
        return coll.colliderLayer == stickyLayer ||
               coll.colliderLayer == stickyLayer1||
               coll.colliderLayer == stickyLayer2;
    }
    void OnDrawGizmos()
    {
        // The gizmo circles use the Transform pose, not the rigidbody pose that FixedUpdate uses.
        if(fixedJoint != null && fixedJoint.enabled) {
            if(drawOwnCircle) {
                Gizmos.color = Color.blue;
                Gizmos.DrawWireSphere(charPhysics.gameObject.transform.TransformPoint(fixedJoint.anchor), ExitCircleRadius);
            }
            if(drawConnectedCircle) {
                Gizmos.color = Color.red;
                Gizmos.DrawWireSphere(fixedJoint.connectedBody.gameObject.transform.TransformPoint(fixedJoint.connectedAnchor), ExitCircleRadius);
            }
        }
    }
}
