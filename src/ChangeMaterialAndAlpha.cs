using UnityEngine;

/// <summary>
/// Puts currentMaterial on every renderer, eases its color toward nextMaterial's over changeTime
/// seconds, then swaps in nextMaterial.
/// </summary>
public class ChangeMaterialAndAlpha : MonoBehaviour, IActivable
{
	public Renderer[] rends;

	public Material currentMaterial;

	public Material nextMaterial;

	public int currentQueue;

	public int nextQueue;

	private Color initCurrentColor;

	public float changeTime = 1f;

	private float currentTime;

	private float currentDeltaTime;

	private void Awake()
	{
		this.currentMaterial.renderQueue = this.currentQueue;
		this.nextMaterial.renderQueue = this.nextQueue;
		// Update changes the shared material's color, so the starting color is saved here for
		// OnDestroy and each activation.
		this.initCurrentColor = this.currentMaterial.color;
	}

	private void OnDestroy()
	{
		this.currentMaterial.color = this.initCurrentColor;
	}

	private void Update()
	{
		this.currentTime += Time.deltaTime;
		if (this.currentTime >= this.changeTime)
		{
			base.enabled = false;
			foreach (Renderer renderer in this.rends)
			{
				renderer.material = this.nextMaterial;
			}
		}
		else
		{
			this.currentMaterial.color = Utiles.MoveColorTowards(this.currentMaterial.color, this.nextMaterial.color, this.changeTime);
		}
	}

	public void OnActivatorEnter()
	{
		base.enabled = true;
		// A later activation fades again from the starting color.
		this.currentTime = 0f;
		this.currentMaterial.color = this.initCurrentColor;
		foreach (Renderer renderer in this.rends)
		{
			renderer.material = this.currentMaterial;
		}
	}

	public void OnActivatorRestart()
	{
	}
}
