// Stand-in for UnityEngine.Light: a light's settings, kept as set (Unity is absent).
namespace UnityEngine
{
    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1f;
        public int cullingMask = -1;
    }
}
