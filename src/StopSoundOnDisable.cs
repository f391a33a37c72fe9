/*
 * Stops this object's AudioSource whenever the component or its GameObject is disabled.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class StopSoundOnDisable : MonoBehaviour {

    private AudioSource source;

    void Awake()
    {
        source = GetComponent<AudioSource>();
    }

    void OnDisable()
    {
        source.Stop();
    }
}
