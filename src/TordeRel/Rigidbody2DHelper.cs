using UnityEngine;

namespace TordeRel
{
    public static class Rigidbody2DHelper
    {
        /// <summary>Switches the body to kinematic or back, and stops it: both velocities become zero.</summary>
        public static void SetKinematicResetVelocities(this Rigidbody2D body, bool isKinematic)
        {
            body.isKinematic = isKinematic;
            body.velocity = Vector2.zero;
            body.angularVelocity = 0f;
        }
    }
}
