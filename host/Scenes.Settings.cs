using UnityEngine;
using UnityEngine.Audio;

// The main scene's settings, inside the config panel the menu's Config button shows: sound sliders,
// auto jump, landscape orientation (kept shown on Android), the FPS counter's toggle and the language
// toggles. The sound settings (with their on/off icons), ChangeLocale and the FPS counter sit outside it,
// so that they start with the scene: the saved volumes reach the mixer and the saved language the labels.
public static partial class Scenes
{
    public static readonly string[] Languages = { "English", "French", "German", "Italian", "Portuguese", "Spanish", "Japanese", "Russian" };

    private static void BuildSettings()
    {
        RunnerGeneralUIController menu = Built<RunnerGeneralUIController>();
        Transform panel = menu.configTweener.tweenTarget.transform;
        Transform ui = menu.transform.parent;
        BuildSound(panel, ui);
        Label("Auto Jump Label", menu.autoJumpToggle.transform, "AutoJump").text = "Auto jump";
        UIButton orientation = Button("Orientation", panel, menu, "SwitchLandscapeOrientation");
        Label("Orientation Label", orientation.transform, "TurnScreen").text = "Turn the screen";
        SetActiveOS android = orientation.gameObject.AddComponent<SetActiveOS>();
        android.android = android.setActive = true;
        ChangeLocale locale = Add<ChangeLocale>("Locale", ui);
        foreach (string language in Languages)
            LanguageToggle(language, locale, panel);
        BuildFPSCounter(ui, panel);
    }

    private static void BuildSound(Transform panel, Transform ui)
    {
        SoundPlayingController sound = Add<SoundPlayingController>("Sound Settings", ui);
        sound.MasterMixer = Prefabs.Mixer;
        sound.UnmuteSnapshot = sound.MasterMixer.AddSnapshot("Unmute");
        sound.MuteSnapshot = sound.MasterMixer.AddSnapshot("Mute");
        sound.toggleSFX = SoundToggle("Sfx Toggle", sound.transform);
        sound.toggleMusic = SoundToggle("Music Toggle", sound.transform);
        sound.sliderSFX = Slider("Sfx Slider", panel, new EventDelegate(sound, "SetSfxVolume"));
        sound.sliderMusic = Slider("Music Slider", panel, new EventDelegate(sound, "SetMusicVolume"));
        Label("Sfx Label", sound.sliderSFX.transform, "Effects").text = "Effects";
        Label("Music Label", sound.sliderMusic.transform, "Music").text = "Music";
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

    // The counter's display shows while GlobalConfig says so; the config panel's toggle and three quick
    // taps on the hidden button in the corner switch it.
    private static void BuildFPSCounter(Transform ui, Transform panel)
    {
        FPSCounter counter = Add<FPSCounter>("FPS Counter", ui);
        GameObject display = Make("FPS Display", counter.transform);
        counter.background = Add<UITexture>("FPS Background", display.transform);
        counter.fps = Label("FPS", display.transform);
        counter.textures = new UITexture[10];
        for (int i = 0; i < counter.textures.Length; i++)
            counter.textures[i] = Add<UITexture>("FPS Bar " + i, display.transform);
        counter.fpsDisplayers = new[] { display };
        Label("FPS Toggle Label", Button("FPS Toggle", panel, counter, "ToggleFPS").transform, "ShowFPS").text = "Show FPS";
        counter.hiddenButton = Button("FPS Hidden Button", counter.transform, counter, "RevealFPS");
    }
}
