// Stand-in for Unity's 2D physics as the game uses it: box colliders, trigger messages between
// overlapping colliders each frame, raycasts and linecasts; not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>An axis-aligned box of size * |lossyScale| centred at position.</summary>
    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);
        /// <summary>
        /// Starts as a trigger in this stub; in Unity a new Collider2D has isTrigger false.
        /// </summary>
        public bool isTrigger = true;
        /// <summary>Bumped when the collider stops taking part, so a later overlap is a new contact.</summary>
        [NonSerialized] internal int epoch;

        internal bool Active => !destroyed && m_Enabled && !m_GameObject.isPrefab && m_GameObject.activeInHierarchy;

        internal void Box(out float minX, out float minY, out float maxX, out float maxY)
        {
            // The box follows only position and lossy scale: rotation is ignored and there is no
            // offset, unlike Unity's BoxCollider2D, which turns with its transform and can be
            // shifted from it.
            Vector3 p = transform.position, s = transform.lossyScale;
            float hx = Math.Abs(size.x * s.x) / 2, hy = Math.Abs(size.y * s.y) / 2;
            float cx = p.x, cy = p.y;
            minX = cx - hx; maxX = cx + hx;
            minY = cy - hy; maxY = cy + hy;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider is null ? null : collider.transform;
    }

    public static class Physics2D
    {
        const int DefaultRaycastLayers = ~(1 << 2);
        internal static HashSet<(int, int, int, int)> pairs = new HashSet<(int, int, int, int)>();
        static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();

        /// <summary>The project's layer collision matrix: layers a and b no longer meet.</summary>
        public static void IgnoreLayerCollision(int a, int b, bool ignore = true)
        {
            if (ignore) { ignoredLayers.Add((a, b)); ignoredLayers.Add((b, a)); }
            else { ignoredLayers.Remove((a, b)); ignoredLayers.Remove((b, a)); }
        }

        /// <summary>OnTriggerEnter2D on a new overlap, OnTriggerStay2D each later frame, to every script on both objects.</summary>
        internal static void Simulate()
        {
            var active = new List<Collider2D>();
            var boxes = new List<(float minX, float minY, float maxX, float maxY)>();
            foreach (Collider2D c in Host.colliders)
            {
                if (!c.Active) continue;
                c.Box(out float a, out float b, out float d, out float e);
                active.Add(c);
                boxes.Add((a, b, d, e));
            }
            // No Rigidbody2D is needed on either side, and nothing is sent when a pair stops
            // overlapping, unlike Unity, which needs a rigidbody on one of them and then sends
            // OnTriggerExit2D.
            var next = new HashSet<(int, int, int, int)>();
            for (int i = 0; i < active.Count; i++)
            {
                var bi = boxes[i];
                for (int j = i + 1; j < active.Count; j++)
                {
                    var bj = boxes[j];
                    if (bi.minX >= bj.maxX || bj.minX >= bi.maxX || bi.minY >= bj.maxY || bj.minY >= bi.maxY) continue;
                    Collider2D a = active[i], b = active[j];
                    if (ReferenceEquals(a.m_GameObject, b.m_GameObject) || !(a.isTrigger || b.isTrigger)) continue;
                    if (!a.Active || !b.Active || ignoredLayers.Contains((a.m_GameObject.layer, b.m_GameObject.layer))) continue;
                    var key = (a.GetInstanceID(), b.GetInstanceID(), a.epoch, b.epoch);
                    bool stay = pairs.Contains(key);
                    next.Add(key);
                    Send(a.m_GameObject, stay, b);
                    if (a.Active && b.Active) Send(b.m_GameObject, stay, a);
                }
            }
            pairs = next;
        }

        static void Send(GameObject go, bool stay, Collider2D other)
        {
            var args = new object[] { other };
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                var m = stay ? mb.messages.OnTriggerStay2D : mb.messages.OnTriggerEnter2D;
                if (m != null) Host.Send(mb, m, args);
            }
        }

        /// <summary>Hits of the ray against the active colliders in the mask, nearest first.</summary>
        static List<RaycastHit2D> Cast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hits = new List<RaycastHit2D>();
            float len = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y);
            if (len == 0) return hits;
            float dx = direction.x / len, dy = direction.y / len;
            foreach (Collider2D c in Host.colliders)
            {
                if (!c.Active || ((1 << c.m_GameObject.layer) & layerMask) == 0) continue;
                c.Box(out float minX, out float minY, out float maxX, out float maxY);
                float t0 = 0, t1 = distance;
                if (!Slab(origin.x, dx, minX, maxX, ref t0, ref t1) || !Slab(origin.y, dy, minY, maxY, ref t0, ref t1)) continue;
                hits.Add(new RaycastHit2D { collider = c, distance = t0, point = new Vector2(origin.x + dx * t0, origin.y + dy * t0) });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }

        static bool Slab(float o, float d, float min, float max, ref float t0, ref float t1)
        {
            if (d == 0) return o >= min && o <= max;
            float a = (min - o) / d, b = (max - o) / d;
            if (a > b) (a, b) = (b, a);
            t0 = Math.Max(t0, a);
            t1 = Math.Min(t1, b);
            return t0 <= t1;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit2D> hits = Cast(origin, direction, distance, layerMask);
            return hits.Count > 0 ? hits[0] : default;
        }

        public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers)
        {
            var d = new Vector2(end.x - start.x, end.y - start.y);
            return Cast(start, d, (float)Math.Sqrt(d.x * d.x + d.y * d.y), layerMask).ToArray();
        }
    }
}
