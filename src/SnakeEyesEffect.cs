/*
 * Fades in the alpha of the renderer's second material over one second after activation, and hides
 * it again on respawn.
 */
using UnityEngine;

public class SnakeEyesEffect : MonoBehaviour, IActivable, IRespawn {
	private Renderer rnd;
	private Material eyesMaterial;
	private float currentAlpha;
	private bool showEyes;
	private Color currentColor;

	// Use this for initialization
	void Awake () {
		rnd = GetComponent<Renderer>();
		// The renderer needs at least two materials.
		eyesMaterial = rnd.materials[1];
		currentColor = eyesMaterial.color;
		initializeEyes();
		showEyes = false;

		Respawn.AddToRespawnList(this);
	}
	
	// Update is called once per frame
	void Update () {
		if (!showEyes) return;

		// Alpha rises by deltaTime, so full opacity takes one second; the fade then stops.
		currentAlpha += Time.deltaTime;
		currentAlpha = Mathf.Clamp01(currentAlpha);
		currentColor.a = currentAlpha;
		eyesMaterial.color = currentColor;

		if (currentAlpha >= 1f)
			showEyes = false;
	}

	void initializeEyes()
	{
		currentAlpha = 0;
		currentColor.a = currentAlpha;
		eyesMaterial.color = currentColor;
	}

	public void OnActivatorEnter()
	{
		// Restarts from transparent even if a fade is running.
		initializeEyes();
		showEyes = true;
	}

	public void OnActivatorRestart()
	{
	}

	public void OnRespawn()
	{
		showEyes = false;
		initializeEyes();
	}
}
