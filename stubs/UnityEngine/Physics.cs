// A plain stand-in for the Unity engine, not Unity itself: 2D bodies and colliders that keep their
// values, with no simulation. The host delivers contacts (Host.Collide, Host.Trigger); the casts
// test the boxes of the enabled BoxCollider2Ds.
using System;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public RigidbodyType2D bodyType;
        public float gravityScale = 1;

        public void AddTorque(float torque) => angularVelocity += torque;
    }

    public class Collider2D : Behaviour { }

    /// <summary>An axis-aligned box of the given size around its transform's position.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class FixedJoint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform => collider?.transform;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public struct LayerMask
    {
        static readonly string[] names = { "Default", "Player", "TrafficLight" };

        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
    }

    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) =>
            CircleCast(origin, 0, direction, distance, ~0);

        /// <summary>The nearest box, along the way, that the circle swept from origin touches.</summary>
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            float length = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y);
            Vector2 end = origin + direction * (distance / length);
            return new RaycastHit2D {
                collider = Host.Live().Where(g => (layerMask & (1 << g.layer)) != 0)
                    .SelectMany(g => g.components.OfType<BoxCollider2D>()).Where(b => b.enabled)
                    .Where(b => Distance(origin, end, b.transform.position, b.size * 0.5f) <= radius)
                    .OrderBy(b => Dot(((Vector2)b.transform.position) - origin, direction)).FirstOrDefault()
            };
        }

        static float Dot(Vector2 a, Vector2 b) => a.x * b.x + a.y * b.y;

        static float Distance(Vector2 a, Vector2 b, Vector2 center, Vector2 half)
        {
            // Clip the segment against the box; any part left inside means they touch.
            float t0 = 0, t1 = 1;
            if (Clip(b.x - a.x, a.x - center.x, half.x, ref t0, ref t1) && Clip(b.y - a.y, a.y - center.y, half.y, ref t0, ref t1))
                return 0;
            float d = Math.Min(ToBox(a, center, half), ToBox(b, center, half));
            foreach (Vector2 corner in new[] { new Vector2(-1, -1), new Vector2(-1, 1), new Vector2(1, -1), new Vector2(1, 1) })
                d = Math.Min(d, ToSegment(center + new Vector2(corner.x * half.x, corner.y * half.y), a, b));
            return d;
        }

        static bool Clip(float step, float start, float half, ref float t0, ref float t1)
        {
            if (step == 0) return Math.Abs(start) <= half;
            float u = (-half - start) / step, v = (half - start) / step;
            t0 = Math.Max(t0, Math.Min(u, v));
            t1 = Math.Min(t1, Math.Max(u, v));
            return t0 <= t1;
        }

        static float ToBox(Vector2 p, Vector2 center, Vector2 half)
        {
            float dx = Math.Max(Math.Abs(p.x - center.x) - half.x, 0), dy = Math.Max(Math.Abs(p.y - center.y) - half.y, 0);
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }

        static float ToSegment(Vector2 p, Vector2 a, Vector2 b)
        {
            Vector2 ab = b - a;
            float len = Dot(ab, ab);
            Vector2 q = a + ab * (len == 0 ? 0 : Mathf.Clamp01(Dot(p - a, ab) / len));
            return ToBox(p, q, Vector2.zero);
        }
    }
}
