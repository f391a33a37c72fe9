/*
 * Plays a random clip from clips once per life, either as a one-shot or as a loop, and is reset
 * through the IRespawn callback. soundPlaying latches after the first PlaySound, so later calls do
 * nothing until OnRespawn clears it. StopSound silences the source but leaves the latch set.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class CollisionSound : MonoBehaviour,IRespawn {

    private AudioSource source;

    private bool soundPlaying;

    public bool respawn = true;

    public AudioClip[] clips;
    public bool JustOneTime;

    void Awake()
    {
        if (respawn)
        {
            Respawn.AddToRespawnList(this, 0);
        }
        
        soundPlaying = false;
        source = GetComponent<AudioSource>();
        source.loop = false;
        source.playOnAwake = false;
    }

    public void PlaySound()
    {
        if (clips.Length>0 && !soundPlaying)
        {
            if (JustOneTime)
            {
                source.PlayOneShot(clips[Random.Range(0, clips.Length)]);
            }
            else
            {
                // In looping mode the clip keeps playing until StopSound or OnRespawn stops it.
                source.loop = true;
                source.clip = clips[Random.Range(0, clips.Length)];
                source.Play();
            }

            soundPlaying = true;
        }
    }

    public void StopSound()
    {
        if (source.isPlaying)
        {
            source.Stop();
        }
    }

    public void OnRespawn()
    {
        source.Stop();
        soundPlaying = false;
    }

}
