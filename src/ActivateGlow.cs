/*
 * Pulses the green channel of a shared material down and back up, started by enabling, by Glow or
 * by player contact; the component switches itself off when the pulse ends.
 */
using UnityEngine;

public class ActivateGlow : MonoBehaviour
{
	public Transform glowingCenter;
	public float glowSpeed = 1f;

	public bool glow;
	private Color currentColor;
	private Material material;
	private Renderer render;

	private void Awake()
	{
		render = glowingCenter.GetComponent<Renderer>();
		material = render.sharedMaterial;
	}

	private void OnEnable()
	{
		glow = true;
		currentColor = material.color;
	}

	private void Update()
	{
		if(glow)
		{
			// While the player stays in contact, OnCollisionStay holds this falling phase, so
			// green keeps dropping.
			currentColor.g -= Time.deltaTime * glowSpeed;
			if(currentColor.g < 0f)
			{
				glow = false;
			}
		}
		else
		{
			currentColor.g += Time.deltaTime * glowSpeed;
			if(currentColor.g > 0.5f)
			{
				enabled = false;
			}
		}
		material.color = currentColor;
	}

	public void Glow()
	{
		enabled = glow = true;
	}

	private void OnCollisionEnter(Collision c)
	{
		if(c.gameObject.layer == Layers.Player)
		{
			enabled = true;
		}
	}

	private void OnCollisionStay(Collision c)
	{
		if(c.gameObject.layer == Layers.Player)
		{
			glow = true;
		}
	}
}
