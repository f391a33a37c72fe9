using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Mirror of NotifyIActivable: notifications call OnActivatorRestart on the scripts, and respawn
/// (or a return, with enterOnReturn) calls OnActivatorEnter to undo it.
/// </summary>
public class NotifyIActivableRestart : MonoBehaviour, IRespawn, INotify
{
    public GameObject[] activables;
    public MonoBehaviour[] iActivables;
    public List<IActivable> activableScripts = new List<IActivable>();
    public float delay;
    public bool notifyOnStart = false;
    public bool notifyOnEnd = true;
    public bool respawn;
    public bool enterOnReturn;
    public bool ignoreSources;
    public bool onlyOnce = false;

    bool activated;
    bool invoking;

    void Awake()
    {
        // With ignoreSources, only the iActivables list is used.
        if (!ignoreSources)
        {
            // First get all the script from the GameObjects
            foreach (GameObject g in activables)
            {
                IActivable[] iActivableScrips = g.GetComponents<IActivable>();

                foreach (IActivable component in iActivableScrips)
                {
                    // Duplicates are skipped so each script is restarted once.
                    if (!activableScripts.Contains(component))
                    {
                        activableScripts.Add(component);
                    }
                }
            }
        }

        // Then get all the IActivable scripts
        foreach (MonoBehaviour mono in iActivables)
        {
            // Entries that do not implement IActivable are ignored.
            if (mono is IActivable)
            {
                IActivable iActivableComponent = (IActivable)mono;

                if (!activableScripts.Contains(iActivableComponent))
                {
                    activableScripts.Add(iActivableComponent);
                }
            }
        }

        // Add to respawn objects
        Respawn.AddToRespawnList(this);
    }

    void Activate()
    {
        activated = true;
        foreach (IActivable i in activableScripts)
        {
            i.OnActivatorRestart();
        }
    }

    #region INotify implementation

    public void OnEnd()
    {
        // invoking stays true until a respawn or an entering return, so OnEnd restarts at most
        // once until then.
        if (notifyOnEnd && !invoking)
        {
            invoking = true;

            // Delays up to 0.01 seconds restart immediately.
            if (delay > 0.01f)
            {
                Invoke("Activate", delay);
            }
            else
            {
                Activate();
            }
        }
    }

    public void OnRespawn()
    {
        if (respawn)
        {
            // If it was already restarted on OnEnd, enter it again
            if (activated)
            {
                foreach (IActivable s in activableScripts)
                {
                    s.OnActivatorEnter();
                }
            }

            // Cancels a pending restart and clears the flags so notifications can fire again.
            CancelInvoke();
            invoking = false;
            activated = false;
        }
    }

    public void OnStart()
    {
        // With onlyOnce false, every OnStart restarts again.
        if (notifyOnStart && (!onlyOnce || !invoking))
        {
            invoking = true;

            if (delay > 0.01f)
            {
                Invoke("Activate", delay);
            }
            else
            {
                Activate();
            }
        }
    }

    public void OnReturn()
    {
        if (enterOnReturn)
        {
            // Cancels a pending restart, enters the scripts again to undo it and clears the flags,
            // as a respawn does, so the next notification restarts again.
            CancelInvoke();
            foreach (IActivable i in activableScripts)
            {
                i.OnActivatorEnter();
            }
            invoking = false;
            activated = false;
        }
    }

    public void OnCancel()
    {
    }

	public void OnExit()
	{
	}

    #endregion

    #region EDITOR

    [EditorButton("Get IActivables")]
    public void GetIActivables()
    {
        List<MonoBehaviour> monos = new List<MonoBehaviour>();

        // First get all the script from the GameObjects
        foreach (GameObject g in activables)
        {
            IActivable[] iActivableScrips = g.GetComponents<IActivable>();

            foreach (IActivable component in iActivableScrips)
            {
                MonoBehaviour mono = (MonoBehaviour)component;

                if (!monos.Contains(mono))
                {
                    monos.Add(mono);
                }
            }
        }

        // Then get all the IActivable scripts
        foreach (MonoBehaviour mon in iActivables)
        {
            if (mon is IActivable)
            {
                if (!monos.Contains(mon))
                {
                    monos.Add(mon);
                }
            }
        }

        int size = monos.Count;
        iActivables = new MonoBehaviour[size];
        for (int i = 0; i < size; i++)
        {
            iActivables[i] = monos[i];

        }
    }
    #endregion
}
