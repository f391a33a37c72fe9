// Stand-in for UnityEngine.Camera: a perspective projection over the host's screen size (Unity is absent).
using System;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// A perspective camera whose projection comes from field of view, aspect and clip planes
    /// unless one was set, with view and screen conversions over the whole screen; the engine's
    /// frame calls Render once per step.
    /// </summary>
    public enum CameraClearFlags
    {
        Skybox = 1,
        Depth = 3
    }

    [Flags]
    public enum DepthTextureMode
    {
        Depth = 1
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public float depth;
        public int cullingMask = -1;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public DepthTextureMode depthTextureMode;
        private float aspectValue;
        private bool aspectSet;
        private Matrix4x4 projectionValue;
        private bool projectionSet;

        public static Camera main
        {
            get
            {
                foreach (Object o in Engine.FindObjects(typeof(Camera)))
                {
                    Camera c = (Camera)o;
                    if (c.enabledValue && c.CompareTag("MainCamera"))
                        return c;
                }
                return null;
            }
        }

        public static int allCamerasCount
        {
            get { return GetAllCameras(new Camera[0]); }
        }

        // Fills the array with the enabled cameras on active objects and returns how many there are.
        public static int GetAllCameras(Camera[] cameras)
        {
            int n = 0;
            foreach (Object o in Engine.FindObjects(typeof(Camera)))
            {
                if (!((Camera)o).enabledValue)
                    continue;
                if (n < cameras.Length)
                    cameras[n] = (Camera)o;
                n++;
            }
            return n;
        }

        public int pixelWidth
        {
            // Always the full screen width: this stub has no viewport rect, while in Unity the
            // camera's pixel size follows its rect.
            get { return Screen.width; }
        }

        public int pixelHeight
        {
            get { return Screen.height; }
        }

        public float aspect
        {
            get { return aspectSet ? aspectValue : (float)pixelWidth / pixelHeight; }
            set
            {
                aspectValue = value;
                aspectSet = true;
            }
        }

        public Matrix4x4 projectionMatrix
        {
            get { return projectionSet ? projectionValue : Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane); }
            set
            {
                projectionValue = value;
                projectionSet = true;
            }
        }

        // The camera looks down +z of its transform; the view space looks down -z, as in OpenGL.
        public Matrix4x4 worldToCameraMatrix
        {
            get { return Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse; }
        }

        // x and y in pixels, z the depth in world units in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Matrix4x4 view = worldToCameraMatrix;
            Vector3 ndc = (projectionMatrix * view).MultiplyPoint(position);
            return new Vector3((ndc.x + 1f) * 0.5f * pixelWidth, (ndc.y + 1f) * 0.5f * pixelHeight, -view.MultiplyPoint3x4(position).z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Matrix4x4 view = worldToCameraMatrix;
            Matrix4x4 inverse = (projectionMatrix * view).inverse;
            float x = 2f * position.x / pixelWidth - 1f, y = 2f * position.y / pixelHeight - 1f;
            Vector3 near = inverse.MultiplyPoint(new Vector3(x, y, -1f));
            Vector3 far = inverse.MultiplyPoint(new Vector3(x, y, 1f));
            float nearDepth = -view.MultiplyPoint3x4(near).z, farDepth = -view.MultiplyPoint3x4(far).z;
            return near + (far - near) * ((position.z - nearDepth) / (farDepth - nearDepth));
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(near, ScreenToWorldPoint(new Vector3(position.x, position.y, farClipPlane)) - near);
        }

        // After the frame's LateUpdate each enabled camera "renders": the enabled scripts on its object get
        // OnRenderImage with its picture and the texture to write to, blank textures of the screen's size.
        internal static void Render()
        {
            // Cameras are visited in registry order, not sorted by depth as Unity renders them.
            foreach (Object o in Engine.FindObjects(typeof(Camera)))
            {
                Camera c = (Camera)o;
                if (!c.enabledValue)
                    continue;
                foreach (MonoBehaviour mb in c.GetComponents<MonoBehaviour>())
                {
                    MethodInfo m = mb.GetType().GetMethod("OnRenderImage", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    if (m == null || !mb.isActiveAndEnabled)
                        continue;
                    try
                    {
                        m.Invoke(mb, new object[] { new RenderTexture { width = c.pixelWidth, height = c.pixelHeight }, new RenderTexture { width = c.pixelWidth, height = c.pixelHeight } });
                    }
                    catch (TargetInvocationException e)
                    {
                        Debug.LogException(e.InnerException);
                    }
                }
            }
        }

        // Takes the other camera's settings, place and layer.
        public void CopyFrom(Camera other)
        {
            fieldOfView = other.fieldOfView;
            nearClipPlane = other.nearClipPlane;
            farClipPlane = other.farClipPlane;
            depth = other.depth;
            cullingMask = other.cullingMask;
            clearFlags = other.clearFlags;
            backgroundColor = other.backgroundColor;
            depthTextureMode = other.depthTextureMode;
            aspectValue = other.aspectValue;
            aspectSet = other.aspectSet;
            projectionValue = other.projectionValue;
            projectionSet = other.projectionSet;
            transform.position = other.transform.position;
            transform.rotation = other.transform.rotation;
            gameObject.layer = other.gameObject.layer;
        }
    }
}
