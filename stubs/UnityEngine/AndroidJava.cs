// Stand-in for UnityEngine.AndroidJavaObject, the bridge to Java on Android: the call it would make is logged.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        private readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Debug.Log("Java: new " + className + "(" + string.Join(", ", args) + ")");
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Debug.Log("Java: " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
        }
    }
}
