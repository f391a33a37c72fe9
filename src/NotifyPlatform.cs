/*
 * Sets every listed Platform active or inactive, as activate says, after delay on a start or end
 * notification. If a notification fired, a respawn sets them back to the opposite state. With
 * activateOnAwake they begin in that opposite state. The registration passes 10 as the respawn
 * list's second argument.
 */
using UnityEngine;

public class NotifyPlatform : MonoBehaviour, IRespawn, INotify
{
    public Platform[] platforms;
    public float delay;
    public bool activate = false;
    public bool notifyOnStart = false;
    public bool notifyOnEnd = true;
    public bool respawnable = false;
    public bool activateOnAwake = false;

    bool activated = false;

    void Awake()
    {
        if (respawnable)
            Respawn.AddToRespawnList(this, 10);

        if (activateOnAwake)
        {
            foreach (Platform p in platforms)
                p.SetActive(!activate);
        }
    }

    void Activate()
    {
        foreach (Platform p in platforms)
            p.SetActive(activate);
    }

    #region INotify implementation

    public void OnEnd()
    {
        if (notifyOnEnd)
        {
            activated = true;
            Invoke("Activate", delay);
        }
    }

    #endregion

    #region IRespawn implementation

    public void OnRespawn()
    {
        CancelInvoke();

        // activated is set when the Invoke is scheduled, so a respawn during the delay still
        // reverts the platforms.
        if (activated)
        {
            activated = false;
            foreach (Platform p in platforms)
                p.SetActive(!activate);
        }
    }

    #endregion

    #region INotify implementation


    public void OnStart()
    {
        if (notifyOnStart)
        {
            activated = true;
            Invoke("Activate", delay);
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
