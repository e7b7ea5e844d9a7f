// Stand-in for UnityEngine's 2D physics: colliders, Rigidbody2D, and the trigger and collision
// messages sent after each fixed step.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        internal Vector3 Center { get { return transform.position + Vector3.Scale(transform.lossyScale, offset); } }
        internal bool Live { get { return !_destroyed && enabled && gameObject.activeInHierarchy; } }
        /// <summary>Half extents of the axis-aligned box that holds the shape.</summary>
        internal virtual Vector2 Extents { get { return Vector2.zero; } }
        internal bool Contains(Vector2 p) { return Overlap(this, new Point(p)); }

        private class Point : Collider2D
        {
            private readonly Vector2 _p;
            public Point(Vector2 p) { _p = p; }
            internal Vector3 At { get { return _p; } }
        }
        private static Vector3 CenterOf(Collider2D c) { return c is Point p ? p.At : c.Center; }

        /// <summary>
        /// Shapes are treated as axis-aligned here, so a collider's rotation is ignored, unlike
        /// Unity, where a box collider turns with its transform.
        /// </summary>
        internal static bool Overlap(Collider2D a, Collider2D b)
        {
            if (b is CircleCollider2D && !(a is CircleCollider2D)) { return Overlap(b, a); }
            Vector3 ca = CenterOf(a), cb = CenterOf(b);
            if (a is CircleCollider2D circle)
            {
                float r = circle.ScaledRadius;
                if (b is CircleCollider2D other) { float s = r + other.ScaledRadius; return (ca.x - cb.x) * (ca.x - cb.x) + (ca.y - cb.y) * (ca.y - cb.y) <= s * s; }
                Vector2 e = b.Extents;
                float dx = Math.Max(Math.Abs(ca.x - cb.x) - e.x, 0), dy = Math.Max(Math.Abs(ca.y - cb.y) - e.y, 0);
                return dx * dx + dy * dy <= r * r;
            }
            Vector2 ea = a.Extents, eb = b.Extents;
            return Math.Abs(ca.x - cb.x) <= ea.x + eb.x && Math.Abs(ca.y - cb.y) <= ea.y + eb.y;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal float ScaledRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
        internal override Vector2 Extents { get { return new Vector2(ScaledRadius, ScaledRadius); } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 Extents { get { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2); } }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
    }

    public class Collision2D
    {
        public Collider2D collider;
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        private static HashSet<(Collider2D, Collider2D)> _touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Step(float dt)
        {
            List<GameObject> objects = Engine.AllObjects().Where(g => g.activeInHierarchy).ToList();
            foreach (Rigidbody2D body in objects.SelectMany(g => g.GetComponents<Rigidbody2D>()))
            {
                // Bodies are moved only by velocity and gravity here and pass through each other
                // with no collision response, unlike Unity.
                body.velocity = body.velocity + gravity * (body.gravityScale * dt);
                body.transform.position = body.transform.position + (Vector3)(body.velocity * dt);
            }
            List<Collider2D> colliders = objects.SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.enabled).ToList();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // Every pair of enabled colliders on different objects is tested, whether or
                    // not either has a Rigidbody2D, unlike Unity, which sends no contact or
                    // trigger messages for a pair without one.
                    if (a.gameObject != b.gameObject && Collider2D.Overlap(a, b)) { now.Add(Order(a, b)); }
                }
            }
            foreach ((Collider2D a, Collider2D b) in now)
            {
                bool trigger = a.isTrigger || b.isTrigger;
                bool began = !_touching.Contains((a, b));
                if (trigger) { Both(a, b, began ? "OnTriggerEnter2D" : "OnTriggerStay2D"); }
                else if (began)
                {
                    // A solid contact only ever gets OnCollisionEnter2D here, never the
                    // OnCollisionStay2D or OnCollisionExit2D that Unity also sends.
                    Engine.SendTo(a.gameObject, "OnCollisionEnter2D", new Collision2D { collider = b });
                    Engine.SendTo(b.gameObject, "OnCollisionEnter2D", new Collision2D { collider = a });
                }
            }
            foreach ((Collider2D a, Collider2D b) in _touching)
            {
                if (!now.Contains((a, b)) && (a.isTrigger || b.isTrigger)) { Both(a, b, "OnTriggerExit2D"); }
            }
            _touching = now;
        }
        private static (Collider2D, Collider2D) Order(Collider2D a, Collider2D b) { return a._serial < b._serial ? (a, b) : (b, a); }
        private static void Both(Collider2D a, Collider2D b, string message)
        {
            if (a.Live && b.Live || message == "OnTriggerExit2D")
            {
                if (b.Live || message == "OnTriggerExit2D") { Engine.SendTo(a.gameObject, message, b); }
                if (a.Live || message == "OnTriggerExit2D") { Engine.SendTo(b.gameObject, message, a); }
            }
        }
        internal static void Reset() { _touching.Clear(); }

        /// <summary>The collider under a world point for mouse messages: nearest the camera, then newest.</summary>
        internal static Collider2D ColliderAt(Vector2 point)
        {
            return Engine.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider2D>())
                .Where(c => c.enabled && c.Contains(point))
                .OrderBy(c => c.transform.position.z).ThenByDescending(c => c._serial).FirstOrDefault();
        }
    }
}
