// Stand-in for UnityEngine.Graphics: there is no renderer, so a blit does nothing (Unity is absent).
namespace UnityEngine
{
    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest)
        {
        }

        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1)
        {
        }
    }
}
