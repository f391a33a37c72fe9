// Stand-in for UnityEngine.UI.RawImage, a UI image showing a texture (Unity is absent).
namespace UnityEngine.UI
{
    public class RawImage : MonoBehaviour
    {
        public Texture texture;
    }
}
