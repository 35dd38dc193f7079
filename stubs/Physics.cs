// Stand-in for Unity's physics, plain: each fixed step a body moves by gravity, its forces and
// velocity; the circle colliders under it (wheels) rest on static boxes and circles; a body under
// another body only turns. Rays hit circles and boxes by layer mask, a trigger overlap sends
// OnTriggerEnter2D once, and the 3D Rigidbody of thrown-off parts falls freely.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity; // degrees per second
        /// <summary>
        /// Unity works inertia out from the attached colliders; here it stays 1 unless set.
        /// </summary>
        public float mass = 1, inertia = 1;
        public bool freezeRotation;
        internal Vector2 force;
        internal float torque;

        public void AddForce(Vector2 f) { force += f; }
        public void AddTorque(float t) { torque += t; }

        public void AddForceAtPosition(Vector2 f, Vector2 position)
        {
            Vector2 r = position - (Vector2)transform.position;
            force += f;
            torque += r.x * f.y - r.y * f.x;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        public Rigidbody2D attachedRigidbody { get { return Physics2D.Body(transform); } }

        // The closest point of the shape to p; inside tells whether p lies within it.
        internal virtual Vector2 Closest(Vector2 p, out bool inside) { inside = false; return p; }
        /// <summary>
        /// Ray gives -1, so a collider of a shape without its own override is never hit by Raycast
        /// here.
        /// </summary>
        internal virtual float Ray(Vector2 origin, Vector2 dir) { return -1; }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Vector2 Closest(Vector2 p, out bool inside)
        {
            Vector2 c = transform.position, d = p - c;
            inside = d.magnitude < radius;
            return d.magnitude > 0 ? c + d.normalized * radius : c + Vector2.up * radius;
        }

        internal override float Ray(Vector2 origin, Vector2 dir)
        {
            Vector2 m = origin - (Vector2)transform.position;
            float b = Vector2.Dot(m, dir), c = Vector2.Dot(m, m) - radius * radius;
            if (c <= 0) return 0;
            float disc = b * b - c;
            if (disc < 0 || b > 0) return -1;
            return -b - Mathf.Sqrt(disc);
        }
    }

    /// <summary>A box of size, centred on its object and turned with it.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        Vector2 Local(Vector2 p) { return Transform.Rotate(p - (Vector2)transform.position, -transform.angle); }

        internal override Vector2 Closest(Vector2 p, out bool inside)
        {
            Vector2 l = Local(p), h = size / 2;
            Vector2 q = new Vector2(Mathf.Clamp(l.x, -h.x, h.x), Mathf.Clamp(l.y, -h.y, h.y));
            inside = q.x == l.x && q.y == l.y;
            if (inside)
            {
                if (h.y - System.Math.Abs(l.y) <= h.x - System.Math.Abs(l.x)) q.y = l.y < 0 ? -h.y : h.y;
                else q.x = l.x < 0 ? -h.x : h.x;
            }
            return (Vector2)transform.position + (Vector2)Transform.Rotate(q, transform.angle);
        }

        internal override float Ray(Vector2 origin, Vector2 dir)
        {
            Vector2 o = Local(origin), d = Transform.Rotate(dir, -transform.angle), h = size / 2;
            float near = 0, far = float.MaxValue;
            float[] os = { o.x, o.y }, ds = { d.x, d.y }, hs = { h.x, h.y };
            for (int i = 0; i < 2; i++)
            {
                if (System.Math.Abs(ds[i]) < 1e-6f)
                {
                    if (System.Math.Abs(os[i]) > hs[i]) return -1;
                    continue;
                }
                float t1 = (-hs[i] - os[i]) / ds[i], t2 = (hs[i] - os[i]) / ds[i];
                near = System.Math.Max(near, System.Math.Min(t1, t2));
                far = System.Math.Min(far, System.Math.Max(t1, t2));
            }
            return near <= far ? near : -1;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
    }

    /// <summary>
    /// WheelJoint2D has no settings and no effect here; Unity's joint carries anchors, suspension
    /// and a motor.
    /// </summary>
    public class WheelJoint2D : Behaviour { }

    public class MeshCollider : Component { }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1;
        internal Vector3 force, torque;
        public void AddForce(Vector3 f) { force += f; }
        public void AddTorque(Vector3 t) { torque += t; }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        /// <summary>
        /// Unity takes friction from each collider's physics material and has no single Physics2D
        /// value like this.
        /// </summary>
        public static float friction = 0.3f;
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static Rigidbody2D Body(Transform t)
        {
            for (; t != null; t = t.parent)
                if (t.GetComponent<Rigidbody2D>() is Rigidbody2D rb) return rb;
            return null;
        }

        static List<Collider2D> Colliders() { return Engine.FindAll<Collider2D>(false).Where(c => c.enabled).ToList(); }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.MaxValue, int layerMask = -5)
        {
            // A miss returns a hit with no collider and distance float.MaxValue, where Unity's
            // empty hit has distance 0.
            RaycastHit2D hit = new RaycastHit2D { distance = float.MaxValue };
            Vector2 dir = direction.normalized;
            foreach (Collider2D c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float d = c.Ray(origin, dir);
                if (d >= 0 && d <= distance && d < hit.distance)
                    hit = new RaycastHit2D { collider = c, distance = d, point = origin + dir * d };
            }
            return hit;
        }

        internal static void Step(float dt)
        {
            List<Collider2D> colliders = Colliders();
            List<Collider2D> ground = colliders.Where(c => !c.isTrigger && c.attachedRigidbody == null).ToList();
            foreach (Rigidbody2D rb in Engine.FindAll<Rigidbody2D>(false).ToList())
            {
                Transform t = rb.transform;
                rb.angularVelocity = rb.freezeRotation ? 0 : rb.angularVelocity + rb.torque / rb.inertia * dt * Mathf.Rad2Deg;
                rb.torque = 0;
                if (Body(t.parent) != null)
                {
                    // Joined to the body above it: it only turns.
                    rb.force = Vector2.zero;
                    t.localAngle += rb.angularVelocity * dt;
                    continue;
                }
                rb.velocity += (rb.force / rb.mass + gravity) * dt;
                rb.force = Vector2.zero;
                // Only enabled, non-trigger circle colliders under a body meet the ground here,
                // and bodies never touch each other; Unity collides every collider shape and body.
                List<CircleCollider2D> wheels = Engine.Walk(rb.gameObject, false).OfType<CircleCollider2D>().Where(c => !c.isTrigger && c.enabled).ToList();
                for (int pass = 0; pass < 4; pass++)
                    foreach (CircleCollider2D w in wheels)
                        foreach (Collider2D g in ground) Contact(rb, w, g);
                t.position += (Vector3)(rb.velocity * dt);
                t.localAngle += rb.angularVelocity * dt;
            }
            // These 3D bodies use Physics2D.gravity and collide with nothing, where Unity's
            // Rigidbody uses Physics.gravity and 3D colliders.
            foreach (Rigidbody rb in Engine.FindAll<Rigidbody>(false).ToList())
            {
                rb.velocity += (rb.force / rb.mass + (Vector3)gravity) * dt;
                rb.angularVelocity += rb.torque / rb.mass * dt;
                rb.force = rb.torque = Vector3.zero;
                rb.transform.position += rb.velocity * dt;
                rb.transform.localAngle += rb.angularVelocity.z * dt * Mathf.Rad2Deg;
            }
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            // Only OnTriggerEnter2D is sent, and only for circle colliders on a body; Unity also
            // sends OnTriggerStay2D and OnTriggerExit2D and checks every shape.
            foreach (Collider2D trigger in colliders.Where(c => c.isTrigger))
                foreach (CircleCollider2D w in colliders.OfType<CircleCollider2D>().Where(c => !c.isTrigger && c.attachedRigidbody != null))
                {
                    Vector2 q = trigger.Closest(w.transform.position, out bool inside);
                    if (!inside && (q - (Vector2)w.transform.position).magnitude >= w.radius) continue;
                    now.Add((trigger, w));
                    if (touching.Contains((trigger, w))) continue;
                    trigger.gameObject.SendMessage("OnTriggerEnter2D", w);
                    w.gameObject.SendMessage("OnTriggerEnter2D", trigger);
                }
            touching = now;
        }

        // Pushes the wheel out of the ground and takes away the velocity of its contact point into
        // the ground, turning the body about its centre, and slows the body along the ground.
        static void Contact(Rigidbody2D rb, CircleCollider2D w, Collider2D g)
        {
            Vector2 c = w.transform.position;
            Vector2 q = g.Closest(c, out bool inside);
            float dist = (c - q).magnitude;
            if (!inside && dist >= w.radius + 0.01f) return;
            Vector2 n = dist > 0 ? (inside ? q - c : c - q) / dist : Vector2.up;
            rb.transform.position += (Vector3)(n * System.Math.Max(0, inside ? w.radius + dist : w.radius - dist));
            Vector2 r = q - (Vector2)rb.transform.position;
            float spin = rb.angularVelocity * Mathf.Deg2Rad;
            float vn = Vector2.Dot(rb.velocity + new Vector2(-spin * r.y, spin * r.x), n);
            if (vn >= 0) return;
            float rn = r.x * n.y - r.y * n.x;
            float j = -vn / (1 / rb.mass + (rb.freezeRotation ? 0 : rn * rn / rb.inertia));
            rb.velocity += n * (j / rb.mass);
            if (!rb.freezeRotation) rb.angularVelocity += rn * j / rb.inertia * Mathf.Rad2Deg;
            // Rolling resistance: along the ground, at most friction times the push.
            Vector2 along = new Vector2(n.y, -n.x);
            rb.velocity += along * (Mathf.Clamp(-Vector2.Dot(rb.velocity, along) * rb.mass, -friction * j, friction * j) / rb.mass);
        }
    }
}
