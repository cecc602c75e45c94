// Stand-in for the Unity engine (UnityEngine): physics (colliders as axis-aligned boxes, rigid bodies
// that fall and stop on solids, triggers, raycasts). Written for this project from what its scripts
// call; not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin { get; set; }
        public Vector3 direction { get; set; }

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            float m = direction.magnitude;
            this.direction = m > 0 ? direction / m : direction;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider is null ? null : collider.transform; } }
    }

    /// <summary>
    /// Only two members here, with FreezeAll equal to 1; Unity's enum also has per-axis freeze
    /// flags, and its FreezeAll is their combined value.
    /// </summary>
    public enum RigidbodyConstraints { None, FreezeAll }

    public class Collision
    {
        internal Collision(GameObject gameObject, Collider collider) { this.gameObject = gameObject; this.collider = collider; }

        public GameObject gameObject { get; }
        public Collider collider { get; }
    }

    internal struct Box
    {
        public Vector3 min, max;

        // Strict on every axis: boxes that only touch at a face do not overlap.
        public bool Overlaps(Box o)
        {
            return min.x < o.max.x && max.x > o.min.x && min.y < o.max.y && max.y > o.min.y && min.z < o.max.z && max.z > o.min.z;
        }

        public bool OverlapsExcept(Box o, int axis)
        {
            for (int a = 0; a < 3; a++)
                if (a != axis && !(min[a] < o.max[a] && max[a] > o.min[a])) return false;
            return true;
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        internal virtual Vector3 BoxCenter { get { return Vector3.zero; } }
        internal virtual Vector3 BoxSize { get { return Vector3.one; } }

        // World box: centre = position + lossyScale*center, size = |lossyScale*size|.
        internal Box WorldBox()
        {
            // Rotation is ignored, so the box stays axis-aligned in this stub, unlike Unity, where
            // a BoxCollider's box turns with its transform.
            Vector3 s = transform.lossyScale;
            Vector3 c = transform.position + Vector3.Scale(s, BoxCenter);
            Vector3 size = Vector3.Scale(s, BoxSize);
            Vector3 half = new Vector3(Math.Abs(size.x), Math.Abs(size.y), Math.Abs(size.z)) / 2;
            return new Box { min = c - half, max = c + half };
        }

        // Live collider that physics and Physics.Raycast see.
        internal bool InPlay
        {
            get { return enabled && !IsDestroyed && gameObject.activeInHierarchy && Engine.InScene(gameObject); }
        }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            if (!InPlay || !RayEnters(ray, out float t) || t > maxDistance) return false;
            hitInfo = new RaycastHit { collider = this, point = ray.origin + ray.direction * t, distance = t };
            return true;
        }

        // Distance at which the ray enters the box; a ray starting inside does not enter it.
        internal bool RayEnters(Ray ray, out float t)
        {
            Box b = WorldBox();
            float t0 = float.NegativeInfinity, t1 = float.PositiveInfinity;
            t = 0;
            for (int a = 0; a < 3; a++)
            {
                float o = ray.origin[a], d = ray.direction[a];
                if (d == 0)
                {
                    if (o < b.min[a] || o > b.max[a]) return false;
                    continue;
                }
                float ta = (b.min[a] - o) / d, tb = (b.max[a] - o) / d;
                if (ta > tb) { float tmp = ta; ta = tb; tb = tmp; }
                t0 = Math.Max(t0, ta);
                t1 = Math.Min(t1, tb);
                if (t0 > t1) return false;
            }
            if (t0 < 0) return false;
            t = t0;
            return true;
        }

        internal override void CopyStubState(Component src, Func<object, object> remap)
        {
            Collider c = (Collider)src;
            enabled = c.enabled;
            isTrigger = c.isTrigger;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override Vector3 BoxCenter { get { return center; } }
        internal override Vector3 BoxSize { get { return size; } }

        internal override void CopyStubState(Component src, Func<object, object> remap)
        {
            base.CopyStubState(src, remap);
            center = ((BoxCollider)src).center;
            size = ((BoxCollider)src).size;
        }
    }

    // Stand-in shape: a box, as BoxCollider.
    public class MeshCollider : BoxCollider { }

    public class Rigidbody : Component
    {
        bool kinematic;
        internal Vector3 v, lastMove;

        public bool useGravity { get; set; } = true;
        public RigidbodyConstraints constraints { get; set; }

        public bool isKinematic
        {
            get { return kinematic; }
            set { kinematic = value; if (value) v = lastMove = Vector3.zero; }
        }

        // The body's real velocity: how far the last physics step moved it, per second.
        public Vector3 velocity
        {
            get { return kinematic || Time.deltaTime == 0 ? Vector3.zero : lastMove / Time.deltaTime; }
            set { v = value; }
        }

        internal override void CopyStubState(Component src, Func<object, object> remap)
        {
            Rigidbody r = (Rigidbody)src;
            useGravity = r.useGravity;
            kinematic = r.kinematic;
            constraints = r.constraints;
        }
    }

    public static class Physics
    {
        const float Eps = 1e-4f;
        static readonly Vector3 DefaultGravity = new Vector3(0, -9.81f, 0);
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static Vector3 gravity { get; set; } = DefaultGravity;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity); }

        // Nearest live collider (triggers included) whose box the ray enters within maxDistance.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            Collider best = null;
            float bestT = 0;
            foreach (Collider c in Engine.components.OfType<Collider>())
            {
                if (!c.InPlay || !c.RayEnters(ray, out float t) || t > maxDistance) continue;
                if (best is null || t < bestT) { best = c; bestT = t; }
            }
            if (best is null) return false;
            hitInfo = new RaycastHit { collider = best, point = ray.origin + ray.direction * bestT, distance = bestT };
            return true;
        }

        internal static void Reset()
        {
            gravity = DefaultGravity;
            contacts.Clear();
            touching.Clear();
        }

        static (Collider, Collider) Pair(Collider a, Collider b) { return a.seq < b.seq ? (a, b) : (b, a); }

        static bool InHierarchyOf(GameObject go, GameObject root)
        {
            for (Transform t = go.transform; t is not null; t = t.parentT)
                if (ReferenceEquals(t.gameObject, root)) return true;
            return false;
        }

        static void Send(GameObject go, string method, object arg, Type argType)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour && !c.IsDestroyed) Engine.Call(c, method, arg, argType);
        }

        // One physics step, run by Engine.Frame before the Updates. Nothing happens while paused.
        internal static void Step(float dt)
        {
            if (dt <= 0) return;
            var newContacts = new HashSet<(Collider, Collider)>();
            var newTouching = new HashSet<(Collider, Collider)>();
            Collider[] all = Engine.components.OfType<Collider>().ToArray();
            foreach (Rigidbody rb in Engine.components.OfType<Rigidbody>().ToArray())
            {
                GameObject go = rb.gameObject;
                Collider col = rb.IsDestroyed ? null : go.GetComponent<Collider>();
                if (col is null || !col.InPlay || rb.isKinematic || rb.constraints == RigidbodyConstraints.FreezeAll)
                {
                    rb.v = rb.lastMove = Vector3.zero;
                    continue;
                }
                Collider[] others = all.Where(o => !InHierarchyOf(o.gameObject, go)).ToArray();
                Vector3 start = rb.transform.position;
                if (rb.useGravity) rb.v += gravity * dt;
                var hits = new List<Collider>();
                for (int axis = 0; axis < 3; axis++)
                {
                    float d = rb.v[axis] * dt;
                    if (d == 0) continue;
                    if (!col.isTrigger) d = Block(col, others, axis, d, rb, hits);
                    Vector3 p = rb.transform.position;
                    p[axis] += d;
                    rb.transform.position = p;
                }
                rb.lastMove = rb.transform.position - start;

                foreach (Collider other in hits)
                {
                    if (!newContacts.Add(Pair(col, other)) || contacts.Contains(Pair(col, other))) continue;
                    // Only the Enter messages are sent in this stub; Unity also sends
                    // OnCollisionStay, OnCollisionExit, OnTriggerStay and OnTriggerExit.
                    Send(go, "OnCollisionEnter", new Collision(other.gameObject, other), typeof(Collision));
                    Send(other.gameObject, "OnCollisionEnter", new Collision(go, col), typeof(Collision));
                }

                if (!col.InPlay) continue;
                Box box = col.WorldBox();
                foreach (Collider other in others)
                {
                    if (!other.InPlay || !(other.isTrigger || col.isTrigger) || !box.Overlaps(other.WorldBox())) continue;
                    if (!newTouching.Add(Pair(col, other)) || touching.Contains(Pair(col, other))) continue;
                    Send(go, "OnTriggerEnter", other, typeof(Collider));
                    Send(other.gameObject, "OnTriggerEnter", col, typeof(Collider));
                }
            }
            contacts = newContacts;
            touching = newTouching;
        }

        // Shortens a move of d along axis so that the body stops flush against the first solid face
        // in its way; that velocity component is zeroed and the solids touched are added to hits.
        static float Block(Collider col, Collider[] others, int axis, float d, Rigidbody rb, List<Collider> hits)
        {
            Box b = col.WorldBox();
            float lead = d < 0 ? b.min[axis] : b.max[axis];
            float allowed = d;
            var blockers = new List<(Collider, float)>();
            foreach (Collider o in others)
            {
                if (!o.InPlay || o.isTrigger) continue;
                Box ob = o.WorldBox();
                if (!b.OverlapsExcept(ob, axis)) continue;
                float face = d < 0 ? ob.max[axis] : ob.min[axis];
                bool inWay = d < 0 ? lead >= face - Eps && lead + d < face : lead <= face + Eps && lead + d > face;
                if (!inWay) continue;
                float gap = face - lead;
                blockers.Add((o, gap));
                if (d < 0 ? gap > allowed : gap < allowed) allowed = gap;
            }
            if (blockers.Count == 0) return d;
            rb.v[axis] = 0;
            foreach (var (o, gap) in blockers)
                if (Math.Abs(gap - allowed) <= Eps) hits.Add(o);
            return allowed;
        }
    }
}
