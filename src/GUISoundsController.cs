/*
 * Plays one-shot UI feedback clips chosen at random from three arrays, all on one shared
 * AudioSource. Each method returns silently when its array is empty.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class GUISoundsController : MonoBehaviour
{
    public AudioClip[] TreasureFoundClips;
    public AudioClip[] AllTreasureFoundClips;
    public AudioClip[] CountAwardsClips;

    private AudioSource source;

    void Awake()
    {
        source = GetComponent<AudioSource>();
    }

    public void PlayTreasureFoundSound()
    {
        if (TreasureFoundClips.Length > 0)
        {
            source.PlayOneShot(TreasureFoundClips[UnityEngine.Random.Range(0, TreasureFoundClips.Length)]);
        }
    }

    public void PlayAllTreasureFoundSound()
    {
        if (AllTreasureFoundClips.Length > 0)
        {
            source.PlayOneShot(AllTreasureFoundClips[UnityEngine.Random.Range(0, AllTreasureFoundClips.Length)]);
        }
    }

    public void PlayPrizeSound()
    {
        if (CountAwardsClips.Length > 0)
        {
            // The source volume stays at 0.5 after this call. Later treasure one-shots on the same
            // source, whose volume scale multiplies it, therefore also play at half volume.
            source.volume = 0.5f;
            source.PlayOneShot(CountAwardsClips[UnityEngine.Random.Range(0, CountAwardsClips.Length)]);
        }
    }
}
