// Stand-in for UnityEngine.Bounds, the engine's axis-aligned bounding box (Unity is absent).
using System;

namespace UnityEngine
{
    /// <summary>
    /// An axis-aligned box kept as a centre and half-sizes; min and max are derived from them, and
    /// setting either rebuilds both through SetMinMax.
    /// </summary>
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
