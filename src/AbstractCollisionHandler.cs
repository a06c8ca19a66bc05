/*
 * Routes the character's physics events to one surface-specific handler and keeps a short lockout
 * against re-attaching to the surface just left. After initialization it subscribes to the jump,
 * enter-or-stay, exit and hard-impact events of CharacterPhysics. Each event is acted on only when
 * the subclass's ResponsibleForCollisionHandling accepts the collision; for jump and exit, that is
 * the currently connected one. A jump records the collider being left and starts a timer in
 * Update, and until the timer runs out MayConnect refuses that collider. OnAction listeners
 * receive the surface type, action, collision and impact for jump, stay and impact events.
 */
using UnityEngine;
using TordeRel;
using System.Collections;
using System;

public abstract class AbstractCollisionHandler : LevelStateListeningInitializationBehaviour, ICollisionHandler
{

    public GameObject InstantiateOnJump;

    protected CharacterPhysics charPhysics;

    public enum SurfaceAction
    {
        OnJump,
        OnImpact,
        OnStay,
    }

    public enum SurfaceType
    {
        Lethal,
        Barrel,
        InstantBarrel,
        Sticky,
        Bouncy,
        Normal,
        Wall
    }
    protected abstract SurfaceType Surface { get; }

    protected abstract bool ResponsibleForCollisionHandling(CollisionInfo coll);

    /// <summary>
    /// Seconds after a jump during which MayConnect rejects the collider stored in
    /// connectedToBeforeLastJump.
    /// </summary>
    public float timeToNextPossibleConnection = 0.1f;
    private float curTimeToNextPossibleConnection;
    private bool connectionTimeout;
    public Collider2D connectedToBeforeLastJump;
    protected CollisionInfo LastCollision
    {
        get;
        private set;
    }

    /// <summary>
    /// The event handlers are attached only after the CharacterPhysics service has been obtained,
    /// because every one of them reads charPhysics.
    /// </summary>
    protected override IEnumerable AwakeEx()
    {
        Poolable.Preload(InstantiateOnJump);

        yield return InitializationBehaviour.WaitAll(
            base.AwakeEx(),
            GetService(out charPhysics)
        );
        charPhysics.OnJump += OnJump;
        charPhysics.OnCollisionEnterOrStay += OnCollisionEnterOrStay;
        charPhysics.OnCollisionExited += OnCollisionExited;
        charPhysics.OnHardImpact += OnHardImpact;
    }

    private void OnJump()
    {
        if(charPhysics.ConnectedTo != null) {
            if(ResponsibleForCollisionHandling(charPhysics.ConnectedTo.Value)) {
                // The action is raised before Jump because Jump clears ConnectedTo.
                CallActionMethod(SurfaceAction.OnJump, charPhysics.ConnectedTo.Value);
                Jump();
            }
        }
    }

    private void OnCollisionEnterOrStay(CollisionInfo coll)
    {
        if(ResponsibleForCollisionHandling(coll)) {
            // Stored before the subclass runs so that later jump code can read this contact's
            // position and normal.
            LastCollision = coll;
            CollisionEnterOrStay(coll);
            CallActionMethod(SurfaceAction.OnStay, coll);
        }
    }

    private void OnCollisionExited(bool force)
    {
        if(charPhysics.ConnectedTo != null) {
            if(ResponsibleForCollisionHandling(charPhysics.ConnectedTo.Value)) {
                CollisionExit(force);
            }
        }
    }

    private void OnHardImpact(CollisionInfo coll, float impact)
    {
        if(ResponsibleForCollisionHandling(coll)) {
            CallActionMethod(SurfaceAction.OnImpact, coll, impact);
        }
    }

    public delegate void JumpPropertiesFunction(out Vector2 rigidBodyVelocity, out Vector2 impulse);

    public Action<SurfaceType, SurfaceAction, CollisionInfo, float> OnAction;
    private void CallActionMethod(SurfaceAction action, CollisionInfo collision, float impact = 0)
    {
        if(OnAction != null) {
            OnAction(Surface, action, collision, impact);
        }
    }


    protected virtual void Update()
    {
        if(connectionTimeout) {
            // Time is counted only while a lockout is active. With a frame time of 0.03 s and the
            // default 0.1 s limit, the sum is 0.09 after three frames and 0.12 after four, so the
            // lockout ends on the fourth frame and the timer restarts at zero.
            curTimeToNextPossibleConnection += Time.deltaTime;

            if(curTimeToNextPossibleConnection > timeToNextPossibleConnection) {
                connectionTimeout = false;
                connectedToBeforeLastJump = null;
                curTimeToNextPossibleConnection = 0f;
            }
        }
    }


    protected bool MayConnect(CollisionInfo collision)
    {
        // Any collider is allowed when no lockout collider is recorded; otherwise only colliders
        // other than the one left by the last jump are allowed.
        return connectedToBeforeLastJump == null || connectedToBeforeLastJump != collision.incomingCollider;
    }

    public virtual void CollisionEnterOrStay(CollisionInfo collision) { }

    public virtual void CollisionExit(bool force)
    {
        charPhysics.ResetConnectedTo();
    }

    public void SetLastCollisionPoint()
    {
        
    }


    /// <summary>
    /// Expects ConnectedTo to be set, as its callers check. Records the collider being left and
    /// starts the lockout, then resets the connection and runs the virtual CollisionExit with force
    /// so a subclass can release its own hold on the surface.
    /// </summary>
    protected virtual void Jump()
    {
        connectionTimeout = true;

        connectedToBeforeLastJump = charPhysics.ConnectedTo.Value.incomingCollider;
        charPhysics.ResetConnectedTo();
        CollisionExit(true);
    }
}
