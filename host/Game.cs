using UnityEngine;
using UnityEngine.SceneManagement;

// The build's scenes and Resources, as Unity's build settings hold them, and the launch itself.
public static class Game
{
    public const string IntroScene = "Intro";
    public const string MainScene = "KiduRunner";
    public const string InterSceneName = "InterScene";

    public static void Register()
    {
        SceneManager.Register(IntroScene, 0, Scenes.BuildIntro);
        SceneManager.Register(MainScene, 1, Scenes.BuildMain);
        SceneManager.Register(InterSceneName, 2, Scenes.BuildInter);
        Prefabs.Register();
    }

    // Unity starts a phone game by loading scene 0.
    public static void Boot(string prefsPath)
    {
        PlayerPrefs.FilePath = prefsPath;
        Register();
        SceneManager.LoadNow(0);
    }
}
