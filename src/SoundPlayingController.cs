/*
 * Connects the options-menu volume sliders and mute toggles to the master mixer. Start loads the
 * saved slider values. Each setter maps a 0 to 1 slider value to decibels, writes it to an exposed
 * mixer parameter, switches its toggle to match and saves the raw slider value.
 */
using UnityEngine;
using UnityEngine.Audio;

public class SoundPlayingController : MonoBehaviour
{

    public AudioMixer MasterMixer;
    public AudioMixerSnapshot UnmuteSnapshot, MuteSnapshot;
    public UISlider sliderSFX,sliderMusic;
    public ToggleImage toggleSFX, toggleMusic;
    private bool mute;

    public float transitionDuration = 1f;

    public float maxVolume = 10;
    public float minVolume = -20;

    private void Start()
    {
        sliderSFX.value = GlobalConfig.GetSfxVolumeValue();
        sliderMusic.value = GlobalConfig.GetMusicVolumeValue();
    }

    public void SetSfxVolume(float volumeValue)
    {
        // -80 dB is the mixer's floor, used as silence for slider values below 0.01.
        float vol = -80;

        if (volumeValue >= 0.01f)
        {
            // With minVolume -20 and maxVolume 10 this is 30 * v - 20: v = 1 gives 10 dB, v = 0.5
            // gives -5 dB, and v = 0.01 gives -19.7 dB. The absolute values make this a min-to-max
            // mapping only when minVolume <= 0 <= maxVolume.
            vol = (Mathf.Abs(minVolume) + Mathf.Abs(maxVolume)) * volumeValue - Mathf.Abs(minVolume);

            // The toggle is flipped only when its state disagrees, so the slider and toggle stay
            // in step without toggling twice.
            if (!toggleSFX.on)
            {
                toggleSFX.Toggle();
            }
        }
        else if(toggleSFX.on)
        {
            toggleSFX.Toggle();
        }

        MasterMixer.SetFloat("SfxVol", vol);

        GlobalConfig.SaveSfxVolume(volumeValue);
    }

    public void SetMusicVolume(float volumeValue)
    {
        float vol = -80;

        if (volumeValue >= 0.01f)
        {
            // Same mapping as the effects slider. Example: v = 0.25 gives 30 * 0.25 - 20 = -12.5
            // dB.
            vol = (Mathf.Abs(minVolume) + Mathf.Abs(maxVolume)) * volumeValue - Mathf.Abs(minVolume);

            if (!toggleMusic.on)
            {
                toggleMusic.Toggle();
            }
        }
        else if (toggleMusic.on)
        {
            toggleMusic.Toggle();
        }

        MasterMixer.SetFloat("MusicVol", vol);

        GlobalConfig.SaveMusicVolume(volumeValue);
    }
}
