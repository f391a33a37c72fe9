/*
 * Reveals HUD parts and help popups during a tutorial run. In the tutorial, OnGameStart resets the
 * energy, prize and distance HUD tweens and clears their shown flags; otherwise it shows them at
 * once. Static Show methods forward to the single instance. The first three each show their HUD
 * and help once per run, and every help popup is closed by HideHelp after helpCloseDelay.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;
using Trollpants.CloudOnce;
using GS2;

public class RunnerTutorialUI : MonoBehaviour, IGameState {
	private static RunnerTutorialUI instance;

	public UIPlayTween energyHUD;
	public UIPlayTween prizeHUD;
	public UIPlayTween distanceHUD;
	public UIPlayTween energyHelp;
	public UIPlayTween prizeHelp;
	public UIPlayTween distanceHelp;
	public UIPlayTween machineHelp;
	public UIPlayTween freePrizeHelp;
	public float helpCloseDelay = 5f;

	private bool energyShown;
	private bool prizeShown;
	private bool distanceShown;
	private bool machineShowing;

	void Awake () {
		instance = this;
		GameState.AddListener (this);
	}
	
	public void OnGameStart () {
		if (GlobalConfig.Tutorial ()) {
			energyShown = prizeShown = distanceShown = false;
			energyHUD.OnActivatorRestart ();
			prizeHUD.OnActivatorRestart ();
			distanceHUD.OnActivatorRestart ();
		} else {
			energyShown = prizeShown = distanceShown = true;
			energyHUD.OnActivatorEnter ();
			prizeHUD.OnActivatorEnter ();
			distanceHUD.OnActivatorEnter ();
		}
	}

	private void OnPrize () {
		if (prizeShown) 
			return;

		prizeShown = true;
		prizeHUD.OnActivatorEnter ();
		prizeHelp.OnActivatorEnter ();
		StartCoroutine (HideHelp (prizeHelp));
	}

	private void OnEnergy () {
		if (energyShown) 
			return;
		
		energyShown = true;
		energyHUD.OnActivatorEnter ();
		energyHelp.OnActivatorEnter ();
		StartCoroutine (HideHelp (energyHelp));
	}

	private void OnDistance () {
		if (distanceShown) 
			return;
		
		distanceShown = true;
		distanceHUD.OnActivatorEnter ();
		distanceHelp.OnActivatorEnter ();
		StartCoroutine (HideHelp (distanceHelp));
	}

	/// <summary>
	/// machineShowing blocks a second machine popup only while one is visible. HideHelp clears it,
	/// so unlike the per-run flags the popup can appear again.
	/// </summary>
	private void OnMachine () {
		if (machineShowing) 
			return;
		
		machineShowing = true;
		machineHelp.OnActivatorEnter ();
		StartCoroutine (HideHelp (machineHelp, true));
	}

	/// <summary>
	/// This has no guard, so each call shows the popup again and starts another hide coroutine.
	/// </summary>
	private void OnFreePrize () {
		freePrizeHelp.OnActivatorEnter ();
		StartCoroutine (HideHelp (freePrizeHelp));
	}

	private IEnumerator HideHelp (UIPlayTween tween, bool machine = false) {
		yield return new WaitForFixedSeconds (helpCloseDelay);
		// Play(false) runs the tween backwards to hide the popup.
		tween.Play (false);
		if (machine)
			machineShowing = false;
	}

	public static void ShowPrize () {
		instance.OnPrize ();
	}

	public static void ShowEnergy () {
		instance.OnEnergy ();
	}

	public static void ShowDistance () {
		instance.OnDistance ();
	}

	public static void ShowMachine () {
		instance.OnMachine ();
	}

	public static void ShowFreePrize () {
		instance.OnFreePrize ();
	}

	public void OnGameStop () {

	}

	public void OnGamePause () {}

	public void OnGameResume () {}
}
