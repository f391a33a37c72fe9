// Stand-in for UnityEngine.AudioClip: a blank clip with a name and a length (Unity is absent).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        private float clipLength;

        public float length
        {
            get { return clipLength; }
        }

        // The host's side: a silent clip of the given length in seconds.
        internal static AudioClip Blank(string name, float length)
        {
            return new AudioClip { name = name, clipLength = length };
        }
    }
}
