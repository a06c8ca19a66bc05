// Stand-in for Unity's 2D physics world: the fixed-step simulation, contacts and their messages, and the Physics2D queries.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public struct ContactPoint2D
    {
        public Vector2 point { get; set; }
        /// <summary>Points from the other collider towards the one receiving the message.</summary>
        public Vector2 normal { get; set; }
        /// <summary>The other collider.</summary>
        public Collider2D collider { get; set; }
    }

    /// <summary>What a collision message tells about the other side: its collider, rigidbody and object.</summary>
    public class Collision2D
    {
        public ContactPoint2D[] contacts { get; set; } = new ContactPoint2D[0];
        public Collider2D collider { get; set; }
        public Rigidbody2D rigidbody { get; set; }
        /// <summary>False when a one-way platform lets the bodies pass through each other.</summary>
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

    /// <summary>
    /// Discrete steps with sub-steps: bodies move, dynamic ones are pushed out of the colliders they overlap along the
    /// contact normal and lose their velocity into them (inelastic, no friction, no rotation from contacts but for a body
    /// turning on its own hinge joint). Colliders
    /// touch while less than ContactOffset apart. Solid contacts need a dynamic body on one side (and none between bodies
    /// held by an enabled joint), trigger contacts a rigidbody on one side. Messages follow each step: Exit for contacts
    /// that ended (also when a collider was disabled, deactivated or destroyed; not when the pair merely stopped
    /// qualifying, e.g. a body turned kinematic or a collider turned trigger), then Enter for new ones and Stay for lasting ones.
    /// </summary>
    public static class Physics2D
    {
        private sealed class Contact
        {
            public Collider2D a, b;
            public Rigidbody2D bodyA, bodyB;
            public bool trigger, enabled;
            public Vector2 point, normal; // normal from b towards a
        }

        /// <summary>Unity's default contact offset: colliders closer than this touch.</summary>
        private const float ContactOffset = 0.01f;
        /// <summary>The farthest a body moves in one sub-step.</summary>
        private const float SubStepTravel = 0.05f;

        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

        private static Dictionary<long, Contact> contacts = new Dictionary<long, Contact>();
        /// <summary>Every collider, body and joint made, live or not (their constructors add them).</summary>
        internal static readonly List<Component> made = new List<Component>();

        /// <summary>The made components of that kind on active objects (forgetting destroyed ones).</summary>
        private static List<T> Live<T>(bool includeInactive = false) where T : Component
        {
            made.RemoveAll(c => c.destroyed);
            return made.OfType<T>().Where(c => includeInactive || c.gameObject.activeInHierarchy).ToList();
        }

        /// <summary>Forgets the contacts and restores the default gravity (player reset).</summary>
        internal static void Clear()
        {
            contacts = new Dictionary<long, Contact>();
            made.Clear();
            gravity = new Vector2(0f, -9.81f);
        }

        /// <summary>
        /// The colliders crossed by the ray, nearest first, up to results' length. Triggers are hit; a ray starting inside a
        /// collider hits it at the origin with the normal against the direction.
        /// </summary>
        public static int RaycastNonAlloc(Vector2 origin, Vector2 direction, RaycastHit2D[] results, float distance, int layerMask)
        {
            var hits = Cast(origin, 0f, direction, distance, layerMask);
            for (int i = 0; i < hits.Count && i < results.Length; i++) results[i] = hits[i].Value;
            return Mathf.Min(hits.Count, results.Length);
        }

        /// <summary>
        /// The first collider the moving circle touches (triggers too), or a hit without collider. A circle that already
        /// touches a collider at the start (as with distance 0) hits it at its closest surface point, with the normal
        /// from that point towards the circle's centre.
        /// </summary>
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            var hits = Cast(origin, radius, direction, distance, layerMask);
            return hits.Count > 0 ? hits[0].Value : default(RaycastHit2D);
        }

        /// <summary>Whether the two colliders touched (as a collision or trigger contact) in the last physics step.</summary>
        public static bool IsTouching(Collider2D collider1, Collider2D collider2)
        {
            return contacts.ContainsKey(Key(collider1, collider2));
        }

        private static long Key(Collider2D a, Collider2D b)
        {
            return a.id < b.id ? ((long)a.id << 32) | (uint)b.id : ((long)b.id << 32) | (uint)a.id;
        }

        private static List<KeyValuePair<float, RaycastHit2D>> Cast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            var dir = direction.normalized;
            if (dir == Vector2.zero || float.IsInfinity(distance)) distance = dir == Vector2.zero ? 0f : 1e5f;
            var end = origin + dir * distance;
            var swept = new Shape(new[] { origin, end }, false);
            var hits = new List<KeyValuePair<float, RaycastHit2D>>();
            foreach (var c in Live<Collider2D>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                var shape = c.WorldShape();
                if (shape == null || !shape.Near(swept, radius + ContactOffset)) continue;
                // Marches along the ray by the distance to the shape (never past its surface), up to a bounded count.
                float t = 0f;
                for (int i = 0; i < 256 && t <= distance; i++)
                {
                    float d = shape.Closest(origin + dir * t, out var q, out var n) - radius;
                    if (d > 1e-4f) { if (dir == Vector2.zero) break; t += d; continue; }
                    var hit = new RaycastHit2D { point = q, normal = n, collider = c, rigidbody = c.FindBody() };
                    if (t == 0f && radius == 0f) { hit.point = origin; hit.normal = -dir; }
                    // A ray reports an edge's normal unturned by its body's rotation, which the game turns itself (CharacterPhysics).
                    if (radius == 0f && c is EdgeCollider2D && hit.rigidbody != null) hit.normal = Quaternion.Euler(0f, 0f, -hit.rigidbody.rotation) * hit.normal;
                    hits.Add(new KeyValuePair<float, RaycastHit2D>(t + d, hit));
                    break;
                }
            }
            return hits.OrderBy(h => h.Key).ToList();
        }

        /// <summary>One fixed step of the world, run by the player after FixedUpdate.</summary>
        internal static void Simulate(float dt)
        {
            var colliders = Live<Collider2D>().Where(c => c.enabled).ToList();
            var bodies = Live<Rigidbody2D>();
            foreach (var c in colliders) { c.body = c.FindBody(); c.shape = c.WorldShape(); }
            colliders.RemoveAll(c => c.shape == null);
            var attached = bodies.ToDictionary(b => b, b => new List<Collider2D>());
            foreach (var c in colliders) if (c.body != null) attached[c.body].Add(c);
            var joints = Live<AnchoredJoint2D>().Where(j => !(j is SpringJoint2D) && j.enabled && j.connectedBody != null && j.connectedBody.gameObject.activeInHierarchy).ToList();
            foreach (var j in Live<Joint2D>(true)) if (!joints.Contains(j)) j.heldBody = null;

            float travel = 0f;
            foreach (var b in bodies)
            {
                b.from = b.position; b.fromAngle = b.rotation;
                if (!b.isKinematic)
                {
                    var v = (b.velocity + (gravity * b.gravityScale + b.force / b.mass) * dt) / (1f + dt * b.drag);
                    if ((b.constraints & RigidbodyConstraints2D.FreezePositionX) != 0) v.x = 0f;
                    if ((b.constraints & RigidbodyConstraints2D.FreezePositionY) != 0) v.y = 0f;
                    b.velocity = v;
                    b.angularVelocity = b.freezeRotation ? 0f : b.angularVelocity / (1f + dt * b.angularDrag);
                }
                b.force = Vector2.zero;
                b.to = b.moveTo ?? b.from + b.velocity * dt;
                b.toAngle = b.turnTo.HasValue ? b.fromAngle + DeltaAngle(b.fromAngle, b.turnTo.Value) : b.fromAngle + b.angularVelocity * dt;
                b.stepVelocity = (b.to - b.from) / dt;
                travel = Mathf.Max(travel, (b.to - b.from).magnitude);
            }
            foreach (var j in joints) Hold(j);

            var pairs = Pairs(colliders, joints);
            var touched = new Dictionary<long, bool>();
            int steps = Mathf.Clamp(Mathf.CeilToInt(travel / SubStepTravel), 1, 20);
            for (int s = 1; s <= steps; s++)
            {
                foreach (var b in bodies)
                {
                    bool driven = b.isKinematic || b.moveTo.HasValue;
                    var pos = driven ? b.from + (b.to - b.from) * ((float)s / steps) : b.position + b.velocity * (dt / steps);
                    bool moved = pos != b.position;
                    if (moved) b.position = pos;
                    if (b.toAngle != b.fromAngle) { b.rotation = b.fromAngle + (b.toAngle - b.fromAngle) * s / steps; moved = true; }
                    if (moved) Refresh(attached, b);
                }
                foreach (var j in joints) { Hold(j); Refresh(attached, j.GetComponent<Rigidbody2D>()); Refresh(attached, j.connectedBody); }
                for (int i = 0; i < 4; i++)
                    foreach (var pair in pairs)
                        if (!pair.trigger) Resolve(pair, touched, attached);
            }
            foreach (var b in bodies) { b.moveTo = null; b.turnTo = null; }

            var now = new Dictionary<long, Contact>();
            foreach (var pair in pairs)
            {
                if (!pair.a.shape.Near(pair.b.shape, ContactOffset) || !pair.a.shape.Contact(pair.b.shape, out float sep, out var n, out var point) || sep >= ContactOffset) continue;
                pair.point = point; pair.normal = n;
                pair.enabled = pair.trigger || Enabled(pair, touched);
                now[Key(pair.a, pair.b)] = pair;
            }
            var before = contacts;
            contacts = now;
            foreach (var old in before)
            {
                if (now.ContainsKey(old.Key)) continue;
                var c = old.Value;
                // A pair of live colliders that no longer qualifies for its kind of contact ends without a message.
                if (colliders.Contains(c.a) && colliders.Contains(c.b) && !Qualifies(c.a, c.b, c.trigger, joints)) continue;
                Send(c, c.trigger ? "OnTriggerExit2D" : "OnCollisionExit2D", false);
            }
            foreach (var c in now)
            {
                bool stays = before.TryGetValue(c.Key, out var old) && old.trigger == c.Value.trigger;
                Send(c.Value, (c.Value.trigger ? "OnTrigger" : "OnCollision") + (stays ? "Stay2D" : "Enter2D"), true);
            }
        }

        private static float DeltaAngle(float from, float to) { return ((to - from) % 360f + 540f) % 360f - 180f; }

        /// <summary>Updates the world shapes of a body's colliders after it moved.</summary>
        private static void Refresh(Dictionary<Rigidbody2D, List<Collider2D>> attached, Rigidbody2D body)
        {
            if (body != null && attached.TryGetValue(body, out var colliders))
                foreach (var c in colliders) c.shape = c.WorldShape() ?? c.shape;
        }

        /// <summary>
        /// The pairs that may touch in this step: each collider of a dynamic body or trigger against every other collider near
        /// it and not on the same body. Solid pairs need a dynamic body and no enabled joint between the bodies; trigger pairs
        /// a rigidbody on one side.
        /// </summary>
        private static List<Contact> Pairs(List<Collider2D> colliders, List<AnchoredJoint2D> joints)
        {
            var pairs = new List<Contact>();
            foreach (var a in colliders.Where(Leads))
                foreach (var b in colliders)
                {
                    if ((object)a == b || (Leads(b) && b.id < a.id)) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!a.shape.Near(b.shape, ContactOffset + Travel(a.body) + Travel(b.body)) || !Qualifies(a, b, trigger, joints)) continue;
                    // A leading solid collider is on a dynamic body: as a, the normal (from b towards a) pushes it.
                    pairs.Add(new Contact { a = a, b = b, bodyA = a.body, bodyB = b.body, trigger = trigger });
                }
            return pairs;
        }

        /// <summary>Whether two colliders may have a contact of that kind.</summary>
        private static bool Qualifies(Collider2D a, Collider2D b, bool trigger, List<AnchoredJoint2D> joints)
        {
            if ((a.body == null && b.body == null) || (object)a.body == b.body || trigger != (a.isTrigger || b.isTrigger)) return false;
            if (trigger) return true;
            foreach (var j in joints) if (Joins(j, a.body, b.body)) return false;
            return Leads(a) || Leads(b);
        }

        /// <summary>Colliders whose pairs are looked for: triggers and those of dynamic bodies.</summary>
        private static bool Leads(Collider2D c) { return c.isTrigger || (c.body != null && !c.body.isKinematic); }

        private static float Travel(Rigidbody2D body) { return body == null ? 0f : (body.to - body.from).magnitude; }

        private static bool Joins(Joint2D j, Rigidbody2D x, Rigidbody2D y)
        {
            var own = j.GetComponent<Rigidbody2D>();
            return (own == x && j.connectedBody == y) || (own == y && j.connectedBody == x);
        }

        /// <summary>Whether a solid contact takes effect: one-way platforms decide when it begins, and it keeps that for its life.</summary>
        private static bool Enabled(Contact pair, Dictionary<long, bool> touched)
        {
            long key = Key(pair.a, pair.b);
            if (touched.TryGetValue(key, out bool enabled)) return enabled;
            if (contacts.TryGetValue(key, out var old) && !old.trigger) enabled = old.enabled;
            else
            {
                var platform = pair.b.Effector();
                var other = pair.a.Effector();
                enabled = (platform == null || platform.Lets(pair.normal)) && (other == null || other.Lets(-pair.normal));
            }
            return touched[key] = enabled;
        }

        private static float Bounciness(Collider2D collider) { return collider.sharedMaterial == null ? 0f : collider.sharedMaterial.bounciness; }

        /// <summary>
        /// Pushes the dynamic side(s) out along the normal and removes their velocity into each other, or turns it back
        /// by the larger bounciness of the two colliders' materials.
        /// </summary>
        private static void Resolve(Contact pair, Dictionary<long, bool> touched, Dictionary<Rigidbody2D, List<Collider2D>> attached)
        {
            if (!pair.a.shape.Near(pair.b.shape, ContactOffset) || !pair.a.shape.Contact(pair.b.shape, out float sep, out var n, out var point) || sep >= ContactOffset) return;
            pair.normal = n;
            if (!Enabled(pair, touched)) return;
            Rigidbody2D a = pair.bodyA, b = pair.bodyB;
            float wa = a.isKinematic ? 0f : 1f / a.mass, wb = b == null || b.isKinematic ? 0f : 1f / b.mass;
            if (wa + wb == 0f) return;
            if (sep < 0f)
            {
                if (wa > 0f) { a.position += n * (-sep * wa / (wa + wb)); Refresh(attached, a); }
                if (wb > 0f) { b.position -= n * (-sep * wb / (wa + wb)); Refresh(attached, b); }
            }
            var va = a.isKinematic ? a.stepVelocity : a.velocity;
            var vb = b == null ? Vector2.zero : b.isKinematic ? b.stepVelocity : b.velocity;
            float into = Shape.Dot(va - vb, n);
            if (into >= 0f) return;
            into *= 1f + Mathf.Max(Bounciness(pair.a), Bounciness(pair.b));
            if (wa > 0f) { a.velocity -= n * (into * wa / (wa + wb)); Turn(a, point, -n * (into * wa / (wa + wb))); }
            if (wb > 0f) { b.velocity += n * (into * wb / (wa + wb)); Turn(b, point, n * (into * wb / (wa + wb))); }
        }

        /// <summary>A dynamic body on a hinge turns about the hinge's anchor by the push it takes at the contact point.</summary>
        private static void Turn(Rigidbody2D body, Vector2 point, Vector2 push)
        {
            var hinge = body.GetComponent<HingeJoint2D>();
            if (hinge == null || !hinge.enabled || body.freezeRotation) return;
            Vector2 r = point - (Vector2)body.transform.TransformPoint(hinge.anchor);
            body.angularVelocity += (r.x * push.y - r.y * push.x) / Mathf.Max(r.x * r.x + r.y * r.y, 0.01f) * Mathf.Rad2Deg;
        }

        /// <summary>
        /// Keeps a joint's anchors together by moving its dynamic body (its own, else the connected one), which also takes
        /// over the other body's velocity; a FixedJoint2D also keeps the angle difference from when it took hold.
        /// </summary>
        private static void Hold(AnchoredJoint2D j)
        {
            var own = j.GetComponent<Rigidbody2D>();
            var other = j.connectedBody;
            Transform ownT = j.transform, otherT = other.transform;
            if (j.heldBody != other)
            {
                j.heldBody = other;
                j.referenceAngle = ownT.eulerAngles.z - otherT.eulerAngles.z;
                if (j.autoConfigureConnectedAnchor) j.connectedAnchor = otherT.InverseTransformPoint(ownT.TransformPoint(j.anchor));
            }
            bool fix = j is FixedJoint2D;
            if (own != null && !own.isKinematic)
            {
                if (fix) own.rotation = otherT.eulerAngles.z + j.referenceAngle;
                own.position += (Vector2)(otherT.TransformPoint(j.connectedAnchor) - ownT.TransformPoint(j.anchor));
                own.velocity = other.isKinematic ? other.stepVelocity : other.velocity;
                if (fix) own.angularVelocity = 0f;
            }
            else if (!other.isKinematic)
            {
                if (fix) other.rotation = ownT.eulerAngles.z - j.referenceAngle;
                other.position += (Vector2)(ownT.TransformPoint(j.anchor) - otherT.TransformPoint(j.connectedAnchor));
                other.velocity = own == null ? Vector2.zero : own.isKinematic ? own.stepVelocity : own.velocity;
                other.angularVelocity = 0f;
            }
        }

        /// <summary>Sends the message to both sides: the collider's object and, if elsewhere, its rigidbody's object.</summary>
        private static void Send(Contact c, string message, bool withContact)
        {
            Deliver(c.a, c.bodyA, message, c.trigger ? (object)c.b : Collision(c.b, c.bodyB, c.normal, c, withContact));
            Deliver(c.b, c.bodyB, message, c.trigger ? (object)c.a : Collision(c.a, c.bodyA, -c.normal, c, withContact));
        }

        private static Collision2D Collision(Collider2D other, Rigidbody2D otherBody, Vector2 normal, Contact c, bool withContact)
        {
            return new Collision2D
            {
                collider = other, rigidbody = otherBody, gameObject = other.gameObject, enabled = c.enabled,
                contacts = withContact ? new[] { new ContactPoint2D { point = c.point, normal = normal, collider = other } } : new ContactPoint2D[0],
            };
        }

        /// <summary>As Unity does, physics messages also reach disabled behaviours (of awake ones on active objects).</summary>
        private static void Deliver(Collider2D self, Rigidbody2D body, string message, object arg)
        {
            foreach (var go in body == null || body.gameObject == self.gameObject ? new[] { self.gameObject } : new[] { self.gameObject, body.gameObject })
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (var mb in go.GetComponents<MonoBehaviour>())
                    if (mb.awoken && !mb.destroyed && go.activeInHierarchy) Player.Send(mb, message, arg);
            }
        }
    }
}
