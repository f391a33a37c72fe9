/*
 * When a player-layer collider leaves this trigger, each listed mixer snapshot is transitioned to
 * over OverTime seconds, in list order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class TransitionToSnapshotsOnPlayerExit : MonoBehaviour
{

    public List<AudioMixerSnapshot> Snapshots;
    public float OverTime;

    void OnTriggerExit(Collider c)
    {
        if (c.gameObject.layer != Layers.Player) return;

        foreach (AudioMixerSnapshot s in Snapshots)
        {
            s.TransitionTo(OverTime);
        }
    }
}
