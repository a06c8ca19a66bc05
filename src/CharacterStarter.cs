/*
 * Keeps the character's rigidbody kinematic with zeroed velocities until the level starts or
 * resumes, then releases it on the next fixed step. A reset from checkpoint moves the character to
 * the respawn point of the last respawnable checkpoint. It also stores that respawn's
 * restartVector, which is applied once as an impulse on release. A plain reset returns to the
 * position captured at awake and clears the stored vector.
 */
using UnityEngine;
using System.Collections;
using Game;
using TordeRel;

public class CharacterStarter : LevelStateListeningInitializationBehaviour
{
    Rigidbody2D rb;
    Vector3 startPosition;
    Vector2 forceOnResume = Vector2.zero; //jump after checkpoint-respawn
    public float resumeForceMultiplier = 3f;

    protected override IEnumerable AwakeEx()
    {
        rb = GetComponent<Rigidbody2D>();
        rb.SetKinematicResetVelocities(true);
        startPosition = this.transform.position;
        yield return WaitAll(base.AwakeEx(), WaitForServiceAlive<LevelCheckpointHandler>());
    }

    public override void OnCharacterDies()
    {
        rb.SetKinematicResetVelocities(true);
    }

    public override void OnLevelStartOrResume()
    {
        StartCoroutine(AddForceInFixed());
    }

    IEnumerable AddForceInFixed()
    {
        yield return new WaitForFixedUpdate();
        
        if (rb.isKinematic) rb.SetKinematicResetVelocities(false);
        // Example: restartVector (0,-1) with the default multiplier 3 gives an impulse of (0,-3),
        // and the animation state switches to Jumped.
        if (forceOnResume != Vector2.zero)
        {
            Debug.Log("Added force " + (forceOnResume * resumeForceMultiplier));
            rb.AddForce(forceOnResume * resumeForceMultiplier, ForceMode2D.Impulse);
            CharacterIngameAnimationStateMachine.State = CharacterIngameAnimationStateMachine.CharacterVisibilityState.Jumped;
        }
        // Cleared so a later resume without a new checkpoint reset adds no force.
        forceOnResume = Vector2.zero;
    }

    public override void OnLevelReset()
    {
        rb.SetKinematicResetVelocities(true);
        this.transform.position = startPosition;
        forceOnResume = Vector2.zero;
    }

    public override void OnLevelResetFromCheckpoint()
    {
        rb.SetKinematicResetVelocities(true);
        this.transform.position = LevelCheckpointHandler.lastTriggeredRespawnableCheckpoint.respawn.transform.position;
        forceOnResume = LevelCheckpointHandler.lastTriggeredRespawnableCheckpoint.respawn.restartVector;
    }
}
