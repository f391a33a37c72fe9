using UnityEngine;

/// <summary>
/// Toggle image.
/// </summary>
[RequireComponent(typeof(UITexture))]
public class ToggleImage : MonoBehaviour
{
	/// <summary>
	/// Texture shown when on.
	/// </summary>
	[Header("Dafult value is off")]
	public Texture soundOn;
	public Texture soundOff;
	[HideInInspector]
	public bool on;

	private UITexture texture;

	/// <summary>
	/// Gets the UITexture.
	/// </summary>
	void Awake()
	{
		texture = GetComponent<UITexture> ();
	}

	/// <summary>
	/// Toggle the on bool and show the matching texture.
	/// </summary>
	public void Toggle()
	{
		on = !on;
		texture.mainTexture = on ? soundOn : soundOff;
	}
}
