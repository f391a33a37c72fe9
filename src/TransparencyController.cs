/*
 * Swaps renderers to a transparent material and fades its alpha, returning them to the opaque
 * material once the alpha reaches 1. OnStart fades the alpha down, OnReturn and OnExit fade it up,
 * and OnEnd at once sets the alpha to 1 and restores the opaque material. Update moves the alpha
 * by deltaTime/alphaTime per frame, clamped between minAlpha and maxAlpha.
 */
using UnityEngine;

public class TransparencyController : MonoBehaviour, INotify
{
	public Renderer[] rends;

	public Material transparent;

	public Material opaque;

	public float startDelay;

	public float endDelay;

	public float alphaTime = 1f;

	public float maxAlpha = 1f;

	public float minAlpha;

	private bool hasEnded;

	private Color initColor;

	private void Awake()
	{
		base.enabled = false;
		// Queue 5000 puts the transparent material after the standard render queues.
		this.transparent.renderQueue = 5000;
		this.initColor = this.transparent.color;
	}

	private void Update()
	{
		Color color = this.transparent.color;
		float alpha = color.a;
		if (this.hasEnded)
		{
			alpha += Time.deltaTime / this.alphaTime;
		}
		else
		{
			alpha -= Time.deltaTime / this.alphaTime;
		}
		alpha = Mathf.Clamp(alpha, this.minAlpha, this.maxAlpha);
		color.a = alpha;
		this.transparent.color = color;
		// Reaching 1 needs maxAlpha of at least 1, and reaching 0 needs minAlpha of 0 or less;
		// otherwise the fade keeps running at the clamp.
		if (alpha >= 1f)
		{
			this.Deactivate();
		}
		else if (alpha <= 0f)
		{
			base.enabled = false;
		}
	}

	private void OnDestroy()
	{
		// Update writes to the material itself, so its starting color is restored when this
		// component is destroyed.
		this.transparent.color = this.initColor;
	}

	public void OnStart()
	{
		this.Activate();
		this.hasEnded = false;
	}

	public void OnReturn()
	{
		this.Activate();
		this.hasEnded = true;
	}

	public void OnEnd()
	{
		this.Deactivate();
	}

	public void OnCancel()
	{
	}

	public void OnExit()
	{
		this.Activate();
		this.hasEnded = true;
	}

	private void Activate()
	{
		base.enabled = true;
		foreach (Renderer renderer in this.rends)
		{
			renderer.material = this.transparent;
		}
	}

	private void Deactivate()
	{
		Color color = this.transparent.color;
		color.a = 1f;
		this.transparent.color = color;
		base.enabled = false;
		foreach (Renderer renderer in this.rends)
		{
			renderer.material = this.opaque;
		}
	}
}
