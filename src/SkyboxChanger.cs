/*
 * Sets the scene skybox to the given material delay seconds after OnEnd; the other notifications
 * do nothing.
 */
using UnityEngine;

public class SkyboxChanger : MonoBehaviour, INotify
{
	public Material skybox;

	public float delay;

	private void ChangeSkybox()
	{
		RenderSettings.skybox = this.skybox;
	}

	public void OnStart()
	{
	}

	public void OnEnd()
	{
		base.Invoke("ChangeSkybox", this.delay);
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
