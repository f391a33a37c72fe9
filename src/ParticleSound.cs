/*
 * Plays a random one-shot clip after stopping the source, so a new play cuts off the previous
 * sound. An empty clips array only stops it.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class ParticleSound : MonoBehaviour {

    public AudioClip[]  clips;

    private AudioSource source;

    void Awake()
    {
        source = GetComponent<AudioSource>();
    }

    public void PlaySound()
    {
        source.Stop();

        if (clips.Length > 0)
        {
            source.PlayOneShot(clips[Random.Range(0, clips.Length)]);
        }
    }

    public void StopSound()
    {
        source.Stop();
    }

}
