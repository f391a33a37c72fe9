// Stand-in for UnityEngine.RenderSettings: the scene's ambient light, fog and skybox, kept as set (Unity is absent).
namespace UnityEngine
{
    public static class RenderSettings
    {
        public static Color ambientSkyColor;
        public static Color ambientEquatorColor;
        public static Color ambientGroundColor;
        public static float ambientIntensity = 1f;
        public static Color fogColor;
        public static float fogStartDistance;
        public static float fogEndDistance = 300f;
        public static Material skybox;
    }
}
