using UnityEngine;

/// <summary>
/// Alert yes no.
/// </summary>
public class AlertYesNo : MonoBehaviour
{
	public enum Alert
	{
		Tutorial,
		RestartLevel,
		RestorePurchase,
		ExitMainMenu,
		ContinueLevel
	}

	private static AlertYesNo instance;
	public UIPlayTween[] alerts;
	public UIPlayTween background;

	private IAlertYesNo caller;
	private UIPlayTween tweener;
	private int playedAlert;

	private bool backgroundEnabled;

	/// <summary>
	/// Stores the instance and hides the alert.
	/// </summary>
	void Awake()
	{
		// The alert starts inactive; tweener play activates it.
		instance = this;
		tweener = GetComponent<UIPlayTween> ();
		gameObject.SetActive (false);
	}

	/// <summary>
	/// Shows the alert.
	/// </summary>
	/// <param name="alert">Alert.</param>
	/// <param name="ialert">Caller.</param>
	public void OnShowAlert (Alert alert, IAlertYesNo ialert, bool enableBackground = false)
	{
		caller = ialert;
		tweener.Play (true);

		// The alert enum value indexes alerts, so both lists must keep the same order.
		playedAlert = (int)alert;
		alerts [playedAlert].Play (true);

		backgroundEnabled = enableBackground;
		if (enableBackground)
			background.Play (true);
	}

	/// <summary>
	/// Ons the click yes.
	/// </summary>
	public void OnClickYes()
	{
		OnClick (true);
	}

	/// <summary>
	/// Ons the click no.
	/// </summary>
	public void OnClickNo()
	{
		OnClick (false);
	}

	/// <summary>
	/// Ons the click.
	/// </summary>
	void OnClick(bool yes)
	{
		if (caller != null)
		{
			if (yes)
				caller.OnClickYes ();
			else
				caller.OnClickNo ();
			caller = null;
		}

		// Playing the same tweens again is what hides the alert and its background.
		tweener.Play (true);
		alerts[playedAlert].Play (true);

		if (backgroundEnabled)
			background.Play (true);
	}

	/// <summary>
	/// Shows the alert.
	/// </summary>
	/// <param name="alert">Alert.</param>
	/// <param name="ialert">Caller.</param>
	public static void ShowAlert(Alert alert, IAlertYesNo ialert, bool enableBackground = false)
	{
		instance.OnShowAlert (alert, ialert, enableBackground);
	}
}
