// Stand-in for UnityEngine.Time: time advances by the host's fixed frame length, never by the wall clock (Unity is absent).
namespace UnityEngine
{
    public static class Time
    {
        public static float time
        {
            get { return Engine.inFixedStep ? Engine.fixedTime : Engine.time; }
        }

        public static float deltaTime
        {
            get { return Engine.inFixedStep ? Engine.fixedDeltaTime : Engine.deltaTime; }
        }

        public static float unscaledTime
        {
            // This is not switched inside fixed steps the way time and deltaTime are. Inside
            // FixedUpdate, Unity returns the fixed unscaled values instead.
            get { return Engine.unscaledTime; }
        }

        public static float unscaledDeltaTime
        {
            get { return Engine.unscaledDeltaTime; }
        }

        public static float realtimeSinceStartup
        {
            get { return Engine.realtime; }
        }

        public static float fixedDeltaTime
        {
            get { return Engine.fixedDeltaTime; }
            set { Engine.fixedDeltaTime = value; }
        }

        public static float timeScale
        {
            get { return Engine.timeScale; }
            set { Engine.timeScale = value; }
        }

        public static int frameCount
        {
            get { return Engine.frameCount; }
        }
    }
}
