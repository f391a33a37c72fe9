/*
 * Switches one AudioSource between a grab clip and a timer clip. timingActive tracks this
 * instance's timer, while the static PlayingTime allows only one timer at a time across all
 * instances. StopSound clears both flags. MuteTimerSound silences the timer but leaves both flags
 * set, so the timer cannot restart until StopSound runs.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class MechanismSoundPlayer : MonoBehaviour {

    public AudioClip grabbedClip;
    public AudioClip timeClip;

    /// <summary>
    /// Because it is static, every instance shares this value and it outlives scene loads until
    /// StopSound resets it.
    /// </summary>
    public static bool PlayingTime;

    private bool timingActive;

    private AudioSource source;

    void Awake()
    {
        source = GetComponent<AudioSource>();
    }

    public void PlayGrabbedSound()
    {
        // A running timer is cut so the grab clip can start. If a grab clip is already playing, it
        // is not restarted.
        if (timingActive)
        {
            source.Stop();
        }

        if (!source.isPlaying)
        {
            source.clip = grabbedClip;
            source.Play();
            timingActive = false;
        }
    }

    /// <summary>
    /// The shared flag is set once the timer starts, so a second caller stays blocked until
    /// StopSound.
    /// </summary>
    public void PlayTimingSound()
    {
        if (PlayingTime) return;

        if (timingActive) return;

        // Also stops any grab clip still playing before the timer clip takes over the source.
        StopSound();

        PlayingTime = true;
        source.clip = timeClip;
        source.Play();
        timingActive = true;
    }

    public void StopSound()
    {
        if (PlayingTime)
        {
            PlayingTime = false;
        }

        if (source.isPlaying)
        {
            source.Stop();
        }

        timingActive = false;
    }

    public void MuteTimerSound()
    {
        if (source.isPlaying && timingActive)
        {
            source.Stop();
        }
    }
}
