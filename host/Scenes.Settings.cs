using UnityEngine;
using UnityEngine.Audio;

// The main scene's config menu: sound sliders, language toggles and the FPS counter.
public static partial class Scenes
{
    public static readonly string[] Languages = { "English", "French", "German", "Italian", "Portuguese", "Spanish", "Japanese", "Russian" };

    private static void BuildSettings()
    {
        Transform menu = Make("Config Menu").transform;
        BuildSound(menu);
        ChangeLocale locale = Add<ChangeLocale>("Locale", menu);
        foreach (string language in Languages)
            LanguageToggle(language, locale, menu);
        BuildFPSCounter(menu);
    }

    private static void BuildSound(Transform menu)
    {
        SoundPlayingController sound = Add<SoundPlayingController>("Sound Settings", menu);
        sound.MasterMixer = Prefabs.Mixer;
        sound.UnmuteSnapshot = sound.MasterMixer.AddSnapshot("Unmute");
        sound.MuteSnapshot = sound.MasterMixer.AddSnapshot("Mute");
        sound.toggleSFX = SoundToggle("Sfx Toggle", menu);
        sound.toggleMusic = SoundToggle("Music Toggle", menu);
        sound.sliderSFX = Slider("Sfx Slider", menu, new EventDelegate(sound, "SetSfxVolume"));
        sound.sliderMusic = Slider("Music Slider", menu, new EventDelegate(sound, "SetMusicVolume"));
    }

    private static ToggleImage SoundToggle(string name, Transform parent)
    {
        ToggleImage toggle = Add<ToggleImage>(name, parent);
        toggle.soundOn = new Texture { name = "Sound On" };
        toggle.soundOff = new Texture { name = "Sound Off" };
        return toggle;
    }

    // A slider hands its value to the method, as the slider's On Value Change does in the inspector.
    public static UISlider Slider(string name, Transform parent, EventDelegate onChange)
    {
        UISlider slider = Add<UISlider>(name, parent);
        onChange.parameters[0].obj = slider;
        onChange.parameters[0].field = "value";
        slider.onChange.Add(onChange);
        return slider;
    }

    public static UILabel Label(string name, Transform parent, string key = null)
    {
        UILabel label = Add<UILabel>(name, parent);
        if (key != null)
            label.gameObject.AddComponent<UILocalize>().key = key;
        return label;
    }

    // A language button: tapping it hands its localized label to ChangeLocale; the label's toggle
    // shows which language is on.
    private static void LanguageToggle(string language, ChangeLocale locale, Transform parent)
    {
        GameObject button = Make(language, parent);
        button.AddComponent<ToggleLanguage>();
        UILabel label = Label(language + " Label", button.transform, language);
        label.gameObject.AddComponent<UIToggle>();
        EventDelegate change = new EventDelegate(locale, "OnChangeLanguage");
        change.parameters[0].obj = label.GetComponent<UILocalize>();
        button.AddComponent<UIButton>().onClick.Add(change);
    }

    private static void BuildFPSCounter(Transform menu)
    {
        FPSCounter counter = Add<FPSCounter>("FPS Counter");
        GameObject display = Make("FPS Display", counter.transform);
        counter.background = Add<UITexture>("FPS Background", display.transform);
        counter.fps = Label("FPS", display.transform);
        counter.textures = new UITexture[10];
        for (int i = 0; i < counter.textures.Length; i++)
            counter.textures[i] = Add<UITexture>("FPS Bar " + i, display.transform);
        counter.fpsDisplayers = new[] { display };
        UIButton toggle = Add<UIButton>("FPS Toggle", menu);
        toggle.onClick.Add(new EventDelegate(counter, "ToggleFPS"));
        counter.hiddenButton = Add<UIButton>("FPS Hidden Button", counter.transform);
        counter.hiddenButton.onClick.Add(new EventDelegate(counter, "RevealFPS"));
    }
}
