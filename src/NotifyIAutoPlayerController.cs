/*
 * After delay, sets the direction on the player's AutoPlayerController and then activates or
 * deactivates it. The end notification triggers it, or the start one when notifyOnEnd is off. The
 * controller is fetched in Start from the PlayerDot instance.
 */
using UnityEngine;

public class NotifyIAutoPlayerController : MonoBehaviour, INotify
{
    public float delay;
    public float direction = 1f;
    public bool startAutoController = true;
    public bool notifyOnEnd = true;

    AutoPlayerController controller;

    void Start()
    {
        controller = PlayerDot.instance.GetComponent<AutoPlayerController>();
    }

    void Activate()
    {
        controller.dir = direction;

        if (startAutoController)
            controller.Activate();
        else
            controller.Deactivate();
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
