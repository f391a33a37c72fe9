/*
 * Creates the prize-sound object from a Resources prefab on first use, then replays its
 * AudioSource with a pitch from 0.75 to 1.25. Each call restarts the sound rather than layering
 * it.
 */
using UnityEngine;

public class PrizeSound
{
    private static AudioSource source;

    private static AudioSource Source
    {
        get
        {
            // Unity's overloaded null check also catches a destroyed object, so a new instance is
            // made after the old one is destroyed.
            if( source == null)
            {
                GameObject prefab = Resources.Load<GameObject>("PrizeSoundPrefab");

                GameObject obj = GameObject.Instantiate(prefab);

                source = obj.GetComponent<AudioSource>();
            }
            return source;
        }
    }

    public static void PlaySound()
    {
        if (Source.isPlaying)
        {
            Source.Stop();
        }

        Source.PlayWithRandomPitch(0.75f, 1.25f);
    }

}
