// Stand-in for Unity's 2D physics (value holders): bodies, colliders, joints, effectors, contacts and Physics2D queries (no simulation).
namespace UnityEngine
{
    public enum ForceMode2D { Force = 0, Impulse = 1 }
    public enum RigidbodyInterpolation2D { None = 0, Interpolate = 1, Extrapolate = 2 }
    public enum CollisionDetectionMode2D { Discrete = 0, Continuous = 1 }
    [System.Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7 }
    public enum RigidbodySleepMode2D { NeverSleep = 0, StartAwake = 1, StartAsleep = 2 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public Vector2 position { get; set; }
        public float rotation { get; set; }
        public float angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public RigidbodyInterpolation2D interpolation { get; set; }
        public CollisionDetectionMode2D collisionDetectionMode { get; set; }
        public RigidbodyConstraints2D constraints { get; set; }
        public RigidbodySleepMode2D sleepMode { get; set; } = RigidbodySleepMode2D.StartAwake;
        public bool freezeRotation
        {
            get => (constraints & RigidbodyConstraints2D.FreezeRotation) != 0;
            set => constraints = value ? constraints | RigidbodyConstraints2D.FreezeRotation : constraints & ~RigidbodyConstraints2D.FreezeRotation;
        }
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public float gravityScale { get; set; } = 1f;
        public float mass { get; set; } = 1f;
        // Impulse changes velocity at once; Force is applied as one fixed step's worth of impulse.
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (isKinematic || mass <= 0f) return;
            float scale = mode == ForceMode2D.Impulse ? 1f / mass : Time.fixedDeltaTime / mass;
            velocity = new Vector2(velocity.x + force.x * scale, velocity.y + force.y * scale);
        }
        public void MovePosition(Vector2 position) { this.position = position; }
        public void MoveRotation(float angle) { rotation = angle; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public bool usedByEffector { get; set; }
        public Vector2 offset { get; set; }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
    }

    public class EdgeCollider2D : Collider2D { }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points { get; set; } = new Vector2[0];
    }

    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody { get; set; }
    }

    public class AnchoredJoint2D : Joint2D
    {
        public Vector2 anchor { get; set; }
        public Vector2 connectedAnchor { get; set; }
        public bool autoConfigureConnectedAnchor { get; set; } = true;
    }

    public class FixedJoint2D : AnchoredJoint2D
    {
        public float dampingRatio { get; set; }
    }

    public class HingeJoint2D : AnchoredJoint2D { }

    public class SpringJoint2D : AnchoredJoint2D
    {
        public bool autoConfigureDistance { get; set; } = true;
        public float distance { get; set; } = 1f;
    }

    public class Effector2D : Behaviour
    {
        public bool useColliderMask { get; set; } = true;
    }

    public class PlatformEffector2D : Effector2D
    {
        public float surfaceArc { get; set; } = 180f;
        public float sideArc { get; set; }
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public Collider2D collider { get; set; }
    }

    public class Collision2D
    {
        public ContactPoint2D[] contacts { get; set; } = new ContactPoint2D[0];
        public Collider2D collider { get; set; }
        public Rigidbody2D rigidbody { get; set; }
        public bool enabled { get; set; } = true;
        public GameObject gameObject { get; set; }
    }

    public struct RaycastHit2D
    {
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public Collider2D collider { get; set; }
        public Rigidbody2D rigidbody { get; set; }
    }

    // Queries find nothing until a physics implementation replaces them.
    public static class Physics2D
    {
        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);
        public static int RaycastNonAlloc(Vector2 origin, Vector2 direction, RaycastHit2D[] results, float distance, int layerMask) { return 0; }
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask) { return default(RaycastHit2D); }
        public static bool IsTouching(Collider2D collider1, Collider2D collider2) { return false; }
    }
}
