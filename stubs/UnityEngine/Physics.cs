// Stand-in for UnityEngine 3D physics, seen flat on the screen: colliders with their sizes; each frame before the updates, trigger messages
// (OnTriggerEnter, OnTriggerStay, OnTriggerExit) between colliders whose boxes overlap on x and y; Raycast along a ray into the screen.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        /// <summary>The collider's local box: centre and size.</summary>
        internal abstract Vector3 LocalCenter { get; }
        internal abstract Vector3 LocalSize { get; }

        /// <summary>The smallest and largest x, y and z of the box's corners in the world.</summary>
        internal void Bounds(out Vector3 min, out Vector3 max)
        {
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
            var half = LocalSize / 2f;
            for (int i = 0; i < 8; i++)
            {
                var p = transform.TransformPoint(LocalCenter + new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z));
                min = new Vector3(System.Math.Min(min.x, p.x), System.Math.Min(min.y, p.y), System.Math.Min(min.z, p.z));
                max = new Vector3(System.Math.Max(max.x, p.x), System.Math.Max(max.y, p.y), System.Math.Max(max.z, p.z));
            }
        }
    }

    public class BoxCollider : Collider
    {
        [SerializeField] Vector3 m_Center;
        [SerializeField] Vector3 m_Size = Vector3.one;
        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public Vector3 size { get { return m_Size; } set { m_Size = value; } }
        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalSize { get { return size; } }
    }

    public class CapsuleCollider : Collider
    {
        [SerializeField] Vector3 m_Center;
        [SerializeField] float m_Radius = 0.5f, m_Height = 2f;
        [SerializeField] int m_Direction = 1;
        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public float radius { get { return m_Radius; } set { m_Radius = value; } }
        public float height { get { return m_Height; } set { m_Height = value; } }
        /// <summary>0, 1, 2: the X, Y or Z axis.</summary>
        public int direction { get { return m_Direction; } set { m_Direction = value; } }
        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalSize
        {
            get { return new Vector3(direction == 0 ? height : 2 * radius, direction == 1 ? height : 2 * radius, direction == 2 ? height : 2 * radius); }
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>One physics step (UnityStandIn.Player.Step): the trigger messages of the colliders that overlap now, began to or stopped.</summary>
        internal static void Step()
        {
            var all = Object.FindObjectsOfType<Collider>().OrderBy(c => RuntimeHelpers.GetHashCode(c)).ToArray();
            var min = new Vector3[all.Length];
            var max = new Vector3[all.Length];
            for (int i = 0; i < all.Length; i++) all[i].Bounds(out min[i], out max[i]);
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                    if (all[i].gameObject != all[j].gameObject && min[i].x <= max[j].x && min[j].x <= max[i].x && min[i].y <= max[j].y && min[j].y <= max[i].y)
                        now.Add((all[i], all[j]));
            var before = touching;
            touching = now;
            foreach (var pair in now) Send(pair, before.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var pair in before) if (!now.Contains(pair) && pair.Item1 != null && pair.Item2 != null) Send(pair, "OnTriggerExit");
        }

        static void Send((Collider, Collider) pair, string message)
        {
            foreach (var (to, other) in new[] { pair, (pair.Item2, pair.Item1) })
                if (to != null && other != null && to.gameObject.Running)
                    foreach (var b in to.GetComponents<MonoBehaviour>())
                        if (b.enabled) Messages.Send(b, message, other);
        }

        /// <summary>The nearest collider on the layers of layerMask whose box holds the ray's origin on x and y and lies within maxDistance ahead on z
        /// (the ray looks into the screen).</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            float best = float.MaxValue;
            foreach (var c in Object.FindObjectsOfType<Collider>())
            {
                Vector3 min, max;
                c.Bounds(out min, out max);
                float distance = System.Math.Max(0f, min.z - ray.origin.z);
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || ray.origin.x < min.x || ray.origin.x > max.x || ray.origin.y < min.y || ray.origin.y > max.y
                    || max.z < ray.origin.z || distance > maxDistance || distance >= best) continue;
                best = distance;
                hitInfo.collider = c;
            }
            return hitInfo.collider != null;
        }
    }
}
