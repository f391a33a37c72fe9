/*
 * A looping background-music player. Awake stops the source, and PlayBackgroundSound picks a
 * random clip from the requested theme's list.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class BackgroundSoundController : MonoBehaviour {

    [Serializable]
    public class AudioClipList
    {
        public AudioClip[] clips;
    }

    public AudioClipList[] ListClips;

    private AudioSource source;

    void Awake()
    {
        source = GetComponent<AudioSource>();
        source.loop = true;
        source.playOnAwake = false;
        source.Stop();
    }

    public void PlayBackgroundSound(int theme)
    {
        // A theme index at or beyond ListClips.Length returns without changing what is playing.
        if (theme < ListClips.Length)
        {
            AudioClip[] clips = ListClips[theme].clips;

            if (clips.Length > 0)
            {
                int indexClip = UnityEngine.Random.Range(0, clips.Length);

                // A clip equal to the current one is left running, so drawing the same track again
                // never restarts it. With a single clip in a theme, repeat calls have no effect.
                if (!clips[indexClip].Equals(source.clip))
                {
                    if (source.isPlaying)
                    {
                        source.Stop();
                    }

                    source.clip = clips[indexClip];

                    source.Play();
                }
            }
        }
    }

}
