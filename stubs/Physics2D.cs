// Stands in for Unity's 2D physics: layers, Rigidbody2D, box colliders, the Physics2D queries and a
// small fixed-step solver (gravity, axis-by-axis blocking by solid boxes, trigger enter/exit), plus the
// two fields of the 3D Rigidbody that the scripts set.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        /// <summary>
        /// Layer names come from this fixed table rather than from the project's layer settings as
        /// in Unity, so unnamed slots such as 3, 6 and 7 give -1 from NameToLayer and "" from
        /// LayerToName.
        /// </summary>
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "Ground", "Wall", "Objects" };

        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        public static int NameToLayer(string name) => name == null ? -1 : Array.IndexOf(names, name);
        public static string LayerToName(int layer) => layer >= 0 && layer < names.Length ? names[layer] ?? "" : "";

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (var n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer >= 0) mask |= 1 << layer;
            }
            return mask;
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
        public float gravityScale = 1;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var rb = t.gameObject.GetComponent<Rigidbody2D>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        internal virtual Vector2 Size => Vector2.zero;

        // World-space box, rotation ignored.
        internal void Box(out Vector2 lo, out Vector2 hi)
        {
            Vector3 p = transform.position, s = transform.lossyScale;
            var c = new Vector2(p.x + offset.x * s.x, p.y + offset.y * s.y);
            var h = new Vector2(Size.x * MathF.Abs(s.x), Size.y * MathF.Abs(s.y)) * 0.5f;
            lo = c - h;
            hi = c + h;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 Size => size;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
        public Vector2 point;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);

        const float Eps = 1e-4f;
        static HashSet<(Collider2D, Collider2D)> pairs = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>
        /// The angle argument is ignored, so the query box is always axis-aligned, unlike Unity,
        /// which rotates it; the first overlapping collider in creation order is returned.
        /// </summary>
        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask)
        {
            var h = size * 0.5f;
            foreach (var c in Colliders(layerMask))
            {
                c.Box(out var lo, out var hi);
                if (Overlap(point - h, point + h, lo, hi, 0)) return c;
            }
            return null;
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            foreach (var c in Colliders(layerMask))
            {
                c.Box(out var lo, out var hi);
                float dx = point.x - Math.Clamp(point.x, lo.x, hi.x), dy = point.y - Math.Clamp(point.y, lo.y, hi.y);
                if (dx * dx + dy * dy <= radius * radius) return c;
            }
            return null;
        }

        public static Collider2D OverlapPoint(Vector2 point, int layerMask)
        {
            foreach (var c in Colliders(layerMask))
            {
                c.Box(out var lo, out var hi);
                if (point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y) return c;
            }
            return null;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hit = new RaycastHit2D();
            var d = direction.normalized;
            foreach (var c in Colliders(layerMask))
            {
                c.Box(out var lo, out var hi);
                float t0 = 0, t1 = float.MaxValue;
                if (!Slab(origin.x, d.x, lo.x, hi.x, ref t0, ref t1) || !Slab(origin.y, d.y, lo.y, hi.y, ref t0, ref t1)) continue;
                if (t0 > distance || (hit.collider != null && t0 >= hit.distance)) continue;
                hit.collider = c;
                hit.distance = t0;
                hit.point = origin + d * t0;
            }
            return hit;
        }

        internal static void Clear() { pairs.Clear(); }

        /// <summary>
        /// Only trigger enter and exit are sent: this solver never sends OnTriggerStay2D or any
        /// OnCollision message, both of which Unity does send. Every solid collider not on the
        /// moving body blocks it, other dynamic bodies included, with no push between them.
        /// </summary>
        internal static void Simulate(float dt)
        {
            var all = Colliders(~0);
            var bodies = new List<Rigidbody2D>();
            foreach (var go in GameObject.live)
                if (go.activeInHierarchy) bodies.AddRange(go.GetComponents<Rigidbody2D>());
            foreach (var rb in bodies)
            {
                if (rb.isKinematic)
                {
                    rb.transform.position += (Vector3)(rb.velocity * dt);
                    continue;
                }
                rb.velocity += gravity * rb.gravityScale * dt;
                var own = new List<Collider2D>();
                var solid = new List<Collider2D>();
                foreach (var c in all)
                    if (!c.isTrigger) (c.attachedRigidbody == rb ? own : solid).Add(c);
                Move(rb, own, solid, rb.velocity.x * dt, true);
                Move(rb, own, solid, rb.velocity.y * dt, false);
            }

            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    // Colliders of one body never meet each other, as in Unity.
                    if (ra == null ? rb == null : ra == rb) continue;
                    a.Box(out var alo, out var ahi);
                    b.Box(out var blo, out var bhi);
                    if (Overlap(alo, ahi, blo, bhi, 0)) now.Add((a, b));
                }
            var before = pairs;
            pairs = now;
            foreach (var p in now)
                if (!before.Contains(p)) SendBoth(p, "OnTriggerEnter2D");
            foreach (var p in before)
                if (!now.Contains(p)) SendBoth(p, "OnTriggerExit2D");
        }

        // Enabled colliders on active objects whose layer is in the mask, in creation order.
        static List<Collider2D> Colliders(int layerMask)
        {
            var list = new List<Collider2D>();
            foreach (var go in GameObject.live)
                if (go.activeInHierarchy && (layerMask & (1 << go.layer)) != 0)
                    foreach (var c in go.GetComponents<Collider2D>())
                        if (c.enabled) list.Add(c);
            return list;
        }

        static bool Overlap(Vector2 alo, Vector2 ahi, Vector2 blo, Vector2 bhi, float eps) =>
            alo.x < bhi.x - eps && blo.x < ahi.x - eps && alo.y < bhi.y - eps && blo.y < ahi.y - eps;

        static bool Slab(float o, float d, float lo, float hi, ref float t0, ref float t1)
        {
            if (d == 0) return o >= lo && o <= hi;
            float a = (lo - o) / d, b = (hi - o) / d;
            if (a > b) (a, b) = (b, a);
            t0 = MathF.Max(t0, a);
            t1 = MathF.Min(t1, b);
            return t0 <= t1;
        }

        // Moves the body along one axis, then snaps it flush against the farthest-back solid box it ran into.
        static void Move(Rigidbody2D rb, List<Collider2D> own, List<Collider2D> solid, float d, bool x)
        {
            if (d == 0) return;
            var p = rb.transform.position;
            if (x) p.x += d; else p.y += d;
            rb.transform.position = p;
            if (own.Count == 0) return;
            own[0].Box(out var lo, out var hi);
            foreach (var c in own)
            {
                c.Box(out var l, out var h);
                lo = new Vector2(MathF.Min(lo.x, l.x), MathF.Min(lo.y, l.y));
                hi = new Vector2(MathF.Max(hi.x, h.x), MathF.Max(hi.y, h.y));
            }
            float shift = 0;
            bool blocked = false;
            foreach (var c in solid)
            {
                c.Box(out var olo, out var ohi);
                if (!Overlap(lo, hi, olo, ohi, Eps)) continue;
                float s = d > 0 ? (x ? olo.x - hi.x : olo.y - hi.y) : (x ? ohi.x - lo.x : ohi.y - lo.y);
                // Only boxes entered during this move; a body already inside one passes through.
                if (MathF.Abs(s) > MathF.Abs(d) + Eps || MathF.Abs(s) <= MathF.Abs(shift)) continue;
                shift = s;
                blocked = true;
            }
            if (!blocked) return;
            if (x) p.x += shift; else p.y += shift;
            rb.transform.position = p;
            var v = rb.velocity;
            if (x) v.x = 0; else v.y = 0;
            rb.velocity = v;
        }

        static void SendBoth((Collider2D a, Collider2D b) p, string method)
        {
            Send(p.a, method, p.b);
            Send(p.b, method, p.a);
        }

        static void Send(Collider2D to, string method, Collider2D other)
        {
            var go = to.gameObject;
            if (go != null && go.activeInHierarchy) go.Send(method, other);
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 angularVelocity;
        public float maxAngularVelocity = 7;
    }
}
