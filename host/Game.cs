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
        SceneManager.Register("KiduRunnerMatch", 3, Scenes.BuildMatch);
        RegisterLayers();
        Prefabs.Register();
        Prefabs.RegisterNetwork();
    }

    // The layer names of the project's settings, for the layers Layers numbers.
    private static void RegisterLayers()
    {
        LayerMask.SetLayerName(Layers.Player, "Player");
        LayerMask.SetLayerName(Layers.Ground, "Ground");
        LayerMask.SetLayerName(Layers.Activator, "Activator");
        LayerMask.SetLayerName(Layers.Triggers, "Triggers");
        LayerMask.SetLayerName(Layers.LayerPlatformsB1, "PlatformsB1");
        LayerMask.SetLayerName(Layers.LayerA1, "LayerA1");
        LayerMask.SetLayerName(Layers.LayerB1, "LayerB1");
    }

    // Unity starts a phone game by loading scene 0.
    public static void Boot(string prefsPath)
    {
        PlayerPrefs.FilePath = prefsPath;
        Register();
        SceneManager.LoadNow(0);
    }
}
