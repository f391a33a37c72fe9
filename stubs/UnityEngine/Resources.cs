// Stand-in for UnityEngine.Resources: returns the assets the host registered under a path (Unity is absent).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Func<Object>> builders = new Dictionary<string, Func<Object>>();
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        internal static void Reset()
        {
            builders.Clear();
            loaded.Clear();
        }

        // The host's side: an asset under a Resources path, built once, on its first load, as an asset.
        internal static void Register(string path, Func<Object> build)
        {
            builders[path] = build;
            loaded.Remove(path);
        }

        public static Object Load(string path)
        {
            Object asset;
            if (loaded.TryGetValue(path, out asset))
                return asset;
            Func<Object> build;
            if (!builders.TryGetValue(path, out build))
                return null;
            asset = Engine.BuildAsset(build);
            loaded[path] = asset;
            return asset;
        }

        public static T Load<T>(string path) where T : Object
        {
            Object asset = Load(path);
            if (asset is T)
                return (T)asset;
            GameObject go = asset as GameObject;
            return go != null && typeof(Component).IsAssignableFrom(typeof(T)) ? (T)(Object)go.GetComponent(typeof(T)) : null;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Nothing is unloaded here: the operation comes back already finished with progress 1.
            // In Unity it completes over later frames and frees assets nothing references.
            return new AsyncOperation { done = true, progressValue = 1f };
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            return so;
        }
    }
}
