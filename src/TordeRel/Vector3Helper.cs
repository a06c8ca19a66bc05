using UnityEngine;

namespace TordeRel
{
    public static class Vector3Helper
    {
        /// <summary>The x and y of a position, dropping z (the depth of the 2D game).</summary>
        public static Vector2 XY(this Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }
    }
}
