/*
 * On a start or end notification, after delay, takes every IRespawn component on the listed
 * GameObjects out of the global respawn list, so later respawns leave them as they are. Components
 * are gathered once in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class NotifyIRespawn : MonoBehaviour, INotify
{
    public GameObject[] respawnableObjects;
    private List<IRespawn> respawnScripts = new List<IRespawn>();
    public float delay;
    public bool notifyOnStart = false;
    public bool notifyOnEnd = true;

    bool activated = false;

    void Awake()
    {
        foreach (GameObject g in respawnableObjects)
        {
            IRespawn[] respawnComponents = g.GetComponents<IRespawn>();

            foreach (IRespawn component in respawnComponents)
            {
                respawnScripts.Add(component);
            }
        }
    }

    void RemoveFromRespawnList()
    {
        // The first scheduled call does the removal, and any later ones return here.
        if (activated)
            return;

        activated = true;
        foreach (IRespawn rs in respawnScripts)
        {
            Respawn.RemoveFromRespawnList(rs);
        }
    }

    #region INotify implementation

    public void OnStart()
    {
        if (notifyOnStart)
        {
            Invoke("RemoveFromRespawnList", delay);
        }
    }

    public void OnEnd()
    {
        if (notifyOnEnd)
        {
            Invoke("RemoveFromRespawnList", delay);
        }
    }

    public void OnReturn()
    {
    }

    public void OnCancel()
    {
    }

	public void OnExit()
	{
	}

    #endregion
}
