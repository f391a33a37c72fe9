/*
 * Starts one looping ambient track when the object wakes, chosen at random from AmbientClips. An
 * empty array leaves the source configured but silent.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AmbientSoundController : MonoBehaviour
{

    public AudioClip[] AmbientClips;
    private AudioSource source;
    private AudioClip clipSelected;

    void Awake()
    {
        initializeAmbient();
    }

    public void initializeAmbient()
    {
        source = GetComponent<AudioSource>();
        source.loop = true;

        if(AmbientClips.Length > 0)
        {
            // The integer Random.Range excludes its upper bound, so 3 clips give index 0, 1 or 2.
            clipSelected = AmbientClips[Random.Range(0, AmbientClips.Length)];
            source.clip = clipSelected;
            source.Play();
        }

    }
}
