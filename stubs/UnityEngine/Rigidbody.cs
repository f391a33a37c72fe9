// Stand-in for UnityEngine.Rigidbody and Collision (physics-lite; Unity is absent).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotation = 112
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1f;
        public RigidbodyConstraints constraints;
        internal Vector3 force;
        internal Vector3 impactVelocity;

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public void AddForce(Vector3 f)
        {
            force += f;
        }

        // No rotation in physics-lite: a force at a point only pushes.
        public void AddForceAtPosition(Vector3 f, Vector3 position)
        {
            force += f;
        }

        internal bool Frozen(int axis)
        {
            return ((int)constraints & (2 << axis)) != 0;
        }

        // What the rigidbody's solid colliders would hit moving maxDistance along direction, one hit per collider.
        public RaycastHit[] SweepTestAll(Vector3 direction, float maxDistance)
        {
            Vector3 dir = direction.normalized;
            Dictionary<Collider, RaycastHit> hits = new Dictionary<Collider, RaycastHit>();
            List<Collider> all = Physics.LiveColliders();
            foreach (Collider own in all)
            {
                if (own.isTrigger || own.attachedRigidbody != this)
                    continue;
                Bounds a = own.bounds;
                foreach (Collider other in all)
                {
                    RaycastHit hit;
                    if (other.attachedRigidbody == this || Physics.Ignored(own, other) || !Physics.Cast(a.center, a.extents, dir, other, maxDistance, out hit))
                        continue;
                    RaycastHit before;
                    if (!hits.TryGetValue(other, out before) || hit.distance < before.distance)
                        hits[other] = hit;
                }
            }
            return new List<RaycastHit>(hits.Values).ToArray();
        }
    }

    public class Collision
    {
        internal Collider other;
        internal Vector3 relative;

        public Collider collider
        {
            get { return other; }
        }

        public GameObject gameObject
        {
            get { return other.gameObject; }
        }
    }
}
