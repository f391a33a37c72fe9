using UnityEngine;
using UnityEngine.UI;

// The scenes of the build, each made by a builder that creates its objects from the game's classes and
// sets their inspector fields, as the scene file would. Art is a blank placeholder.
public static partial class Scenes
{
    public static GameObject Make(string name, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent, false);
        return go;
    }

    public static T Add<T>(string name, Transform parent = null) where T : Component
    {
        return Make(name, parent).AddComponent<T>();
    }

    // The intro: a movie of blank frames on a RawImage; at stopAtFrame its loading screen shows while
    // the main scene loads behind it.
    public static void BuildIntro()
    {
        Make("Main Camera").AddComponent<Camera>().tag = "MainCamera";
        PlayMovie movie = Add<PlayMovie>("Movie");
        movie.gameObject.AddComponent<RawImage>();
        movie.textures = new Texture[100];
        for (int i = 0; i < movie.textures.Length; i++)
            movie.textures[i] = new Texture { name = "intro" + i.ToString("0000"), width = 1920, height = 1080 };
        movie.fps = 24;
        movie.stopAtFrame = 80;
        movie.loadingScreen = Make("Loading", movie.transform);
        movie.loadingScreen.SetActive(false);
    }

    // The scene LoadingScreen passes through on the way to another level.
    public static void BuildInter()
    {
        Make("Main Camera").AddComponent<Camera>().tag = "MainCamera";
    }

    // The main scene: each part of it is built by its own file (Scenes.*.cs).
    public static void BuildMain()
    {
        BuildRun();
        BuildPrize();
        Modules.TrapRig();
        BuildLoadingScreen();
        BuildSettings();
        BuildScenery();
        BuildTutorial();
    }

    // The loading screen's panels fade in and out; the end of each fade calls LoadingScreen back, as
    // the panels' animations do in the scene.
    private static void BuildLoadingScreen()
    {
        LoadingScreen loading = Add<LoadingScreen>("Loading Screen");
        loading.openPanel = Fade("Open Panel", loading.transform, 1f, 0f, new EventDelegate(loading, "OnStop"));
        loading.closePanel = Fade("Close Panel", loading.transform, 0f, 1f, new EventDelegate(loading, "OnHide"));
        loading.closePanel.SetActive(false);
    }

    private static GameObject Fade(string name, Transform parent, float from, float to, EventDelegate onFinished)
    {
        UITexture panel = Add<UITexture>(name, parent);
        panel.alpha = from;
        TweenAlpha fade = panel.gameObject.AddComponent<TweenAlpha>();
        fade.from = from;
        fade.to = to;
        fade.duration = 0.5f;
        fade.onFinished.Add(onFinished);
        return panel.gameObject;
    }
}
