/*
 * Implements every INotify handler explicitly and empty. Its per-event flags are only serialized
 * settings here.
 */
using UnityEngine;

public class NotifyIPrint : MonoBehaviour, INotify
{
    public bool onStart = false;

    public bool onEnd = false;

    public bool onReturn = false;

    public bool onCancel = false;

	public bool onExit = false;

    void INotify.OnStart()
    {
    }

    void INotify.OnEnd()
    {
    }

    void INotify.OnReturn()
    {
    }

    void INotify.OnCancel()
    {
    }

	void INotify.OnExit()
	{
	}
}
