// Stand-in for UnityEngine.PlayerPrefs: kept for real in a file whose path the host gives (Unity is absent).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, string[]> values = new Dictionary<string, string[]>();
        private static string path;

        // The host's side: where the preferences live; what the file holds is read at once.
        internal static string FilePath
        {
            get { return path; }
            set
            {
                path = value;
                values = path != null && File.Exists(path)
                    ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(path))
                    : new Dictionary<string, string[]>();
            }
        }

        private static void Set(string key, string type, string value)
        {
            values[key] = new[] { type, value };
            // Every set, and every delete too, rewrites the whole file at once, while Unity keeps
            // changes in memory until Save is called or the application quits.
            Save();
        }

        private static string Get(string key, string type)
        {
            string[] v;
            return values.TryGetValue(key, out v) && v[0] == type ? v[1] : null;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, "int", value.ToString(CultureInfo.InvariantCulture));
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, "float", value.ToString("R", CultureInfo.InvariantCulture));
        }

        public static void SetString(string key, string value)
        {
            Set(key, "string", value);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string v = Get(key, "int");
            return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            string v = Get(key, "float");
            return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string v = Get(key, "string");
            return v ?? defaultValue;
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            values.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            values.Clear();
            Save();
        }

        public static void Save()
        {
            if (path != null)
                File.WriteAllText(path, JsonSerializer.Serialize(values));
        }
    }
}
