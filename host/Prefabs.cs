/*
 * Registers a builder under a Resources name for each prefab, plus the tutorial, scenery and prize
 * graphics builders. It also creates the Master audio mixer before any builder can run, because
 * AudioResource adds its snapshots to it. Sound gives each sound prefab its own source, and Clip
 * gives it a blank clip of a set length.
 */
using UnityEngine;
using UnityEngine.Audio;

// The prefabs under Resources/, built as assets the first time the game loads them, and the game's
// audio mixer asset.
public static partial class Prefabs
{
    /// <summary>
    /// ThemeSounds builds one entry per name in this order, so theme entry i always belongs to
    /// Themes[i].
    /// </summary>
    public static readonly string[] Themes = { "Mayan", "Celtic", "China" };

    public static AudioMixer Mixer;

    public static void Register()
    {
        // Set first: the AudioResource builder reads Mixer whenever it is loaded, and it would be
        // null before this line.
        Mixer = new AudioMixer { name = "Master" };
        Resources.Register("Inter Scene Loader", () => Scenes.Add<InterScene>("Inter Scene Loader").gameObject);
        Resources.Register("AudioResource", AudioResource);
        Resources.Register("UISoundPrefab", UISound);
        Resources.Register("PrizeSoundPrefab", () => Sound("PrizeSoundPrefab", 0.5f).gameObject);
        Resources.Register("CollapsableSoundController", () => Sound("CollapsableSoundController", 1f).gameObject);
        Resources.Register("Theme Sounds", ThemeSounds);
        Scenes.RegisterTutorial();
        Scenes.RegisterScenery();
        Resources.Register("PrizeGraphics", Modules.PrizeGraphics);
    }

    public static AudioClip Clip(string name, float length = 1f)
    {
        return AudioClip.Blank(name, length);
    }

    private static AudioSource Sound(string name, float length)
    {
        AudioSource source = Scenes.Add<AudioSource>(name);
        // Off so the clip plays only when a script asks for it, not when the prefab wakes.
        source.playOnAwake = false;
        source.clip = Clip(name, length);
        return source;
    }

    private static GameObject AudioResource()
    {
        RuntimeAudioResources audio = Scenes.Add<RuntimeAudioResources>("AudioResource");
        audio.DeathSnapshots = new[] { Mixer.AddSnapshot("Death") };
        audio.InGameSnapshots = new[] { Mixer.AddSnapshot("InGame") };
        return audio.gameObject;
    }

    private static GameObject UISound()
    {
        // Reuses the AudioSource that Sound added rather than adding a second one.
        RunnerUISound ui = Sound("UISoundPrefab", 0.3f).gameObject.AddComponent<RunnerUISound>();
        ui.source = ui.GetComponent<AudioSource>();
        ui.SelectionCharacterClip = Clip("Selection Character", 0.3f);
        ui.ButtonClip = Clip("Button", 0.2f);
        return ui.gameObject;
    }

    // The theme music: an outside and an inside track per theme.
    private static GameObject ThemeSounds()
    {
        ThemeSoundsController theme = Scenes.Add<ThemeSoundsController>("Theme Sounds");
        theme.themeClips = new ThemeSoundsController.ThemeClips[Themes.Length];
        // For i = 0 this gives the clips "Mayan Outside" and "Mayan Inside", each of length 60.
        for (int i = 0; i < Themes.Length; i++)
            theme.themeClips[i] = new ThemeSoundsController.ThemeClips
            {
                name = Themes[i],
                outside = new[] { Clip(Themes[i] + " Outside", 60f) },
                inside = new[] { Clip(Themes[i] + " Inside", 60f) }
            };
        return theme.gameObject;
    }
}
