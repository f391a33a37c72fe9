// Stand-in for PlayerPrefsX, a community script that keeps bools, vectors and string arrays in PlayerPrefs.
using System.Globalization;
using System.Text.Json;
using UnityEngine;

public static class PlayerPrefsX
{
    public static void SetBool(string name, bool value)
    {
        PlayerPrefs.SetInt(name, value ? 1 : 0);
    }

    public static bool GetBool(string name, bool defaultValue = false)
    {
        return PlayerPrefs.HasKey(name) ? PlayerPrefs.GetInt(name) == 1 : defaultValue;
    }

    public static void SetVector2(string key, Vector2 vector)
    {
        // The community script stores vectors in its own encoded form, so values it saved do not
        // parse here.
        PlayerPrefs.SetString(key, vector.x.ToString("R", CultureInfo.InvariantCulture) + " " + vector.y.ToString("R", CultureInfo.InvariantCulture));
    }

    public static Vector2 GetVector2(string key, Vector2 defaultValue)
    {
        if (!PlayerPrefs.HasKey(key))
            return defaultValue;
        string[] parts = PlayerPrefs.GetString(key).Split(' ');
        return new Vector2(float.Parse(parts[0], CultureInfo.InvariantCulture), float.Parse(parts[1], CultureInfo.InvariantCulture));
    }

    public static void SetStringArray(string key, string[] stringArray)
    {
        PlayerPrefs.SetString(key, JsonSerializer.Serialize(stringArray));
    }

    public static string[] GetStringArray(string key, string defaultValue, int defaultSize)
    {
        if (PlayerPrefs.HasKey(key))
            return JsonSerializer.Deserialize<string[]>(PlayerPrefs.GetString(key));
        string[] array = new string[defaultSize];
        for (int i = 0; i < defaultSize; i++)
            array[i] = defaultValue;
        return array;
    }
}
