// Stand-in for UnityEngine.UI.Image, a UI image (Unity is absent).
namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Color color = Color.white;
    }
}
