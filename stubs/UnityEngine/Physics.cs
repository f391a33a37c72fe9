// Stand-in for UnityEngine.Physics (physics-lite over axis-aligned collider bounds; Unity is absent).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;

        public Rigidbody rigidbody
        {
            get { return collider == null ? null : collider.attachedRigidbody; }
        }

        public Transform transform
        {
            get
            {
                Rigidbody rb = rigidbody;
                return rb != null ? rb.transform : collider == null ? null : collider.transform;
            }
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        // Solid pairs closer than this still touch, so a body resting on a platform stays in contact.
        private const float ContactOffset = 0.01f;
        private const float Separation = 0.0001f;

        private static HashSet<(Collider, Collider, bool)> touching = new HashSet<(Collider, Collider, bool)>();
        private static readonly Dictionary<Collider, Rigidbody> bodyOf = new Dictionary<Collider, Rigidbody>();
        private static readonly Dictionary<Collider, Bounds> boundsOf = new Dictionary<Collider, Bounds>();
        // The project's layer collision matrix: the pairs of layers whose colliders pass through each other.
        private static HashSet<int> ignoredLayers = new HashSet<int>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            int key = Mathf.Min(layer1, layer2) * 32 + Mathf.Max(layer1, layer2);
            if (ignore)
                ignoredLayers.Add(key);
            else
                ignoredLayers.Remove(key);
        }

        internal static bool Ignored(Collider a, Collider b)
        {
            int la = a.gameObject.layer, lb = b.gameObject.layer;
            return ignoredLayers.Contains(Mathf.Min(la, lb) * 32 + Mathf.Max(la, lb));
        }

        internal static List<Collider> LiveColliders()
        {
            List<Collider> all = new List<Collider>();
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (!go.activeInHierarchy)
                    continue;
                foreach (Component c in go.components)
                {
                    Collider col = c as Collider;
                    if (col != null && !col.destroyed && col.enabledValue)
                        all.Add(col);
                }
            }
            return all;
        }

        // Where a box of the given half size moving from origin along unit dir first enters the collider's
        // bounds, within max; a box that starts inside does not hit, as Unity's queries skip what they start in.
        internal static bool Cast(Vector3 origin, Vector3 extents, Vector3 dir, Collider other, float max, out RaycastHit hit)
        {
            hit = new RaycastHit();
            Bounds b = other.bounds;
            Vector3 lo = b.min - extents, hi = b.max + extents;
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (dir[i] == 0f)
                {
                    if (origin[i] <= lo[i] || origin[i] >= hi[i])
                        return false;
                    continue;
                }
                float t1 = (lo[i] - origin[i]) / dir[i], t2 = (hi[i] - origin[i]) / dir[i];
                if (Mathf.Min(t1, t2) > enter)
                {
                    enter = Mathf.Min(t1, t2);
                    axis = i;
                }
                exit = Mathf.Min(exit, Mathf.Max(t1, t2));
            }
            if (axis < 0 || enter < 0f || enter > exit || enter > max)
                return false;
            hit.distance = enter;
            hit.collider = other;
            hit.normal[axis] = dir[axis] > 0f ? -1f : 1f;
            hit.point = b.ClosestPoint(origin + dir * enter);
            return true;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
        {
            return RaycastAll(ray.origin, ray.direction, maxDistance, layerMask);
        }

        /// <summary>
        /// Unlike Unity, which tests the collider's own shape, this stub tests the ray against each
        /// collider's axis-aligned world bounds. A sphere or a rotated box can therefore be hit at
        /// a corner of its bounding box.
        /// </summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            Vector3 dir = direction.normalized;
            foreach (Collider c in LiveColliders())
            {
                RaycastHit hit;
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && Cast(origin, Vector3.zero, dir, c, maxDistance, out hit))
                    hits.Add(hit);
            }
            return hits.ToArray();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool any = false;
            foreach (RaycastHit hit in RaycastAll(origin, direction, maxDistance, layerMask))
                if (!any || hit.distance < hitInfo.distance)
                {
                    hitInfo = hit;
                    any = true;
                }
            return any;
        }

        // One fixed step: move the bodies, push them out of solid colliders, then send the contact messages.
        public static void Simulate(float step)
        {
            List<Collider> all = LiveColliders();
            List<Rigidbody> bodies = new List<Rigidbody>();
            bodyOf.Clear();
            boundsOf.Clear();
            foreach (Collider c in all)
            {
                bodyOf[c] = c.attachedRigidbody;
                boundsOf[c] = c.bounds;
            }
            foreach (GameObject go in Engine.LiveObjects())
                if (go.activeInHierarchy)
                    bodies.AddRange(go.GetComponents<Rigidbody>());
            foreach (Rigidbody rb in bodies)
            {
                if (rb.isKinematic)
                {
                    rb.force = Vector3.zero;
                    rb.impactVelocity = Vector3.zero;
                    continue;
                }
                Vector3 v = rb.velocity + (rb.force / rb.mass + (rb.useGravity ? gravity : Vector3.zero)) * step;
                rb.force = Vector3.zero;
                for (int i = 0; i < 3; i++)
                    if (rb.Frozen(i))
                        v[i] = 0f;
                rb.velocity = rb.impactVelocity = v;
                rb.transform.position += v * step;
                PushOut(rb, all);
            }
            Contacts(all);
        }

        private static void Refresh(Rigidbody rb, List<Collider> all)
        {
            foreach (Collider c in all)
                if (bodyOf[c] == rb)
                    boundsOf[c] = c.bounds;
        }

        // Each time, the deepest overlap (by volume) is undone along its shallowest free axis, so a body
        // crossing the seam between two floor boxes is lifted by both rather than stopped by the next.
        private static void PushOut(Rigidbody rb, List<Collider> all)
        {
            Refresh(rb, all);
            for (int pass = 0; pass < 8; pass++)
            {
                float best = 0f;
                Vector3 bestOverlap = Vector3.zero, bestSide = Vector3.zero;
                foreach (Collider own in all)
                {
                    if (own.isTrigger || bodyOf[own] != rb)
                        continue;
                    Bounds a = boundsOf[own];
                    foreach (Collider other in all)
                    {
                        if (other.isTrigger || bodyOf[other] == rb || Ignored(own, other))
                            continue;
                        Bounds b = boundsOf[other];
                        Vector3 overlap = Vector3.Min(a.max - b.min, b.max - a.min);
                        if (overlap.x <= 0f || overlap.y <= 0f || overlap.z <= 0f)
                            continue;
                        float volume = overlap.x * overlap.y * overlap.z;
                        if (volume > best)
                        {
                            best = volume;
                            bestOverlap = overlap;
                            bestSide = a.center - b.center;
                        }
                    }
                }
                int axis = -1;
                for (int i = 0; i < 3; i++)
                    if (best > 0f && !rb.Frozen(i) && (axis < 0 || bestOverlap[i] < bestOverlap[axis]))
                        axis = i;
                if (axis < 0)
                    return;
                float sign = bestSide[axis] < 0f ? -1f : 1f;
                Vector3 move = Vector3.zero;
                move[axis] = sign * (bestOverlap[axis] + Separation);
                rb.transform.position += move;
                // Only the velocity component pointing into the surface is zeroed, with no bounce
                // or friction. In Unity, physic materials set both.
                if (rb.velocity[axis] * sign < 0f)
                {
                    Vector3 v = rb.velocity;
                    v[axis] = 0f;
                    rb.velocity = v;
                }
                Refresh(rb, all);
            }
        }

        private static void Contacts(List<Collider> all)
        {
            foreach (Collider c in all)
                boundsOf[c] = c.bounds;
            HashSet<(Collider, Collider, bool)> now = new HashSet<(Collider, Collider, bool)>();
            foreach (Collider a in all)
            {
                Rigidbody ra = bodyOf[a];
                if (ra == null)
                    continue;
                foreach (Collider b in all)
                {
                    Rigidbody rb = bodyOf[b];
                    if (ra == rb || Ignored(a, b))
                        continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && ra.isKinematic && (rb == null || rb.isKinematic))
                        continue;
                    Bounds ba = boundsOf[a];
                    if (!trigger)
                        ba.Expand(2f * ContactOffset);
                    if (!ba.Intersects(boundsOf[b]))
                        continue;
                    now.Add(a.GetInstanceID() < b.GetInstanceID() ? (a, b, trigger) : (b, a, trigger));
                }
            }
            foreach ((Collider, Collider, bool) pair in touching)
                if (!now.Contains(pair))
                    Send(pair, "Exit");
            foreach ((Collider, Collider, bool) pair in now)
                Send(pair, touching.Contains(pair) ? "Stay" : "Enter");
            touching = now;
        }

        private static void Send((Collider, Collider, bool) pair, string phase)
        {
            Collider a = pair.Item1, b = pair.Item2;
            if (pair.Item3)
            {
                Deliver(a, "OnTrigger" + phase, b);
                Deliver(b, "OnTrigger" + phase, a);
                return;
            }
            Vector3 va = Velocity(a), vb = Velocity(b);
            Deliver(a, "OnCollision" + phase, new Collision { other = b, relative = vb - va });
            Deliver(b, "OnCollision" + phase, new Collision { other = a, relative = va - vb });
        }

        private static Vector3 Velocity(Collider c)
        {
            Rigidbody rb = c.attachedRigidbody;
            return rb == null ? Vector3.zero : rb.impactVelocity;
        }

        // To the collider's object, and to its rigidbody's object when that is another one, as Unity sends them.
        private static void Deliver(Collider self, string message, object other)
        {
            if (self.destroyed)
                return;
            GameObject go = self.gameObject;
            Messages.Send(go, message, other);
            Rigidbody rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != go)
                Messages.Send(rb.gameObject, message, other);
        }
    }
}
