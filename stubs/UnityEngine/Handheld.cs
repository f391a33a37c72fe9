// Stand-in for UnityEngine.Handheld: the phone's vibrator, which logs here (Unity is absent).
namespace UnityEngine
{
    public class Handheld
    {
        public static void Vibrate()
        {
            Debug.Log("Handheld.Vibrate: the phone vibrates");
        }
    }
}
