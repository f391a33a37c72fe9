// Stand-in for UnityEngine.UI.Text, a UI label (Unity is absent).
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
        public Color color = Color.white;
    }
}
