using UnityEngine;

// The main scene's run: the camera rig, the player and the level.
public static partial class Scenes
{
    private static void BuildRun()
    {
        Make("Main Camera").AddComponent<Camera>().tag = "MainCamera";
    }
}
