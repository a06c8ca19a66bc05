// Stand-in for Unity's 2D colliders and PlatformEffector2D: local shapes placed in the world by their transform, with the distance tests the stand-in physics uses.
using System;
using System.Linq;

namespace UnityEngine
{
    /// <summary>How a collider's surface answers a contact: a bounciness of 1 sends a body back as fast as it came.</summary>
    public class PhysicsMaterial2D : Object
    {
        public float bounciness { get; set; }
    }

    public class Collider2D : Behaviour
    {
        private static int count;
        /// <summary>Orders the colliders of a contact pair.</summary>
        [NonSerialized] internal readonly int id = ++count;
        /// <summary>The world shape and rigidbody in the current physics step or query.</summary>
        [NonSerialized] internal Shape shape;
        [NonSerialized] internal Rigidbody2D body;

        public Collider2D() { Physics2D.made.Add(this); }

        public bool isTrigger { get; set; }
        public PhysicsMaterial2D sharedMaterial { get; set; }
        public bool usedByEffector { get; set; }
        public Vector2 offset { get; set; }

        [NonSerialized] private Shape made;
        [NonSerialized] private (Vector3, Quaternion, Vector3, Vector2, object) madeFrom;

        /// <summary>The shape in world space (transform position, rotation and lossy scale), or null when it has none; made again only when these or the local shape change.</summary>
        internal Shape WorldShape()
        {
            var t = transform;
            var from = (t.position, t.rotation, t.lossyScale, offset, LocalShape());
            if (made == null || !from.Equals(madeFrom)) { made = MakeShape(); madeFrom = from; }
            return made;
        }

        /// <summary>What the local shape is made of (compared by value or reference).</summary>
        private protected virtual object LocalShape() { return null; }

        internal virtual Shape MakeShape() { return null; }

        /// <summary>The Rigidbody2D on this object or the nearest parent, as Unity attaches colliders to bodies.</summary>
        internal Rigidbody2D FindBody()
        {
            for (var t = transform; t != null; t = t.parent)
                foreach (var c in t.gameObject.components)
                    if (c is Rigidbody2D rb && !rb.destroyed) return rb;
            return null;
        }

        /// <summary>The enabled PlatformEffector2D that makes this collider one-way, if any.</summary>
        internal PlatformEffector2D Effector()
        {
            var effector = usedByEffector ? GetComponent<PlatformEffector2D>() : null;
            return effector != null && effector.enabled ? effector : null;
        }

