/*
 * Drives the main scene's config panel through named buttons and sliders, restarts, and checks
 * that the volumes, auto jump, orientation and FPS display are read back, with the volumes
 * reaching the audio mixer before the panel opens again. It also checks that the hidden FPS button
 * reveals the counter only on the third of three taps in quick succession, then disappears itself.
 */
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The settings in the main scene's config panel: what the player sets there is read back after a new
// start, and the FPS counter's hidden button wants three quick taps.
public class SettingsTests : RunTest
{
    private static void OpenConfig()
    {
        // Fails if the panel is already open, since Find sees only active objects, so each
        // OpenConfig must follow a closed panel. The 40 frames let it open.
        Assert.Null(GameObject.Find("Sfx Slider"));
        Assert.True(Commands.Click("Config"));
        Frames(40);
    }

    [Fact]
    public void SettingsAreKeptAcrossANewStart()
    {
        LoadMain();
        OpenConfig();
        Commands.Slide("Sfx Slider", 0.2f);
        Commands.Slide("Music Slider", 0f);
        // The click turns auto jump off, which Player.autoJump shows after the restart.
        Assert.True(Commands.Click("Auto Jump"));
        Assert.True(Commands.Click("Orientation"));
        Assert.Equal(ScreenOrientation.LandscapeRight, Screen.orientation);
        Assert.True(Commands.Click("FPS Toggle"));
        Assert.NotNull(GameObject.Find("FPS Display"));

        Restart();
        LoadMain();
        Assert.NotNull(GameObject.Find("FPS Display"));
        Assert.True(GlobalConfig.GetOrientationRight());
        Assert.Equal(ScreenOrientation.LandscapeRight, Screen.orientation);
        Assert.False(Player.autoJump);
        // The saved volumes reach the mixer at start, before the panel opens.
        float db;
        Assert.True(Prefabs.Mixer.GetFloat("SfxVol", out db));
        // A slider at 0.2 reads back as -14 dB and a slider at 0 as -80 dB.
        Assert.Equal(-14f, db, 3);
        Assert.True(Prefabs.Mixer.GetFloat("MusicVol", out db));
        Assert.Equal(-80f, db);
        OpenConfig();
        Assert.False(GameObject.Find("Auto Jump").GetComponent<UIToggle>().value);
        SoundPlayingController sound = Object.FindObjectOfType<SoundPlayingController>();
        Assert.Equal(0.2f, sound.sliderSFX.value);
        Assert.Equal(0f, sound.sliderMusic.value);
        Assert.False(sound.toggleMusic.on);
        // A second Orientation click switches back from LandscapeRight to LandscapeLeft.
        Assert.True(Commands.Click("Orientation"));
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
        Assert.True(Commands.Click("Config"));
        Frames(40);
        Assert.Null(GameObject.Find("Sfx Slider"));
    }

    [Fact]
    public void ThreeQuickTapsOnTheHiddenButtonRevealTheFPSCounter()
    {
        LoadMain();
        Assert.Null(GameObject.Find("FPS Display"));
        Commands.Click("FPS Hidden Button");
        Commands.Click("FPS Hidden Button");
        // The 70-frame pause breaks the run of taps, so the two taps after it are not enough; the
        // third one reveals the counter.
        Frames(70);
        Commands.Click("FPS Hidden Button");
        Commands.Click("FPS Hidden Button");
        Assert.Null(GameObject.Find("FPS Display"));
        Commands.Click("FPS Hidden Button");
        Assert.NotNull(GameObject.Find("FPS Display"));
        Assert.True(GlobalConfig.DisplayFPS());
        Assert.Null(GameObject.Find("FPS Hidden Button"));
        Frames(70);
        // After 70 frames the counter must show an int between 59 and 61.
        Assert.InRange(int.Parse(GameObject.Find("FPS").GetComponent<UILabel>().text), 59, 61);
    }
}
