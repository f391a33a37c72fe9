/*
 * Runs the prize screen shown when a run stops. It offers a timed free-prize spin wheel, a
 * rewarded ad that gives a short spin, a one-off store-link reward, and a machine that spends
 * prizeCoins to unlock a random model. OnGameStop, received as a GameState listener, decides which
 * buttons appear. Spins and machine steps run as coroutines and Invoke chains, guarded by the
 * spinning, machinePlaying and closing flags. Lasting state lives in CloudVariables and is saved
 * through Cloud.Storage.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;
using Trollpants.CloudOnce;

public class RunnerPrizeUIController : MonoBehaviour, IGameState
{
	private static RunnerPrizeUIController instance;

	public int minCoinsPrize = 50;
	public int maxCoinsPrize = 200;
	public int minMultiplayerPrize = 25;
	public int maxMultiplayerPrize = 50;
	public int tutorialPrizeCoins = 500;
	/// <summary>
	/// These are the waits in seconds before the next free prize. PrizeTimer picks the entry and is
	/// clamped to the last one, so after twelve spins each wait stays 21600.
	/// </summary>
	public int[] freePrizeTimeIntervals = new int[] {300, 600, 900, 1200, 1500, 1800, 3600, 7200, 10800, 14400, 18000, 21600};

	public GameObject containerAdsButton;
	public GameObject containerPrizeButton;
	public GameObject containerLikeButton;
	public UIButton buttonAd;
	public UIButton buttonPrizeExchange;
	public UIButton buttonFreePrize;
	public UITweener tweenerPrizeExchange;
	public UILabel prizeLabel;
	public UILabel freePrizeLabel;

	public UIPlayTween insufficientDNATweener;
	public UIButton insufficientDNAButton;
	public GameObject labelsForExchange;
	public Animator spinWheel;
	public GameObject rayBlocker;
	public UnityEngine.UI.Text speenWheelText;
	/// <summary>
	/// timer1 is the delay before a press can stop the wheel, timer2 the wait after the prize is
	/// shown, and timer3 the wait after the End trigger before coins are credited.
	/// </summary>
	public float timer1 = 0.66f;
	public float timer2 = 7f;
	public float timer3 = 0.75f;

	private bool spinning;

	public PlayGroup machineEnter;
	public PlayGroup machineEndAnim;
	public PlayGroup machineExit;

	public Animator[] machineAnims;
	public Animator closeUpAnim;
	public ColorChanger colorChanger;
	public Transform modelHolder;
	public float closeUpDelay = 4f;
	public int prizeCoins = 100;
	public float closeDelay = 1.88f;
	public RunnerModelSelectionUIController modelSelection;
	public RunnerGeneralUIController general;
	public CameraRotateAround cameraRotation;

	private GameObject lastModel;

	public int coinsForClicking = 250;
	public string androidStoreLink = string.Empty;
	public string iosStoreLink = string.Empty;

	private bool machinePlaying;
	private bool closedUp;
	private bool closing;
	private bool enterMain;

	void Awake()
	{
		GameState.AddListener(this);
		instance = this;
	}

	public void PrizeAds ()
	{
		// The result arrives later in HandleShowResult, and the buttons below switch at once,
		// whatever that result is.
		Advertisement.Show("rewardedVideo", new ShowOptions
		{
			resultCallback = HandleShowResult
		});

		buttonAd.isEnabled = false;
		containerAdsButton.SetActive (false);
		containerPrizeButton.SetActive (true);
	}

	void HandleShowResult(ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			// Only a finished view grants the short spin; a skipped or failed view gives nothing.
			StartCoroutine (WaitForClickShort ());
			break;
		case ShowResult.Skipped:
		case ShowResult.Failed:
			break;
		}
	}

	void IncreaseScore (int score)
	{
		prizeLabel.gameObject.SetActive (true);
		prizeLabel.text = "+" + score;
		PlayerScore.IncreasePrize (score);
		tweenerPrizeExchange.ResetToBeginning ();
		CheckExchangeButton ();
		// Invoke finds Hide by its name string, so renaming Hide stops the label from hiding after
		// one second.
		Invoke ("Hide", 1f);
	}

	void Hide ()
	{
		prizeLabel.gameObject.SetActive (false);
	}

	public void OnGameStop()
	{
		if (ModelSelectorSystem.AllModelsUnlocked ()) {
			tweenerPrizeExchange.gameObject.SetActive (false);
			labelsForExchange.SetActive (false);
		} else {
			tweenerPrizeExchange.ResetToBeginning();
			CheckExchangeButton();
		}

		// The like button appears only when no tutorial free prize is pending, the like reward is
		// still unclaimed, and a 40% roll succeeds.
		if (!CloudVariables.FreePrize && CloudVariables.LikePrize && UnityEngine.Random.Range(0f, 1f) < 0.4f) {
			containerLikeButton.SetActive(true);
		} else {
			containerLikeButton.SetActive(false);
		}

		bool freePrize = CloudVariables.NextPrize <= Utiles.GetSystemTime();
		// A pending tutorial free prize overrides the timer and also shows the tutorial hint.
		if (CloudVariables.FreePrize) {
			freePrize = true;
			RunnerTutorialUI.ShowFreePrize ();
		}

		if (freePrize)
		{
			freePrizeLabel.text = Localization.Get("FreePrize");
			containerAdsButton.SetActive(false);
			containerPrizeButton.SetActive(true);
			buttonFreePrize.isEnabled = true;
			buttonAd.isEnabled = false;
		}
		else
		{
			freePrizeLabel.text = Localization.Get("NextPrize") + " " + Utiles.ParseTime(CloudVariables.NextPrize -
				Utiles.GetSystemTime());
			// The ad button replaces the prize button only when an ad is ready and a 40% roll
			// succeeds.
			if (Advertisement.IsReady() && UnityEngine.Random.Range(0f, 1f) < 0.4f)
			{
				containerAdsButton.SetActive(true);
				containerPrizeButton.SetActive(false);
				buttonAd.isEnabled = true;
			}
			else
			{
				containerAdsButton.SetActive(false);
				containerPrizeButton.SetActive(true);
				buttonAd.isEnabled = false;
			}

			buttonFreePrize.isEnabled = false;
		}
	}

	public void OnGameStart()
	{
		colorChanger.ResetColor();
    }

    public void OnGamePause()
	{
	}

	public void OnGameResume()
	{
	}

	void CheckExchangeButton()
	{
		if (PlayerScore.HasCoins(prizeCoins))
		{
			buttonPrizeExchange.isEnabled = tweenerPrizeExchange.enabled = true;

			if (insufficientDNAButton != null)
				insufficientDNAButton.gameObject.SetActive(false);
		}
		else
		{
			buttonPrizeExchange.isEnabled = tweenerPrizeExchange.enabled = false;

			if (insufficientDNAButton != null)
				insufficientDNAButton.gameObject.SetActive(true);
		}
	}

	public void PlaySpinWheel()
	{
		// Stops a second spin from starting while a spin coroutine is still running.
		if (spinning)
			return;

		StartCoroutine(WaitForClick());
	}

	private IEnumerator WaitForClick()
	{
		rayBlocker.SetActive(true);
		spinning = true;
		buttonFreePrize.isEnabled = false;
		speenWheelText.text = string.Empty;
		spinWheel.SetTrigger("Start");

		yield return new WaitForSeconds(timer1);

		// After timer1, the first key or mouse press in any later frame stops the wheel.
		while(true) {
			yield return null;

			if (Input.anyKeyDown) {
				break;
			}
        }

		spinWheel.SetTrigger("Play");
		int prize = 0;

		// The tutorial prize comes first and clears its flag. Otherwise, a due timer gives a
		// random amount from minCoinsPrize up to maxCoinsPrize minus one. If neither applies,
		// prize stays 0.
		if (CloudVariables.FreePrize)
		{
			prize = tutorialPrizeCoins;
			CloudVariables.FreePrize = false;
			Cloud.Storage.Save ();
		}
		else if (CloudVariables.NextPrize <= Utiles.GetSystemTime())
		{
			prize = UnityEngine.Random.Range(minCoinsPrize, maxCoinsPrize);
			// Example: with PrizeTimer 2, the wait is freePrizeTimeIntervals[2] = 900, so
			// NextPrize becomes now + 900 and PrizeTimer becomes 3.
			int current = Mathf.Clamp(CloudVariables.PrizeTimer, 0, freePrizeTimeIntervals.Length - 1);
			CloudVariables.PrizeTimer++;
			CloudVariables.NextPrize = Utiles.GetSystemTime() + freePrizeTimeIntervals[current];
			Cloud.Storage.Save();
			long diffTime = CloudVariables.NextPrize - Utiles.GetSystemTime();
			freePrizeLabel.text = Localization.Get("NextPrize") + " " + Utiles.ParseTime(diffTime);

			NotificationManager.SetNotification ((int)diffTime);
		}

		speenWheelText.text = "+" + prize;

		yield return new WaitForSeconds(timer2);
		spinWheel.SetTrigger("End");
		yield return new WaitForSeconds(timer3);
		IncreaseScore(prize);
		spinning = false;
		rayBlocker.SetActive(false);
	}

	private IEnumerator WaitForClickShort()
	{
		rayBlocker.SetActive(true);
		spinning = true;
		buttonFreePrize.isEnabled = false;
		speenWheelText.text = string.Empty;
		spinWheel.SetTrigger("Short");
		// Unlike WaitForClick, this credits coins at once without a key press and leaves the
		// free-prize timer untouched.
		int prize = UnityEngine.Random.Range(minCoinsPrize, maxCoinsPrize);
		IncreaseScore(prize);

		if (CloudVariables.FreePrize || CloudVariables.NextPrize <= Utiles.GetSystemTime()) {
			freePrizeLabel.text = Localization.Get("FreePrize");
			containerPrizeButton.SetActive(true);
			buttonFreePrize.isEnabled = true;
		} else {
			freePrizeLabel.text = Localization.Get("NextPrize") + " " + Utiles.ParseTime(CloudVariables.NextPrize - Utiles.GetSystemTime());
			buttonFreePrize.isEnabled = false;
		}

        speenWheelText.text = "+" + prize;
        spinWheel.SetTrigger("End");

        yield return new WaitForSeconds(timer3);
		spinning = false;
		rayBlocker.SetActive(false);
	}

	[EditorButton]
	private void EnableButton()
	{
		buttonFreePrize.isEnabled = true;
	}

	[EditorButton]
	private void ResetTimer()
	{
		CloudVariables.PrizeTimer = 0;
		CloudVariables.NextPrize = 0;
		Cloud.Storage.Save ();
	}

	public static void ShortSpinWheel()
	{
		int minCoins = instance.minCoinsPrize;
		int maxCoins = instance.maxCoinsPrize;

		// StartCoroutine runs WaitForClickShort up to its first yield, and the prize is drawn
		// before that yield. The swapped multiplayer range is therefore used for that draw and can
		// be restored right away.
		instance.minCoinsPrize = instance.minMultiplayerPrize;
		instance.maxCoinsPrize = instance.maxMultiplayerPrize;
		instance.StartCoroutine(instance.WaitForClickShort());

		instance.minCoinsPrize = minCoins;
		instance.maxCoinsPrize = maxCoins;
	}

	[EditorButton]
	private void CoinsFTW()
	{
		CloudVariables.Coins += 5000;
		Cloud.Storage.Save ();
	}

	public void MachineNotAvailable ()
	{
		insufficientDNATweener.Play (true);
	}

	public void EnterMachine ()
	{
		// Refuses entry while the machine, a close or a spin is in progress, or when the player
		// lacks prizeCoins.
		if (machinePlaying || closing || !PlayerScore.HasCoins(prizeCoins) || spinning)
			return;

		machinePlaying = true;

		machineEnter.Play (true);
		foreach (Animator anim in machineAnims) {
			anim.CrossFade ("Play", .25f);
		}
		if (closedUp) {
			closeUpAnim.CrossFade ("End", .25f);
		}
		closedUp = false;
		// With closeUpDelay 4, the model is replaced at 2 s and coins are spent at 4 s in CloseUp.
		// DelayMachineEndAnim then clears machinePlaying at 6 s.
		Invoke ("ReplaceModel", closeUpDelay / 2f);
		Invoke ("CloseUp", closeUpDelay);
		colorChanger.Play ();
	}

	void ReplaceModel ()
	{
		if (lastModel != null) {
			Destroy (lastModel);
			lastModel = null;
		}

		Array values = Enum.GetValues (typeof(ModelSelectorSystem.CharacterModel));
		int random = 0;
		// Draws random CharacterModel indices until one is available and still locked, then
		// unlocks and selects it.
		while (lastModel == null) {
			random = UnityEngine.Random.Range (0, values.Length);

			if (ModelSelectorSystem.IsAvaliable (random) && !RunnerModelUnlocker.GetUnlocked (random)) {
				lastModel = ModelSelectorSystem.GetModel (random);
			}
		}

		RunnerModelSelectionUIController.UnlockModelAndSelect (random);
		lastModel.transform.parent = modelHolder;
		lastModel.transform.localPosition = Vector3.zero;
		lastModel.transform.localRotation = Quaternion.identity;
	}

	void CloseUp()
	{
		PlayerScore.UseCoins (prizeCoins);

		if (ModelSelectorSystem.AllModelsUnlocked ()) {
			tweenerPrizeExchange.gameObject.SetActive (false);
			labelsForExchange.SetActive (false);
		} else {
			CheckExchangeButton ();
		}
		closeUpAnim.CrossFade ("Start", .25f);
		closedUp = true;
		Invoke ("DelayMachineEndAnim", closeUpDelay / 2f);
	}

	void DelayMachineEndAnim()
	{
		machinePlaying = false;
		machineEndAnim.Play(true);
	}

	public void EndMachineAnimation ()
	{
		machinePlaying = false;
		machineEndAnim.Play (true);
		closeUpAnim.CrossFade ("End", .25f);
	}

	public void ExitMachine ()
	{
		// closing blocks EnterMachine and both navigation calls until CloseMachine runs. When
		// closed up, it waits closeDelay so the End crossfade can play.
		closing = true;
		machineExit.Play (true);
		if (closedUp) {
			closeUpAnim.CrossFade ("End", .25f);
			Invoke ("CloseMachine", closeDelay);
			closedUp = false;
		} else {
			CloseMachine ();
		}
	}

	public void EnterModelSelection ()
	{
		if (machinePlaying || closing)
			return;

		enterMain = false;
		ExitMachine ();
	}

	public void EnterMain ()
	{
		if (machinePlaying || closing)
			return;

		enterMain = true;
		ExitMachine ();
	}

	void CloseMachine ()
	{
		closing = false;

		// enterMain was set by EnterMain or EnterModelSelection just before ExitMachine.
		if (enterMain) {
			modelSelection.OnSelect ();
			general.ShowMain ();
			cameraRotation.OnPlay ();
		} else {
			modelSelection.ShowModelSelection ();
			general.ShowModelSelection ();
			cameraRotation.OnCharacterSelection ();
		}
	}

	public void OpenStoreLink ()
	{
		Application.OpenURL (androidStoreLink);
		containerLikeButton.SetActive (false);
		// Clearing LikePrize stops OnGameStop from offering the like button again, and
		// coinsForClicking is credited once.
		CloudVariables.LikePrize = false;
		Cloud.Storage.Save ();
		IncreaseScore (coinsForClicking);
	}
}
