/*
 * Fades a group of renderers from a deactivated color to an activated material's color and back.
 * Awake clones the activated material, tints the clone with the deactivated color, assigns it to
 * every renderer and disables the component. OnStart fades toward the activated color, after
 * startDelay if the component is idle, OnReturn fades back at once, and Update steps the color
 * each frame until changeTime has passed. A finished return puts the original deactivated material
 * back on the renderers.
 */
using UnityEngine;

public class MaterialController : MonoBehaviour, INotify
{
	public Renderer[] rends;

	public Material originalActivatedMaterial;

	public Material originalDeactivatedMaterial;

	public float startDelay;

	public int activatedQueue;

	public int deactivatedQueue;

	private bool returning;

	private float currentTime;

	public float changeTime = 1f;

	private Color activatedColor;

	private Color deactivatedColor;

	private Material activatedMaterial;

	private void Awake()
	{
		// The copy is tinted at runtime, so the original activated material's color is never
		// changed.
		this.activatedMaterial = new Material(this.originalActivatedMaterial);
		this.activatedMaterial.renderQueue = this.activatedQueue;
		this.originalDeactivatedMaterial.renderQueue = this.deactivatedQueue;
		this.activatedColor = this.activatedMaterial.color;
		this.deactivatedColor = this.originalDeactivatedMaterial.color;
		this.activatedMaterial.color = this.deactivatedColor;
		foreach (Renderer renderer in this.rends)
		{
			renderer.material = this.activatedMaterial;
		}
		base.enabled = false;
	}

	private void Update()
	{
		this.currentTime += Time.deltaTime;
		this.activatedMaterial.color = Utiles.MoveColorTowards(this.activatedMaterial.color, (!this.returning) ? this.activatedColor : this.deactivatedColor, this.changeTime);
		if (this.currentTime >= this.changeTime)
		{
			if (this.returning)
			{
				this.Deactivate();
			}
			else
			{
				base.enabled = false;
			}
		}
	}

	public void OnStart()
	{
		// Drops any pending delayed start so only the latest request takes effect.
		base.CancelInvoke();
		// A fade that is already running restarts at once, skipping the delay.
		if (base.enabled)
		{
			this.StartChanging();
		}
		else
		{
			base.Invoke("StartChanging", this.startDelay);
		}
	}

	public void OnReturn()
	{
		base.CancelInvoke();
		this.Activate(true);
	}

	private void StartChanging()
	{
		this.Activate(false);
	}

	private void Activate(bool ret)
	{
		this.currentTime = 0f;
		this.returning = ret;
		foreach (Renderer renderer in this.rends)
		{
			renderer.material = this.activatedMaterial;
		}
		base.enabled = true;
	}

	private void Deactivate()
	{
		this.activatedMaterial.color = this.originalDeactivatedMaterial.color;
		base.enabled = false;
		foreach (Renderer renderer in this.rends)
		{
			renderer.material = this.originalDeactivatedMaterial;
		}
	}

	public void OnEnd()
	{
	}

	public void OnExit()
	{
	}

	public void OnCancel()
	{
	}
}
