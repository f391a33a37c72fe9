/*
 * Collects IActivable scripts from the listed GameObjects (unless ignoreSources is set) and from
 * iActivables. It calls OnActivatorEnter on all of them when a start or end notification arrives,
 * either at once or after delay. The invoking flag marks that an activation was issued: OnEnd
 * fires only while it is clear, and OnStart does too when onlyOnce is set. A respawn with respawn
 * set undoes an activation and clears both flags. A return with restartOnReturn restarts the
 * scripts but leaves the flags alone.
 */
using UnityEngine;
using System.Collections.Generic;

public class NotifyIActivable : MonoBehaviour, IRespawn, INotify
{
    public GameObject[] activables;
    public MonoBehaviour[] iActivables;
    public List<IActivable> activableScripts = new List<IActivable>();
    public float delay;
    public bool notifyOnStart = false;
    public bool notifyOnEnd = true;
    public bool respawn;
	public bool restartOnReturn;
    public bool ignoreSources;
    public bool onlyOnce = false;

    bool activated;
	bool invoking;

    void Awake()
    {
        if (!ignoreSources)
        {
            // First get all the script from the GameObjects
            foreach (GameObject g in activables)
            {
                IActivable[] iActivableScrips = g.GetComponents<IActivable>();

                foreach (IActivable component in iActivableScrips)
                {
                    // Contains keeps a script listed once, even when it comes from several
                    // sources.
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
            i.OnActivatorEnter();
        }
    }

    #region INotify implementation

    public void OnEnd()
    {
        if (notifyOnEnd && !invoking)
		{
			invoking = true;

            // Delays of 0.01 or less run synchronously.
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
            // If it is already activated on OnEnd, deactivate it
            if (activated)
            {
                foreach (IActivable s in activableScripts)
                {
                    s.OnActivatorRestart();
                }
            }

            CancelInvoke();
			invoking = false;
			activated = false;
		}
	}

    void OnDestroy()
    {
        // Unregistering here stops respawns from calling into a destroyed component.
        Respawn.RemoveFromRespawnList(this);
    }

    public void OnStart()
    {
        // Without onlyOnce, every start notification activates again, so with a delay several
        // Invokes can be queued.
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
        if (restartOnReturn)
        {
			// invoking stays set, so OnEnd stays blocked until a respawn.
			CancelInvoke();
            foreach (IActivable i in activableScripts)
            {
                i.OnActivatorRestart();
            }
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
        // Replaces the serialized array with the merged list, holding no duplicates and listing
        // GameObject sources first.
        iActivables = new MonoBehaviour[size];
        for (int i = 0; i < size; i++)
        {
            iActivables[i] = monos[i];

        }
    }

    #endregion
}
