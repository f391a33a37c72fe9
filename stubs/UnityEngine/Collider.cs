// Stand-in for UnityEngine.Collider and its shapes: axis-aligned world bounds for physics-lite (Unity is absent).
namespace UnityEngine
{
    /// <summary>
    /// Colliders report only a world box: each shape gives a local centre and half-sizes that
    /// bounds encloses under the transform.
    /// </summary>
    public class Collider : Component
    {
        internal bool enabledValue = true;
        public bool isTrigger;
        public PhysicMaterial material;

        public bool enabled
        {
            get { return enabledValue; }
            set { enabledValue = value; }
        }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
                    if (rb != null)
                        return rb;
                }
                return null;
            }
        }

        internal virtual Vector3 LocalCenter
        {
            get { return Vector3.zero; }
        }

        internal virtual Vector3 LocalExtents
        {
            get { return new Vector3(0.5f, 0.5f, 0.5f); }
        }

        // The world box enclosing the shape: the local box through the transform, rotated boxes grown to fit.
        public Bounds bounds
        {
            get
            {
                // Computed whatever the enabled state, while Unity gives an empty box for a
                // disabled collider or inactive object.
                Matrix4x4 m = transform.localToWorldMatrix;
                Vector3 e = LocalExtents;
                Vector3 size = Vector3.zero;
                for (int i = 0; i < 3; i++)
                    size[i] = 2f * (Mathf.Abs(m[i, 0]) * e.x + Mathf.Abs(m[i, 1]) * e.y + Mathf.Abs(m[i, 2]) * e.z);
                return new Bounds(m.MultiplyPoint3x4(LocalCenter), size);
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Vector3 LocalCenter
        {
            get { return center; }
        }

        internal override Vector3 LocalExtents
        {
            get { return size * 0.5f; }
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override Vector3 LocalCenter
        {
            get { return center; }
        }

        internal override Vector3 LocalExtents
        {
            get { return new Vector3(radius, radius, radius); }
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;

        internal override Vector3 LocalCenter
        {
            get { return center; }
        }

        internal override Vector3 LocalExtents
        {
            get
            {
                Vector3 e = new Vector3(radius, radius, radius);
                e[direction] = Mathf.Max(radius, height * 0.5f);
                return e;
            }
        }
    }

    public class MeshCollider : Collider
    {
        /// <summary>
        /// A fixed unit box, not the mesh's extent as in Unity.
        /// </summary>
        internal Vector3 size = Vector3.one;

        internal override Vector3 LocalExtents
        {
            get { return size * 0.5f; }
        }
    }

    public class PhysicMaterial : Object
    {
    }
}
