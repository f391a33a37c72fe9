// Stand-in for UnityEngine.Audio's mixer and snapshots: they keep the values and the snapshot the game sets (Unity is absent).
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> values = new Dictionary<string, float>();
        internal AudioMixerSnapshot current;

        // The host's side: a snapshot of this mixer; the first is the current one.
        internal AudioMixerSnapshot AddSnapshot(string name)
        {
            AudioMixerSnapshot s = new AudioMixerSnapshot { name = name, mixer = this };
            if (current == null)
                current = s;
            return s;
        }

        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return values.TryGetValue(name, out value);
        }
    }

    public class AudioMixerSnapshot : Object
    {
        internal AudioMixer mixer;

        public void TransitionTo(float timeToReach)
        {
            mixer.current = this;
        }
    }
}
