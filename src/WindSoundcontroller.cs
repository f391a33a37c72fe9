/*
 * A looping wind sound with plain start and stop. The source property fetches the AudioSource on
 * first use, so calls made before Awake still find it.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class WindSoundcontroller : MonoBehaviour
{

    private AudioSource _source;
    private AudioSource source
    {
        get
        {
            if(_source == null)
            {
                _source = GetComponent<AudioSource>();
            }
            return _source;
        }
    }

    void Awake()
    {
        source.loop = true;
    }

    public void PlayWindSound()
    {
        // Calling this while the wind is already playing restarts the clip from the beginning.
        source.Play();
    }

    public void StopSound()
    {
        source.Stop();
    }

}
