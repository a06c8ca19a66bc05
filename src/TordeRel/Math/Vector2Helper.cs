using UnityEngine;

namespace TordeRel.Math
{
    public static class Vector2Helper
    {
        /// <summary>The direction's angle from the x axis, counter-clockwise, in degrees.</summary>
        public static float Angle(this Vector2 direction)
        {
            return Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        }
    }
}
