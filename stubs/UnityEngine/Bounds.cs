// Stand-in for UnityEngine.Bounds, the engine's axis-aligned bounding box (Unity is absent).
using System;

namespace UnityEngine
{
    public struct Bounds : IEquatable<Bounds>
    {
        private Vector3 centerValue;
        private Vector3 extentsValue;

        public Bounds(Vector3 center, Vector3 size)
        {
            centerValue = center;
            extentsValue = size * 0.5f;
        }

        public Vector3 center
        {
            get { return centerValue; }
            set { centerValue = value; }
        }

        public Vector3 extents
        {
            get { return extentsValue; }
            set { extentsValue = value; }
        }

        public Vector3 min
        {
            get { return centerValue - extentsValue; }
            set { SetMinMax(value, max); }
        }

        public Vector3 max
        {
            get { return centerValue + extentsValue; }
            set { SetMinMax(min, value); }
        }

        public void SetMinMax(Vector3 min, Vector3 max)
        {
            extentsValue = (max - min) * 0.5f;
            centerValue = min + extentsValue;
        }

        public void Encapsulate(Vector3 point)
        {
            SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point));
        }

        public void Expand(float amount)
        {
            amount *= 0.5f;
            extentsValue += new Vector3(amount, amount, amount);
        }

        public bool Intersects(Bounds bounds)
        {
            Vector3 aMin = min, aMax = max, bMin = bounds.min, bMax = bounds.max;
            return aMin.x <= bMax.x && aMax.x >= bMin.x
                && aMin.y <= bMax.y && aMax.y >= bMin.y
                && aMin.z <= bMax.z && aMax.z >= bMin.z;
        }

        public Vector3 ClosestPoint(Vector3 point)
        {
            Vector3 aMin = min, aMax = max;
            return new Vector3(
                Mathf.Clamp(point.x, aMin.x, aMax.x),
                Mathf.Clamp(point.y, aMin.y, aMax.y),
                Mathf.Clamp(point.z, aMin.z, aMax.z));
        }

        public bool IntersectRay(Ray ray, out float distance)
        {
            // Slab test: the ray is inside the box between the largest entry and smallest exit
            // parameter over the three axes; the entry is negative when the ray starts inside.
            distance = 0f;
            Vector3 origin = ray.origin;
            Vector3 direction = ray.direction;
            Vector3 aMin = min, aMax = max;
            double tNear = double.NegativeInfinity;
            double tFar = double.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                double o = origin[i];
                double d = direction[i];
                if (Math.Abs(d) < 1e-12)
                {
                    if (o < aMin[i] || o > aMax[i])
                    {
                        return false;
                    }
                    continue;
                }
                double t1 = (aMin[i] - o) / d;
                double t2 = (aMax[i] - o) / d;
                if (t1 > t2)
                {
                    double swap = t1;
                    t1 = t2;
                    t2 = swap;
                }
                tNear = Math.Max(tNear, t1);
                tFar = Math.Min(tFar, t2);
                if (tNear > tFar)
                {
                    return false;
                }
            }
            if (tFar < 0.0)
            {
                return false;
            }
            distance = double.IsNegativeInfinity(tNear) ? 0f : (float)tNear;
            return true;
        }

        public static bool operator ==(Bounds lhs, Bounds rhs)
        {
            return lhs.center == rhs.center && lhs.extents == rhs.extents;
        }

        public static bool operator !=(Bounds lhs, Bounds rhs)
        {
            return !(lhs == rhs);
        }

        public bool Equals(Bounds other)
        {
            return centerValue.Equals(other.centerValue) && extentsValue.Equals(other.extentsValue);
        }

        public override bool Equals(object other)
        {
            return other is Bounds && Equals((Bounds)other);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(centerValue, extentsValue);
        }

        public override string ToString()
        {
            return "Center: " + centerValue + ", Extents: " + extentsValue;
        }
    }
}
