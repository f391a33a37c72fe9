/*
 * Turns a set of platforms on or off in response to notifications. Depending on onEnd, either
 * OnStart or OnEnd sets every platform to enablePlatforms. OnReturn sets the opposite state when
 * reverseOnReturn is on, and OnRespawn cancels pending toggles and sets the opposite state if
 * respawnable. Awake registers the component for respawn callbacks.
 */
using UnityEngine;

public class PlatformNotify : MonoBehaviour, IRespawn, INotify
{
	public Platform[] platforms;

	public bool enablePlatforms;

	public bool respawnable;

	public bool reverseOnReturn;

	public float delay;

	public float returnDelay;

	public bool onEnd = true;

	private void Awake()
	{
		Respawn.AddToRespawnList(this, 0);
	}

	private void TogglePlatforms()
	{
		foreach (Platform platform in this.platforms)
		{
			platform.SetActive(this.enablePlatforms);
		}
	}

	private void ReturnPlatforms()
	{
		foreach (Platform platform in this.platforms)
		{
			platform.SetActive(!this.enablePlatforms);
		}
	}

	public void OnStart()
	{
		if (!this.onEnd)
		{
			// A delay no longer than this frame's deltaTime runs the toggle right away instead of
			// scheduling it.
			if (this.delay > Time.deltaTime)
			{
				base.Invoke("TogglePlatforms", this.delay);
			}
			else
			{
				this.TogglePlatforms();
			}
		}
	}

	public void OnEnd()
	{
		if (this.onEnd)
		{
			if (this.delay > Time.deltaTime)
			{
				base.Invoke("TogglePlatforms", this.delay);
			}
			else
			{
				this.TogglePlatforms();
			}
		}
	}

	public void OnReturn()
	{
		if (this.reverseOnReturn)
		{
			if (this.returnDelay > Time.deltaTime)
			{
				base.Invoke("ReturnPlatforms", this.returnDelay);
			}
			else
			{
				this.ReturnPlatforms();
			}
		}
	}

	public void OnRespawn()
	{
		if (this.respawnable)
		{
			base.CancelInvoke();
			foreach (Platform platform in this.platforms)
			{
				platform.SetActive(!this.enablePlatforms);
			}
		}
	}

	public void OnCancel()
	{
	}

	public void OnExit()
	{
	}
}
