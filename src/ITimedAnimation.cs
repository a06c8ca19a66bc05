/*
 * Supplies a curve, start offset and speed factor, and unregisters rigidbodies.
 */
using UnityEngine;

public interface ITimedAnimation
{
    AnimationCurve getAnimationCurve();

    float getStartTimeOffset();

    float getAnimationSpeedFactor();

    void UnregisterFromAnimation(Rigidbody2D rb);
}
