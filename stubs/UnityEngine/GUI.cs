// Stand-in for UnityEngine.GUI: immediate-mode controls, which draw nothing and keep the value given (Unity is absent).
namespace UnityEngine
{
    public class GUI
    {
        public static string TextField(Rect position, string text)
        {
            return text;
        }

        public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue)
        {
            return value;
        }
    }
}
