/*
 * After delay, sets the player's activate flag, and optionally its platform and whether the main
 * camera's accelerometer controller is enabled. It fires from OnEnd or OnStart as onEnd chooses;
 * with onlyOnce set, the first firing blocks all later ones.
 */
using UnityEngine;

public class PlayerActivator : MonoBehaviour, INotify
{
	public bool activatePlayer;

	public bool perspective;

	public bool activatePerspective;

	public float delay;

	public Platform changePlatform;

	public bool onlyOnce;

	private bool used;

	public bool onEnd = true;

	public void DeactivatePlayer()
	{
		PlayerDot.instance.activate = this.activatePlayer;
		if (this.changePlatform)
		{
			PlayerDot.instance.platform = this.changePlatform;
		}
		if (this.perspective)
		{
			Camera.main.GetComponent<AcelerometerCameraController>().enabled = this.activatePerspective;
		}
	}

	public void OnEnd()
	{
		if (this.onlyOnce && this.used)
		{
			return;
		}
		if (this.onEnd)
		{
			// Marked used when scheduled, not when run, so a second call within the delay is
			// already blocked.
			this.used = true;
			base.Invoke("DeactivatePlayer", this.delay);
		}
	}

	public void OnStart()
	{
		if (this.onlyOnce && this.used)
		{
			return;
		}
		if (!this.onEnd)
		{
			this.used = true;
			base.Invoke("DeactivatePlayer", this.delay);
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
}
