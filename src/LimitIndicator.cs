using UnityEngine;

/// <summary>
/// Limit indicator with the left edge of the screen.
/// </summary>
public class LimitIndicator : MonoBehaviour
{
	public float alphaX;
	public float alphaY;

	private Camera3D cam;
	private UILabel text;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake ()
	{
		cam = Camera.main.GetComponent<Camera3D> ();
		text = GetComponent<UILabel> ();
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update ()
	{
		// Each axis maps 0.9..1.0 of -position/alpha to alpha 0..1; e.g. x = -95 with alphaX = 100
		// gives 0.5.
		float posX = Mathf.Clamp (-cam.position.x / alphaX - .9f, 0, .1f) / .1f;
		float posY = Mathf.Clamp (-cam.position.y / alphaY - .9f, 0, .1f) / .1f;
		var color = Color.white;
		text.alpha = Mathf.Lerp (0f, color.a, posX) * Mathf.Lerp (0f, color.a, posY);
	}
}
