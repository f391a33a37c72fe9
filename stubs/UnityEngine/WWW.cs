// Stand-in for UnityEngine.WWW: there is no network, so every download ends at once with an error.
namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        public WWW(string url)
        {
            error = "No network: " + url;
        }

        public string error { get; private set; }

        public Texture2D texture
        {
            get { return null; }
        }

        public override bool keepWaiting
        {
            get { return false; }
        }
    }
}
