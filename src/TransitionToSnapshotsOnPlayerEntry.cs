/*
 * When a player-layer collider enters this trigger, each listed mixer snapshot is transitioned to
 * over OverTime seconds, in list order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class TransitionToSnapshotsOnPlayerEntry : MonoBehaviour {

    public List<AudioMixerSnapshot> Snapshots;
    public float OverTime;

    void OnTriggerEnter(Collider c)
    {
        if (c.gameObject.layer != Layers.Player) return;

        foreach (AudioMixerSnapshot s in Snapshots)
        {
            s.TransitionTo(OverTime);
        }
    }
}
