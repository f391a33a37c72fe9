// Stand-in for UnityEngine.Rect, the engine's 2D rectangle (Unity is absent).
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Rect : IEquatable<Rect>
    {
        private float xValue;
        private float yValue;
        private float widthValue;
        private float heightValue;

        public Rect(float x, float y, float width, float height)
        {
            xValue = x;
            yValue = y;
            widthValue = width;
            heightValue = height;
        }

        public float xMin
        {
            get { return xValue; }
            set
            {
                float oldMax = xMax;
                xValue = value;
                widthValue = oldMax - xValue;
            }
        }

        public float yMin
        {
            get { return yValue; }
            set
            {
                float oldMax = yMax;
                yValue = value;
                heightValue = oldMax - yValue;
            }
        }

        public float xMax
        {
            get { return xValue + widthValue; }
            set { widthValue = value - xValue; }
        }

        public float yMax
        {
            get { return yValue + heightValue; }
            set { heightValue = value - yValue; }
        }

        public bool Contains(Vector2 point)
        {
            return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
        }

        public bool Contains(Vector3 point)
        {
            return Contains(new Vector2(point.x, point.y));
        }

        public static bool operator ==(Rect lhs, Rect rhs)
        {
            return lhs.Equals(rhs);
        }

        public static bool operator !=(Rect lhs, Rect rhs)
        {
            return !lhs.Equals(rhs);
        }

        public bool Equals(Rect other)
        {
            return xValue.Equals(other.xValue) && yValue.Equals(other.yValue) && widthValue.Equals(other.widthValue) && heightValue.Equals(other.heightValue);
        }

        public override bool Equals(object other)
        {
            return other is Rect && Equals((Rect)other);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(xValue, yValue, widthValue, heightValue);
        }

        public override string ToString()
        {
            return "(x:" + F2(xValue) + ", y:" + F2(yValue) + ", width:" + F2(widthValue) + ", height:" + F2(heightValue) + ")";
        }

        private static string F2(float f)
        {
            return f.ToString("F2", CultureInfo.InvariantCulture);
        }
    }
}
