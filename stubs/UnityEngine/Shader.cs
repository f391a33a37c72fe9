// Stand-in for UnityEngine.Shader: a named placeholder and stable property ids (Unity is absent).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
        private static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        public static Shader Find(string name)
        {
            Shader s;
            // Any name gives a shader in this stub, even one that exists nowhere. Unity returns
            // null when no shader of that name is found.
            if (!found.TryGetValue(name, out s))
                found[name] = s = new Shader { name = name };
            return s;
        }

        public static int PropertyToID(string name)
        {
            int id;
            if (!ids.TryGetValue(name, out id))
                ids[name] = id = ids.Count + 1;
            return id;
        }
    }
}
