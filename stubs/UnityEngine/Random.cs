// Stand-in for UnityEngine.Random, the engine's seedable random number source (Unity is absent).
using System;

namespace UnityEngine
{
    public static class Random
    {
        /// <summary>
        /// Starts at zero, so without InitState every run gives the same numbers, whereas Unity
        /// seeds itself randomly at startup. The generator is also not Unity's, so a given seed
        /// yields other numbers than in Unity.
        /// </summary>
        private static uint state;

        public static void InitState(int seed)
        {
            state = unchecked((uint)seed);
        }

        public static int seed
        {
            get { return unchecked((int)state); }
            set { InitState(value); }
        }

        private static uint NextUInt()
        {
            // Mulberry32: a Weyl sequence step hashed into 32 output bits. The whole state is the
            // 32-bit counter, so reading `seed` and writing it back resumes the same sequence.
            unchecked
            {
                state += 0x6D2B79F5u;
                uint z = state;
                z = (z ^ (z >> 15)) * (z | 1u);
                z ^= z + (z ^ (z >> 7)) * (z | 61u);
                return z ^ (z >> 14);
            }
        }

        public static float value
        {
            get { return (NextUInt() >> 8) / 16777215f; }
        }

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive)
            {
                return (int)(minInclusive + (long)(NextUInt() % (ulong)((long)maxExclusive - minInclusive)));
            }
            if (minInclusive > maxExclusive)
            {
                return (int)(minInclusive - (long)(NextUInt() % (ulong)((long)minInclusive - maxExclusive)));
            }
            return minInclusive;
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 p = new Vector3(value * 2f - 1f, value * 2f - 1f, value * 2f - 1f);
                    if (p.sqrMagnitude <= 1f)
                    {
                        return p;
                    }
                }
            }
        }

        public static Quaternion rotation
        {
            get
            {
                // Shoemake's uniform rotation from three uniform numbers.
                double u1 = value;
                double u2 = value * 2.0 * Math.PI;
                double u3 = value * 2.0 * Math.PI;
                double a = Math.Sqrt(1.0 - u1);
                double b = Math.Sqrt(u1);
                return new Quaternion((float)(a * Math.Sin(u2)), (float)(a * Math.Cos(u2)), (float)(b * Math.Sin(u3)), (float)(b * Math.Cos(u3)));
            }
        }
    }
}
