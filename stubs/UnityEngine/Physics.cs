// Stand-in for the Unity engine (not Unity's code): plain physics. Colliders are spheres and
// axis-aligned boxes at their object's position (scale and rotation ignored); rays hit the
// nearest one; each frame a trigger sends OnTriggerEnter once, then OnTriggerStay, to the scripts
// of both objects while the other collider's position lies inside it. Rigidbodies only keep a
// velocity that forces change; nothing falls or collides.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;

        internal abstract bool Contains(Vector3 p);

        // Distance along the ray to this collider, or -1 when missed or when the origin is inside.
        internal abstract float Cast(Vector3 origin, Vector3 dir);
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override bool Contains(Vector3 p) { return Vector3.Distance(p, transform.position + center) <= radius; }

        internal override float Cast(Vector3 o, Vector3 d)
        {
            Vector3 m = o - (transform.position + center);
            float b = m.x * d.x + m.y * d.y + m.z * d.z, c = m.x * m.x + m.y * m.y + m.z * m.z - radius * radius;
            if (c <= 0 || b > 0 || b * b - c < 0) return -1;
            return -b - Mathf.Sqrt(b * b - c);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal override bool Contains(Vector3 p)
        {
            Vector3 d = p - (transform.position + center);
            return Mathf.Abs(d.x) <= size.x / 2 && Mathf.Abs(d.y) <= size.y / 2 && Mathf.Abs(d.z) <= size.z / 2;
        }

        internal override float Cast(Vector3 o, Vector3 d)
        {
            if (Contains(o)) return -1;
            Vector3 min = transform.position + center - size / 2, max = min + size;
            float near = float.MinValue, far = float.MaxValue;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { min.x, min.y, min.z }, maxs = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(ds[i]) < 1e-8f)
                {
                    if (os[i] < mins[i] || os[i] > maxs[i]) return -1;
                    continue;
                }
                float t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
                near = Mathf.Max(near, System.Math.Min(t1, t2));
                far = System.Math.Min(far, Mathf.Max(t1, t2));
            }
            return near <= far && near >= 0 ? near : -1;
        }
    }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public bool isKinematic;
        public Vector3 velocity;

        /// <summary>
        /// isKinematic is not checked here, so a kinematic body still gains velocity; in Unity
        /// forces have no effect on a kinematic body.
        /// </summary>
        public void AddForce(Vector3 force) { velocity += force * Engine.frameTime / mass; }

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 d = transform.position - explosionPosition;
            float falloff = explosionRadius > 0 ? Mathf.Clamp01(1 - d.magnitude / explosionRadius) : 1;
            // The force goes straight into velocity with no time step here, like an impulse, while
            // Unity's default mode for an explosion force spreads it over the physics step.
            velocity += d.normalized * explosionForce * falloff / mass;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
    }

    public static class Physics
    {
        static readonly HashSet<(Collider, Collider)> inside = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders()
        {
            return Engine.objects.Where(g => g.activeInHierarchy)
                                 .SelectMany(g => g.components.OfType<Collider>())
                                 .Where(c => c.enabled && !c.destroyed).ToList();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            float best = maxDistance;
            foreach (Collider c in Colliders())
            {
                float t = c.Cast(origin, d);
                if (t >= 0 && t <= best)
                {
                    best = t;
                    Vector3 p = origin + d * t;
                    // For a box this normal points from the box center to the hit point, where
                    // Unity reports the normal of the face that was hit.
                    hitInfo = new RaycastHit { point = p, normal = (p - c.transform.position - c.center).normalized, distance = t, collider = c };
                }
            }
            return hitInfo.collider != null;
        }

        internal static void Triggers()
        {
            List<Collider> all = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            foreach (Collider t in all.Where(c => c.isTrigger))
                foreach (Collider o in all)
                    if (o.gameObject != t.gameObject && t.Contains(o.transform.position)) now.Add((t, o));
            // No Rigidbody is needed for a trigger pair here, and a pair that leaves is dropped
            // silently, with no OnTriggerExit as Unity would send.
            foreach (var pair in now)
            {
                if (!pair.Item1 || !pair.Item2) continue;
                string message = inside.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter";
                Send(pair.Item1.gameObject, message, pair.Item2);
                Send(pair.Item2.gameObject, message, pair.Item1);
            }
            inside.Clear();
            inside.UnionWith(now);
        }

        static void Send(GameObject g, string message, Collider other)
        {
            foreach (Component c in g.components.ToArray())
                if (c is MonoBehaviour m && m.enabled && !c.destroyed && g.activeInHierarchy) Engine.Call(c, message, other);
        }

        internal static void Reset() { inside.Clear(); }
    }
}

namespace UnityEngine.AI
{
    /// <summary>Moves its object straight toward the destination at its speed each frame unless stopped.</summary>
    public class NavMeshAgent : Behaviour
    {
        Vector3 target;
        bool hasPath;
        public float speed = 3.5f;
        public bool isStopped;
        public bool autoBraking = true;

        public Vector3 destination
        {
            get { return target; }
            set { target = value; hasPath = true; }
        }

        /// <summary>Paths are found at once here, so none is ever pending.</summary>
        public bool pathPending { get { return false; } }

        public float remainingDistance { get { return hasPath ? Vector3.Distance(transform.position, target) : 0; } }

        public void Stop() { isStopped = true; }

        public void Resume() { isStopped = false; }

        void Update()
        {
            if (hasPath && !isStopped)
                transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
        }
    }
}