        private protected Vector2[] ToWorld(Vector2[] points)
        {
            return points.Select(p => (Vector2)transform.TransformPoint(p + offset)).ToArray();
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        private protected override object LocalShape() { return radius; }

        /// <summary>Scaled by the larger of the x and y scales, as Unity does.</summary>
        internal override Shape MakeShape()
        {
            var s = transform.lossyScale;
            return new Shape(transform.TransformPoint(offset), radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)));
        }
    }

    /// <summary>An open line through its points; it has no inside and does not collide with other edges.</summary>
    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points { get; set; } = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };

        private protected override object LocalShape() { return points; }

        internal override Shape MakeShape() { return points.Length < 2 ? null : new Shape(ToWorld(points), false); }
    }

    /// <summary>One closed outline (convex or not) through its points.</summary>
    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points { get; set; } = new Vector2[0];

        private protected override object LocalShape() { return points; }

        internal override Shape MakeShape() { return points.Length < 3 ? null : new Shape(ToWorld(points), true); }
    }

    public class Effector2D : Behaviour
    {
        public bool useColliderMask { get; set; } = true;
    }

    /// <summary>
    /// One-way platform for the colliders on its object that are usedByEffector: a contact takes effect only when, as it
    /// begins, its normal (from the platform to the other collider) is within surfaceArc around the object's up; it then
    /// stays so until it ends. sideArc and useColliderMask are only held (every layer is affected).
    /// </summary>
    public class PlatformEffector2D : Effector2D
    {
        public float surfaceArc { get; set; } = 180f;
        public float sideArc { get; set; }

        /// <summary>Whether a contact whose normal points from the platform to the other collider this way takes effect.</summary>
        internal bool Lets(Vector2 normal)
        {
            Vector2 up = transform.rotation * Vector3.up;
            float cos = Mathf.Clamp(Shape.Dot(normal, up.normalized), -1f, 1f);
            return Mathf.Acos(cos) * Mathf.Rad2Deg <= surfaceArc / 2f + 1e-3f;
        }
    }

    /// <summary>A collider's shape in world space: a circle (points null) or a closed or open line of points.</summary>
    internal sealed class Shape
    {
        public readonly Vector2 center;
        public readonly float radius;
        public readonly Vector2[] points;
        public readonly bool closed;
        public readonly Vector2 min, max;
        /// <summary>1 for counter-clockwise outlines, -1 for clockwise ones.</summary>
        private readonly float winding = 1f;

        public Shape(Vector2 center, float radius)
        {
            this.center = center;
            this.radius = radius;
            min = center - new Vector2(radius, radius);
            max = center + new Vector2(radius, radius);
        }

        public Shape(Vector2[] points, bool closed)
        {
            this.points = points;
            this.closed = closed;
            min = max = points[0];
            float area = 0f;
            for (int i = 0; i < points.Length; i++)
            {
                var p = points[i]; var q = points[(i + 1) % points.Length];
                min = new Vector2(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y));
                max = new Vector2(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y));
                area += p.x * q.y - q.x * p.y;
            }
            if (area < 0f) winding = -1f;
        }

        public static float Dot(Vector2 a, Vector2 b) { return a.x * b.x + a.y * b.y; }

        public bool Near(Shape other, float margin)
        {
            return min.x - margin <= other.max.x && other.min.x - margin <= max.x && min.y - margin <= other.max.y && other.min.y - margin <= max.y;
        }

        /// <summary>
        /// Signed distance from p to the shape (negative inside a circle or closed outline), with the closest point q on
        /// its boundary and the unit normal n there that points out of the shape towards p (away from p when p is inside).
        /// </summary>
        public float Closest(Vector2 p, out Vector2 q, out Vector2 n)
        {
            if (points == null)
            {
                var d = p - center; float m = d.magnitude;
                n = m > 1e-6f ? d / m : Vector2.up;
                q = center + n * radius;
                return m - radius;
            }
            float best = float.MaxValue; q = p; n = Vector2.up;
            bool onBoundary = false;
            int segments = closed ? points.Length : points.Length - 1;
            for (int i = 0; i < segments; i++)
            {
                Vector2 a = points[i], ab = points[(i + 1) % points.Length] - a;
                float len2 = Dot(ab, ab);
                float t = len2 > 0f ? Mathf.Clamp01(Dot(p - a, ab) / len2) : 0f;
                var c = a + ab * t; float dist = (p - c).magnitude;
                if (dist >= best) continue;
                best = dist; q = c;
                onBoundary = dist < 1e-6f;
                var left = new Vector2(-ab.y, ab.x).normalized;
                // On the line itself the side is unknown: take the outward side of an outline, the left side of an edge.
                if (onBoundary) n = closed ? left * -winding : left;
                else if (t > 0f && t < 1f) n = Dot(p - a, left) >= 0f ? left : -left;
                else n = (p - c) / dist;
            }
            if (!closed || onBoundary || !Inside(p)) return best;
            n = -n;
            return -best;
        }

        private bool Inside(Vector2 p)
        {
            bool inside = false;
            for (int i = 0, j = points.Length - 1; i < points.Length; j = i++)
            {
                Vector2 a = points[i], b = points[j];
                if ((a.y > p.y) != (b.y > p.y) && p.x < (b.x - a.x) * (p.y - a.y) / (b.y - a.y) + a.x) inside = !inside;
            }
            return inside;
        }

        /// <summary>
        /// How this shape (A) touches other (B): separation (negative when overlapping), the unit normal from B towards A
        /// and the contact point halfway between the two surfaces. Outlines and edges are tested by their points against
        /// each other; two edges never touch.
        /// </summary>
        public bool Contact(Shape other, out float separation, out Vector2 normal, out Vector2 point)
        {
            Vector2 q;
            if (points == null)
            {
                separation = other.Closest(center, out q, out normal) - radius;
                point = (q + center - normal * radius) / 2f;
                return true;
            }
            if (other.points == null)
            {
                separation = Closest(other.center, out q, out normal) - other.radius;
                point = (q + other.center - normal * other.radius) / 2f;
                normal = -normal;
                return true;
            }
            separation = float.MaxValue; normal = Vector2.up; point = Vector2.zero;
            if (!closed && !other.closed) return false;
            foreach (var v in points)
            {
                float d = other.Closest(v, out q, out var n);
                if (d < separation) { separation = d; normal = n; point = (v + q) / 2f; }
            }
            foreach (var v in other.points)
            {
                float d = Closest(v, out q, out var n);
                if (d < separation) { separation = d; normal = -n; point = (v + q) / 2f; }
            }
            return true;
        }
    }
}
