// Stand-in for Unity's Rigidbody2D and 2D joints: bodies that the stand-in physics (Physics2D.Simulate) moves each fixed step.
using System;

namespace UnityEngine
{
    public enum ForceMode2D { Force = 0, Impulse = 1 }
    public enum RigidbodyInterpolation2D { None = 0, Interpolate = 1, Extrapolate = 2 }
    public enum CollisionDetectionMode2D { Discrete = 0, Continuous = 1 }
    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7 }
    public enum RigidbodySleepMode2D { NeverSleep = 0, StartAwake = 1, StartAsleep = 2 }

    /// <summary>
    /// A dynamic body moves by its velocity, gravity and forces; a kinematic one only by its velocity and by
    /// MovePosition/MoveRotation, applied in the next step. Its pose is its transform's (no interpolation, no sleeping).
    /// </summary>
    public class Rigidbody2D : Component
    {
        // Step state of the stand-in physics; not copied by Instantiate.
        [NonSerialized] internal Vector2 force, from, to;
        [NonSerialized] internal float fromAngle, toAngle;
        [NonSerialized] internal Vector2? moveTo;
        [NonSerialized] internal float? turnTo;
        /// <summary>How fast the body moves in the current step (for kinematic bodies: towards their MovePosition target).</summary>
        [NonSerialized] internal Vector2 stepVelocity;

        public Rigidbody2D() { Physics2D.made.Add(this); }

        public Vector2 velocity { get; set; }

        /// <summary>The world position of the body's transform; setting it moves the transform at once (keeping z).</summary>
        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        /// <summary>The z angle of the body's transform in degrees, 0 to 360 (Unity's is not wrapped).</summary>
        public float rotation
        {
            get { return transform.eulerAngles.z; }
            set { var e = transform.eulerAngles; transform.eulerAngles = new Vector3(e.x, e.y, value); }
        }

        /// <summary>Degrees per second.</summary>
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

        /// <summary>An impulse changes the velocity at once; a force is gathered and applied in the next step. Kinematic bodies ignore both.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (isKinematic) return;
            if (mode == ForceMode2D.Impulse) velocity += force / mass;
            else this.force += force;
        }

        /// <summary>The body gets there in the next physics step, sweeping through it (contacts on the way count).</summary>
        public void MovePosition(Vector2 position) { moveTo = position; }

        public void MoveRotation(float angle) { turnTo = angle; }
    }

    public class Joint2D : Behaviour
    {
        public Joint2D() { Physics2D.made.Add(this); }

        public Rigidbody2D connectedBody { get; set; }
        /// <summary>The connected body the joint was set up with, or null while it is off (stand-in step state).</summary>
        [NonSerialized] internal Rigidbody2D heldBody;
        /// <summary>The bodies' angle difference when the joint took hold (kept by FixedJoint2D).</summary>
        [NonSerialized] internal float referenceAngle;
    }

    public class AnchoredJoint2D : Joint2D
    {
        public Vector2 anchor { get; set; }
        public Vector2 connectedAnchor { get; set; }
        public bool autoConfigureConnectedAnchor { get; set; } = true;
    }

    /// <summary>Holds the two anchors together and the bodies' angle as it was when the joint took hold (rigidly: damping is ignored).</summary>
    public class FixedJoint2D : AnchoredJoint2D
    {
        public float dampingRatio { get; set; }
    }

    /// <summary>Holds the two anchors together; the angle stays free (and, with no torques simulated, unchanged).</summary>
    public class HingeJoint2D : AnchoredJoint2D { }

    /// <summary>Value holder: the stand-in physics does not simulate springs.</summary>
    public class SpringJoint2D : AnchoredJoint2D
    {
        public bool autoConfigureDistance { get; set; } = true;
        public float distance { get; set; } = 1f;
    }
}
