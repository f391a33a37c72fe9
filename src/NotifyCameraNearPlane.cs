/*
 * After delay, sets the near clip plane of every listed camera to nearPlane. The end notification
 * triggers it, or the start notification when notifyOnEnd is off, and nothing here reverts it.
 */
using UnityEngine;

public class NotifyCameraNearPlane : MonoBehaviour, INotify
{
    public Camera[] cameras;
    public float delay;
    public float nearPlane;
    public bool notifyOnEnd = true;


    void Activate()
    {
        foreach (Camera c in cameras)
            c.nearClipPlane = nearPlane;
    }



    #region INotify implementation

    public void OnEnd()
    {
        if (notifyOnEnd)
            Invoke("Activate", delay);
    }

    public void OnStart()
    {
        if (!notifyOnEnd)
            Invoke("Activate", delay);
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
