/*
 * Starts a camera shake of the configured duration and intensity after delay. The start
 * notification triggers it, or the end one when onEnd is set. The component is registered for
 * respawn so that a respawn cancels any shake still pending.
 */
using UnityEngine;

public class NotifyCameraShake : MonoBehaviour, IRespawn, INotify
{
    public bool onEnd = false;
    public float duration;
    public float intensity;
    public float delay;

    void Awake()
    {
        Respawn.AddToRespawnList(this);
    }

    void Activate()
    {
        CameraShake.Shake(duration, intensity);
    }

    #region INotify implementation

    public void OnStart()
    {
        if (!onEnd)
        {
            Invoke("Activate", delay);
        }
    }

    public void OnEnd()
    {
        if (onEnd)
        {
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

    #region IRespawn implementation

    public void OnRespawn()
    {
        CancelInvoke();
    }

    #endregion
}
