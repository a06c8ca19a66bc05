/*
 * Each physics step, moves this Rigidbody2D to the character's position plus the shared jump
 * vector and rotates it by that vector's angle minus 90.
 */
using TordeRel;
using TordeRel.Math;
using UnityEngine;
using System.Collections;

public class PositionAndRotateOverCharacter : InitializationBehaviour
{
    private CharacterPhysics charPhysics;
    private Rigidbody2D rb;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), GetService(out charPhysics));
        rb = GetComponent<Rigidbody2D>();
    }

    private void FixedUpdate ()
    {
        rb.MovePosition(charPhysics.transform.position.XY() + CharacterPhysics.jumpVector*1f);
        rb.MoveRotation(CharacterPhysics.jumpVector.Angle() - 90);
    }
}
