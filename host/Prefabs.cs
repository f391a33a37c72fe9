using UnityEngine;

// The prefabs under Resources/, built as assets the first time the game loads them.
public static class Prefabs
{
    public static void Register()
    {
        Resources.Register("Inter Scene Loader", () => Scenes.Add<InterScene>("Inter Scene Loader").gameObject);
    }
}
