using UnityEngine;

/// <summary>
/// Toggles every platform in platforms to enablePlatforms on start or end, depending on onEnd.
/// Return can reverse them, and so can respawn when respawnable is set.
/// </summary>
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
		Platform[] array = this.platforms;
		for (int i = 0; i < array.Length; i++)
		{
			Platform platform = array[i];
			platform.SetActive(this.enablePlatforms);
		}
	}

	private void ReturnPlatforms()
	{
		Platform[] array = this.platforms;
		for (int i = 0; i < array.Length; i++)
		{
			Platform platform = array[i];
			platform.SetActive(!this.enablePlatforms);
		}
	}

	public void OnStart()
	{
		if (!this.onEnd)
		{
			// A delay of one frame or less toggles at once instead of scheduling an Invoke.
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
			// Cancels any pending toggle or return first, so it cannot fire after this reset.
			base.CancelInvoke();
			Platform[] array = this.platforms;
			for (int i = 0; i < array.Length; i++)
			{
				Platform platform = array[i];
				// Respawn restores the same state ReturnPlatforms gives: the opposite of
				// enablePlatforms.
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
