/*
 * A looping mechanism sound with guarded start and stop. The isPlaying checks keep repeated Play
 * calls from restarting the loop.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class CombinedMechanismSound : MonoBehaviour
{
    public AudioClip mechanismClip;

    private AudioSource source;

    void Awake()
    {
        source = GetComponent<AudioSource>();
        // The clip is copied to the source only here, so changing mechanismClip after Awake has no
        // effect.
        source.clip = mechanismClip;
        source.loop = true;
    }

    public void PlayMechanismSound()
    {
        if (!source.isPlaying)
        {
            source.Play();
        }
    }
    public void StopMechanismSound()
    {
        if (source.isPlaying)
        {
            source.Stop();
        }
    }
}
