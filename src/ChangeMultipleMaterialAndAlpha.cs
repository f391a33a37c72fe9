/*
 * Fades each material in currentMaterial toward the color of the nextMaterial at the same index
 * over changeTime seconds, then puts the next materials into every renderer's slots. Awake sets
 * render queues, saves the starting colors and places the current materials in the first slots of
 * each renderer. OnActivatorEnter restores those colors and restarts the timer, and Update steps
 * the colors each frame until the time runs out and the component disables itself. Arrays are
 * matched by index, so the queue arrays must be as long as their material arrays, currentMaterial
 * at least as long as nextMaterial, and each renderer needs that many slots.
 */
using UnityEngine;

public class ChangeMultipleMaterialAndAlpha : MonoBehaviour, IActivable
{
	public Renderer[] rends;

	public Material[] currentMaterial;

	public Material[] nextMaterial;

	public int[] currentQueue;

	public int[] nextQueue;

	private Color[] initCurrentColor;

	public float changeTime = 1f;

	private float currentTime;

	private float currentDeltaTime;

	private void Awake()
	{
		this.initCurrentColor = new Color[this.currentMaterial.Length];
		for (int i = 0; i < this.currentMaterial.Length; i++)
		{
			this.currentMaterial[i].renderQueue = this.currentQueue[i];
			this.initCurrentColor[i] = this.currentMaterial[i].color;
		}
		for (int j = 0; j < this.nextMaterial.Length; j++)
		{
			this.nextMaterial[j].renderQueue = this.nextQueue[j];
		}
		foreach (Renderer renderer in this.rends)
		{
			// sharedMaterials hands back a copy of the array, so it is edited and then assigned
			// back whole.
			Material[] materials = renderer.sharedMaterials;
			for (int l = 0; l < this.currentMaterial.Length; l++)
			{
				materials[l] = this.currentMaterial[l];
			}
			renderer.sharedMaterials = materials;
		}
	}

	private void OnDestroy()
	{
		for (int i = 0; i < this.currentMaterial.Length; i++)
		{
			// Update changes the colors on the material objects themselves, so the saved colors
			// are written back when this component is destroyed.
			this.currentMaterial[i].color = this.initCurrentColor[i];
		}
	}

	private void Update()
	{
		this.currentTime += Time.deltaTime;
		// Once the time is reached the swap happens whether or not the colors fully arrived.
		if (this.currentTime >= this.changeTime)
		{
			foreach (Renderer renderer in this.rends)
			{
				Material[] materials = renderer.sharedMaterials;
				for (int j = 0; j < this.nextMaterial.Length; j++)
				{
					materials[j] = this.nextMaterial[j];
				}
				renderer.sharedMaterials = materials;
			}
			base.enabled = false;
		}
		else
		{
			for (int k = 0; k < this.nextMaterial.Length; k++)
			{
				this.currentMaterial[k].color = ChangeMultipleMaterialAndAlpha.MoveColorTowards(this.currentMaterial[k].color, this.nextMaterial[k].color, this.changeTime);
			}
		}
	}

	public static Color MoveColorTowards(Color from, Color to, float time)
	{
		Color result = from;
		// Each channel moves at most deltaTime/time per frame; with time 2 and 0.02 s frames the
		// step is 0.01, so a channel 1 apart arrives after 100 frames (2 s).
		float maxDelta = Time.deltaTime / time;
		result.r = Mathf.MoveTowards(from.r, to.r, maxDelta);
		result.g = Mathf.MoveTowards(from.g, to.g, maxDelta);
		result.b = Mathf.MoveTowards(from.b, to.b, maxDelta);
		result.a = Mathf.MoveTowards(from.a, to.a, maxDelta);
		return result;
	}

	public void OnActivatorEnter()
	{
		base.enabled = true;
		// A later activation fades again from the starting colors.
		this.currentTime = 0f;
		foreach (Renderer renderer in this.rends)
		{
			Material[] materials = renderer.sharedMaterials;
			for (int j = 0; j < this.currentMaterial.Length; j++)
			{
				this.currentMaterial[j].color = this.initCurrentColor[j];
				materials[j] = this.currentMaterial[j];
			}
			renderer.sharedMaterials = materials;
		}
	}

	public void OnActivatorRestart()
	{
	}
}
