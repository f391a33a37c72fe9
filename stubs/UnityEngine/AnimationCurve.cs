// Stand-in for UnityEngine.AnimationCurve and Keyframe, the engine's keyed Hermite curve (Unity is absent).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
            inTangent = 0f;
            outTangent = 0f;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        private List<Keyframe> keyList = new List<Keyframe>();

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public Keyframe[] keys
        {
            get { return keyList.ToArray(); }
            set
            {
                keyList = new List<Keyframe>(value ?? new Keyframe[0]);
                SortKeys();
            }
        }

        public int length
        {
            get { return keyList.Count; }
        }

        /// <summary>
        /// A key moved onto the time of another key is placed after it here, and both keys stay.
        /// Unity instead keeps the moved key at its old time when a key already exists at the new
        /// time.
        /// </summary>
        public int MoveKey(int index, Keyframe key)
        {
            keyList.RemoveAt(index);
            return Insert(key);
        }

        public float Evaluate(float time)
        {
            int count = keyList.Count;
            if (count == 0)
            {
                return 0f;
            }
            Keyframe first = keyList[0];
            Keyframe last = keyList[count - 1];
            if (count == 1 || time <= first.time)
            {
                return first.value;
            }
            if (time >= last.time)
            {
                return last.value;
            }
            int lo = 0;
            int hi = count - 1;
            while (hi - lo > 1)
            {
                int mid = (lo + hi) / 2;
                if (keyList[mid].time <= time)
                {
                    lo = mid;
                }
                else
                {
                    hi = mid;
                }
            }
            Keyframe k0 = keyList[lo];
            Keyframe k1 = keyList[hi];
            float dt = k1.time - k0.time;
            if (dt <= 0f || float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent))
            {
                return k0.value;
            }
            // Cubic Hermite on s in [0,1]; the tangents are slopes per unit time, so they scale by dt.
            float s = (time - k0.time) / dt;
            float s2 = s * s;
            float s3 = s2 * s;
            float h00 = 2f * s3 - 3f * s2 + 1f;
            float h10 = s3 - 2f * s2 + s;
            float h01 = -2f * s3 + 3f * s2;
            float h11 = s3 - s2;
            return h00 * k0.value + h10 * dt * k0.outTangent + h01 * k1.value + h11 * dt * k1.inTangent;
        }

        private int Insert(Keyframe key)
        {
            int index = 0;
            while (index < keyList.Count && keyList[index].time <= key.time)
            {
                index++;
            }
            keyList.Insert(index, key);
            return index;
        }

        private void SortKeys()
        {
            for (int i = 1; i < keyList.Count; i++)
            {
                Keyframe key = keyList[i];
                int j = i - 1;
                while (j >= 0 && keyList[j].time > key.time)
                {
                    keyList[j + 1] = keyList[j];
                    j--;
                }
                keyList[j + 1] = key;
            }
        }
    }
}
