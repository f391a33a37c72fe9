/*
 * Builds a SoundPlayingController by hand with two toggles and two sliders that call its volume
 * setters. It lets one frame pass, then moves the sliders and reads the results back from the
 * mixer, GlobalConfig, PlayerPrefs and the toggle.
 */
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

// SoundPlayingController: the settings sliders drive the mixer in dB, the mute toggles, and the saved volumes.
public class SoundSettingsTests : EngineTest
{
    private readonly Texture on = new Texture();
    private readonly Texture off = new Texture();

    private ToggleImage Toggle(string name)
    {
        ToggleImage t = new GameObject(name).AddComponent<ToggleImage>();
        t.soundOn = on;
        t.soundOff = off;
        return t;
    }

    /// <summary>
    /// The delegate's first parameter is bound to the slider's value field, so each change calls
    /// the named method with the new slider value.
    /// </summary>
    private static UISlider Slider(string name, SoundPlayingController sound, string method)
    {
        UISlider slider = new GameObject(name).AddComponent<UISlider>();
        EventDelegate change = new EventDelegate(sound, method);
        change.parameters[0].obj = slider;
        change.parameters[0].field = "value";
        slider.onChange.Add(change);
        return slider;
    }

    private static float Mixer(AudioMixer mixer, string name)
    {
        float v;
        // GetFloat returns false for a parameter the mixer does not have, so the test fails here
        // instead of reading a default.
        Assert.True(mixer.GetFloat(name, out v));
        return v;
    }

    [Fact]
    public void SlidersSetTheMixerTheTogglesAndTheSavedVolumes()
    {
        SoundPlayingController sound = new GameObject("Sound").AddComponent<SoundPlayingController>();
        sound.MasterMixer = new AudioMixer();
        sound.toggleSFX = Toggle("SfxToggle");
        sound.toggleMusic = Toggle("MusicToggle");
        sound.sliderSFX = Slider("Sfx", sound, "SetSfxVolume");
        sound.sliderMusic = Slider("Music", sound, "SetMusicVolume");
        Frames(1);
        Assert.Equal(GlobalConfig.GetSfxVolumeValue(), sound.sliderSFX.value);
        Assert.Equal(GlobalConfig.GetMusicVolumeValue(), sound.sliderMusic.value);

        sound.sliderSFX.value = 0.5f;
        // The expected values pin the mapping: 0.5 gives -5 dB here, and 1 gives 10 dB below.
        Assert.Equal(-5f, Mixer(sound.MasterMixer, "SfxVol"), 3);
        Assert.Equal(0.5f, GlobalConfig.GetSfxVolumeValue());
        Assert.Equal(0.5f, PlayerPrefs.GetFloat(GlobalConfig.KEY_SFX_VOL));
        Assert.True(sound.toggleSFX.on);
        Assert.Same(on, sound.toggleSFX.GetComponent<UITexture>().mainTexture);

        // A value this small is expected to mute: the mixer drops to -80 dB and the toggle shows
        // its off texture, while the raw 0.005 is still saved.
        sound.sliderSFX.value = 0.005f;
        Assert.Equal(-80f, Mixer(sound.MasterMixer, "SfxVol"));
        Assert.Equal(0.005f, PlayerPrefs.GetFloat(GlobalConfig.KEY_SFX_VOL));
        Assert.False(sound.toggleSFX.on);
        Assert.Same(off, sound.toggleSFX.GetComponent<UITexture>().mainTexture);

        // Going through 0 first means the 1 that follows always differs from the slider's previous
        // value.
        sound.sliderMusic.value = 0f;
        sound.sliderMusic.value = 1f;
        Assert.Equal(10f, Mixer(sound.MasterMixer, "MusicVol"), 3);
        Assert.Equal(1f, GlobalConfig.GetMusicVolumeValue());
        Assert.Equal(1f, PlayerPrefs.GetFloat(GlobalConfig.KEY_MUSIC_VOL));
        Assert.True(sound.toggleMusic.on);
    }
}
