/*
 * Extension methods that set a random pitch on an AudioSource and then play it. The pitch stays on
 * the source, so later plays on it keep that pitch until something sets it again.
 */
using UnityEngine;

public static class AudioSourceExtensions
{
    public static void PlayWithRandomPitch(this AudioSource source, float min, float max)
    {
        source.pitch = Random.Range(min, max);
        source.Play();
    }

    public static void PlayOneShotWithRandomPitch(this AudioSource source, AudioClip clip,float volume, float min, float max)
    {
        source.pitch = Random.Range(min, max);
        source.PlayOneShot(clip,volume);
    }
}
