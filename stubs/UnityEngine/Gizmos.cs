// Stand-in for UnityEngine.Gizmos: editor drawing, which draws nothing here (Unity is absent).
namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color = Color.white;
        public static Matrix4x4 matrix = Matrix4x4.identity;

        /// <summary>
        /// Draw methods are empty; Unity draws these in its editor.
        /// </summary>
        public static void DrawCube(Vector3 center, Vector3 size)
        {
        }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }

        public static void DrawFrustum(Vector3 center, float fov, float maxRange, float minRange, float aspect)
        {
        }
    }
}
