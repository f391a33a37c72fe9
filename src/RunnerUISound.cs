/*
 * Static entry points backed by one RunnerUISound instance, created from a Resources prefab on
 * first use. The instance's serialized fields supply the source, the clips and the pitch range.
 */
using UnityEngine;

public class RunnerUISound : MonoBehaviour
{
    public AudioSource source;

    public AudioClip SelectionCharacterClip;
    public AudioClip ButtonClip;

    private static RunnerUISound _instance;

    private static RunnerUISound instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject prefab = Resources.Load<GameObject>("UISoundPrefab");

                GameObject obj = GameObject.Instantiate(prefab);

                _instance = obj.GetComponent<RunnerUISound>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Both default to 1, so selection sounds play at normal pitch unless the prefab widens the
    /// range.
    /// </summary>
    public float minPitch = 1;
    public float maxPitch = 1;

    public static void PlaySelectionCharacterSound()
    {
        instance.source.pitch = Random.Range(instance.minPitch, instance.maxPitch);
        instance.source.PlayOneShot(instance.SelectionCharacterClip);
    }

    public static void PlayButtonSound()
    {
        // Resets the pitch on the shared source, which the random pitch of a selection sound may
        // have changed.
        instance.source.pitch = 1;
        instance.source.PlayOneShot(instance.ButtonClip);
    }
}
