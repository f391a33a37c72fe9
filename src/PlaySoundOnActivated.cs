/*
 * An activation hook. Entering plays one random, non-looping clip unless one is already playing,
 * and restarting stops it.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class PlaySoundOnActivated : MonoBehaviour,IActivable
{
    public AudioClip[] clips;

    private AudioSource source;

    void Awake()
    {
        source = GetComponent<AudioSource>();
        source.loop = false;
    }

    public void OnActivatorEnter()
    {
        if (!source.isPlaying)
        {
            // clips needs at least one entry, because the index is drawn from its length without a
            // check.
            source.clip = clips[Random.Range(0, clips.Length)];
            source.Play();
        }
    }

    public void OnActivatorRestart()
    {
        if (source.isPlaying)
        {
            source.Stop();
        }
    }

}
