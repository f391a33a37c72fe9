// Stand-in for UnityEngine.Texture and its kinds: blank placeholder images with a size (Unity is absent).
namespace UnityEngine
{
    public class Texture : Object
    {
        public int width;
        public int height;
        public FilterMode filterMode = FilterMode.Bilinear;
    }

    public class Texture2D : Texture
    {
    }

    public class RenderTexture : Texture
    {
        public RenderTextureFormat format;

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default)
        {
            // This always makes a new texture and drops depthBuffer. Unity hands back released
            // temporaries from a pool.
            return new RenderTexture { width = width, height = height, format = format };
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
        }
    }

    public enum FilterMode
    {
        Bilinear = 1
    }

    public enum RenderTextureFormat
    {
        Default = 7
    }
}
