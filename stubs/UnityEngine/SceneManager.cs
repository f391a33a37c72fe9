// Stand-in for UnityEngine.SceneManagement: loads the scenes the host registered, by name or build index (Unity is absent).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        internal float progressValue;

        public bool allowSceneActivation = true;

        public bool isDone
        {
            get { return done; }
        }

        public float progress
        {
            get { return progressValue; }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal int handle;
        internal string sceneName;
        internal int index;

        public string name
        {
            get { return sceneName; }
        }

        public int buildIndex
        {
            get { return index; }
        }

        public GameObject[] GetRootGameObjects()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject go in Engine.LiveObjects())
                if (go.transform.parent == null && go.scene.handle == handle)
                    roots.Add(go);
            return roots.ToArray();
        }

        public static bool operator ==(Scene a, Scene b)
        {
            return a.handle == b.handle;
        }

        public static bool operator !=(Scene a, Scene b)
        {
            return a.handle != b.handle;
        }

        public override bool Equals(object other)
        {
            return other is Scene && ((Scene)other).handle == handle;
        }

        public override int GetHashCode()
        {
            return handle;
        }
    }

    public static class SceneManager
    {
        private class Registered
        {
            public string name;
            public int index;
            public Action build;
        }

        private class Pending
        {
            public AsyncOperation operation;
            public Registered scene;
        }

        private static readonly List<Registered> registered = new List<Registered>();
        private static readonly List<Pending> pending = new List<Pending>();
        private static Scene active = new Scene { handle = 1, sceneName = "", index = -1 };
        private static int nextHandle = 1;

        internal static readonly Scene DontDestroyOnLoadScene = new Scene { handle = -1, sceneName = "DontDestroyOnLoad", index = -1 };

        internal static void Reset()
        {
            registered.Clear();
            pending.Clear();
            active = new Scene { handle = ++nextHandle, sceneName = "", index = -1 };
        }

        // The host's side: a scene of the build, made by a builder that creates its objects as the scene file would.
        internal static void Register(string name, int buildIndex, Action build)
        {
            registered.Add(new Registered { name = name, index = buildIndex, build = build });
        }

        public static int sceneCount
        {
            get { return 1; }
        }

        public static Scene GetActiveScene()
        {
            return active;
        }

        public static void LoadScene(string sceneName)
        {
            // Unity finishes a LoadScene in the next frame. Here it goes through the same queue as
            // LoadSceneAsync, so Process first raises it to 0.9 and only builds the scene at the
            // second frame end after the call.
            Queue(registered.Find(r => r.name == sceneName), sceneName);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Queue(registered.Find(r => r.index == sceneBuildIndex), "#" + sceneBuildIndex);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return Queue(registered.Find(r => r.name == sceneName), sceneName);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            return Queue(registered.Find(r => r.index == sceneBuildIndex), "#" + sceneBuildIndex);
        }

        private static AsyncOperation Queue(Registered scene, string asked)
        {
            AsyncOperation op = new AsyncOperation();
            if (scene == null)
            {
                Debug.LogError("Scene '" + asked + "' couldn't be loaded because it has not been added to the build settings");
                op.done = true;
                return op;
            }
            pending.Add(new Pending { operation = op, scene = scene });
            return op;
        }

        // Called at the end of each frame: a load reaches 0.9 in one frame, then waits for its activation, in order.
        internal static void Process()
        {
            while (pending.Count > 0)
            {
                Pending p = pending[0];
                if (p.operation.progressValue < 0.9f)
                {
                    p.operation.progressValue = 0.9f;
                    return;
                }
                if (!p.operation.allowSceneActivation)
                    return;
                pending.RemoveAt(0);
                Load(p.scene);
                p.operation.progressValue = 1f;
                p.operation.done = true;
            }
        }

        // Loads at once: what the active scene holds is destroyed, the builder runs, every script wakes,
        // then OnLevelWasLoaded reaches every object.
        internal static void LoadNow(string name)
        {
            Load(registered.Find(r => r.name == name));
        }

        internal static void LoadNow(int buildIndex)
        {
            Load(registered.Find(r => r.index == buildIndex));
        }

        private static void Load(Registered scene)
        {
            foreach (GameObject root in active.GetRootGameObjects())
                Engine.DestroyNow(root);
            active = new Scene { handle = ++nextHandle, sceneName = scene.name, index = scene.index };
            Engine.Deferred(scene.build);
            foreach (GameObject go in Engine.LiveObjects())
                if (go.activeInHierarchy)
                    Messages.Send(go, "OnLevelWasLoaded", scene.index);
        }
    }
}
