using UnityEngine;

/// <summary>
/// Toggle language.
/// </summary>
public class ToggleLanguage : MonoBehaviour, ILocalizable
{
	private UILocalize localize;
	private UIToggle toggle;
	private bool mStarted;

	/// <summary>
	/// To wait for UILocalize
	/// </summary>
	void OnEnable()
	{
		if (mStarted)
		{
			OnUnityLocalize ();
		}
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
		localize = GetComponentInChildren<UILocalize> ();
		toggle = GetComponentInChildren<UIToggle> ();

		if (localize == null || toggle == null)
		{
			Debug.LogError ("Localize or toggle is null.");
			return;
		}

		UILocalizeUnity.AddLocalizable (this);
		mStarted = true;
		OnUnityLocalize ();
	}

	/// <summary>
	/// Checking Language.
	/// </summary>
	public void OnUnityLocalize()
	{
		if (!string.IsNullOrEmpty (localize.key))
		{
			toggle.value = localize.key.Equals (Localization.language);
		}
	}
}
