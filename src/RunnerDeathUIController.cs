/*
 * Runs the death and respawn screens of a run. In single play, PlayEffect starts OnRespawn.
 * OnRespawn pauses the game and offers a paid respawn when the score is at least 50 and either an
 * ad or 150 coins is available. RespawnWithAds or RespawnWithCoins then reach RespawnPlayer, which
 * resumes play and lets Update run a countdown before the player is reactivated. In a match,
 * ShowRespawnButton starts OnMyDeath, which tells the other player by RPC and shows the result
 * through DisplayResult; Continue then leaves the match and reloads the scene. enableButtons lets
 * each offer take one button press, and a failed ad gives that press back.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class RunnerDeathUIController : Photon.MonoBehaviour, IGameState
{
    /// <summary>
    /// Set in Awake so the static PlayEffect and ShowRespawnButton can start coroutines here;
    /// neither may be called before this object has awoken.
    /// </summary>
    private static RunnerDeathUIController instance;

    public RunnerGeneralUIController controller;
    public PlayGroup deathShow;
    public PlayGroup deathContinue;
    public UIPlayTween hideButtons;
    public PlayGroup hideScore;

    public UIPlayTween timeTween;
    public UILabel timerLabel;
    public UIButton adsButton;
    public UIButton cashButton;
    public float deathWaitTime;
    public float respawnWaitTime;

    public Camera heartsCam;
    public Animator heartsAnim;
    public GameObject hearts2;
    public GameObject hearts1;

    /// <summary>
    /// Respawns left in this run: starts at 2, is set back to 2 by OnGameStart and drops by one on
    /// each RespawnPlayer.
    /// </summary>
    public int lifes = 2;

    public UILabel multiplayerResult;
    public UIPlayTween fadeTween;
    public GameObject clouds;
    public float prizeWaitDelay = 5f;

    /// <summary>
    /// Length of the respawn countdown in seconds, measured from startTime on the unscaled clock so
    /// it keeps running while the game is paused.
    /// </summary>
    private float currentTime;
    private float startTime;

    private bool canContinue;

    private bool imDead;
    private bool otherIsDead;
    /// <summary>
    /// True only while an offer waits for the player's choice; each button handler clears it first,
    /// so a second tap does nothing.
    /// </summary>
    private bool enableButtons;

    /// <summary>
    /// Reading asks whether any life is left. Writing true refills to 2 and writing false spends
    /// one life, so writing false is not a plain assignment. Example: from 2, two writes of false
    /// leave 0 and the getter returns false.
    /// </summary>
    private bool canRespawn
    {
        get { return lifes > 0; }
        set { if (value) lifes = 2; else lifes--; }
    }


    void Awake()
    {
        instance = this;
        GameState.AddListener(this);
        // Update stays off until RespawnPlayer turns it on for the countdown.
        enabled = false;
    }

    public void Update()
    {
        // F8 respawns at once without ads or coins; any other key shortens the countdown.
        if (Input.GetKeyDown(KeyCode.F8))
            RespawnPlayer();
        else if (Input.anyKeyDown)
            Countdown();

        // Shows whole seconds left, floored at 0. Example: with respawnWaitTime 3, 0.4 s after the
        // start it shows (int)2.6 = 2.
        timerLabel.text = "" + (int)Mathf.Max((currentTime - Time.unscaledTime + startTime), 0);
        // Once the elapsed time reaches currentTime the countdown ends: Update turns itself off,
        // the player is made active again and the timer tween is played back.
        if (currentTime <= Time.unscaledTime - startTime)
        {
            enabled = false;
            PlayerDot.instance.activate = true;
            timeTween.Play(false);
        }
    }

    public void RespawnWithCoins()
    {
        if (!enableButtons)
            return;

        enableButtons = false;

        // Asks for 150 coins, the same amount OnRespawn checks with HasCoins before enabling this
        // button.
        if (PlayerScore.UseCoins(150))
        {
            AnalyticsManager.OnRespawn(false);
            RespawnPlayer();
        }
    }

    public void RespawnWithAds()
    {
        if (!enableButtons)
            return;

        enableButtons = false;

        // Update stays off while the ad plays; a failed ad gives the buttons back.
        enabled = false;
        // The result arrives later through HandleShowResult.
        Advertisement.Show("video", new ShowOptions { resultCallback = (result) => HandleShowResult(result) });
    }

    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            // A skipped ad earns the respawn just as a finished one does.
            case ShowResult.Skipped:
            case ShowResult.Finished:
                AnalyticsManager.OnRespawn(true);
                RespawnPlayer();
                break;

            case ShowResult.Failed:
                enableButtons = true;
                break;
        }
    }

    /// <summary>
    /// Starts the countdown, resumes the game, spends a life through canRespawn and hides the
    /// offer; the player stays inactive until Update ends the countdown.
    /// </summary>
    public void RespawnPlayer()
    {
        timeTween.Play();
        enabled = true;
        currentTime = respawnWaitTime;
        startTime = Time.unscaledTime;
        deathContinue.Play();
        PlayerDot.instance.respawn.OnStop();
        GameState.ResumeGame();
        canRespawn = false;
        hideButtons.Play();
        hideScore.Play();
        // Adds one to the achievement's progress on each respawn until it is unlocked.
        if (!Trollpants.CloudOnce.Achievements.Resurrect100Times.IsUnlocked)
            Trollpants.CloudOnce.Achievements.Resurrect100Times.Increment(Trollpants.CloudOnce.Achievements.Resurrect100Times.Progress + 1d);
    }

    public void Countdown()
    {
        // Drops the fraction and one more second, so repeated presses end the wait early. Example:
        // 3.0 becomes 2, then 1; from 2.5 the first press gives 1.
        currentTime = (int)currentTime - 1;
    }

    public void CancelRespawn()
    {
        if (!enableButtons)
            return;

        enableButtons = false;
        hideButtons.Play();
        PlayerDot.instance.activate = true;
        controller.StopGame();
    }

    /// <summary>
    /// Both buttons start disabled. After the heart animation, each is enabled only for the payment
    /// that is available: a ready ad, or at least 150 coins.
    /// </summary>
    public System.Collections.IEnumerator OnRespawn()
    {
        enableButtons = true;
        deathShow.Play();
        GameState.PauseGame();
        PlayerDot.instance.activate = false;
        adsButton.isEnabled = false;
        cashButton.isEnabled = false;
        bool ads = Advertisement.IsReady("video");
        bool coins = PlayerScore.HasCoins(150);

        // The offer needs a score of at least 50 and at least one way to pay; otherwise the run
        // ends after one second.
        if (PlayerScore.Score >= 50f && (ads || coins))
        {

            heartsCam.enabled = true;

            heartsAnim.SetTrigger("Next");
            // The hearts shown still count the life about to be spent: 2 lives show hearts2, 1
            // life shows hearts1.
            if (canRespawn)
            {
                yield return new WaitForFixedSeconds(3);
                if (lifes == 2)
                {
                    hearts2.SetActive(true);
                    hearts1.SetActive(false);
                }
                else if (lifes == 1)
                {
                    hearts2.SetActive(false);
                    hearts1.SetActive(true);
                }

                hideButtons.Play(false);
                adsButton.isEnabled = ads;
                cashButton.isEnabled = coins;
            }
            else
            {
                // No lives left: the score comes back, the heart animation gets three seconds and
                // then the run stops.
                hideScore.Play(false);
                hideButtons.Play(true);
                yield return new WaitForFixedSeconds(3f);

                PlayerDot.instance.activate = true;
                controller.StopGame();

            }

            heartsCam.enabled = false;
        }
        else
        {
            hideScore.Play(false);
            yield return new WaitForFixedSeconds(1f);
            PlayerDot.instance.activate = true;
            controller.StopGame();
        }
    }

    /// <summary>
    /// The ad result is ignored; the match always moves on through OnAdFinished.
    /// </summary>
    void HandleMultiplayerShowResult(ShowResult result)
    {
        StartCoroutine(OnAdFinished());
    }

    /// <summary>
    /// When the other player has died too and this player won, the prize wheel gets prizeWaitDelay
    /// seconds before the scene is reloaded.
    /// </summary>
    System.Collections.IEnumerator OnAdFinished()
    {
        if (otherIsDead)
        {
            if (PlayerScore.WhoWon > 0)
            {
                RunnerPrizeUIController.ShortSpinWheel();
                yield return new WaitForSeconds(prizeWaitDelay);
            }
        }

        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// Called on this player's view by the other player's OnMyDeath; if this player is already dead
    /// as well, the final result is shown.
    /// </summary>
    [PunRPC]
    void OtherPlayerDied()
    {
        otherIsDead = true;

        if (imDead)
        {
            StartCoroutine(DisplayResult());
        }
    }

    System.Collections.IEnumerator OnMyDeath()
    {
        enableButtons = true;
        imDead = true;
        // OthersBuffered keeps the call in the room, so players who join later also receive it.
        photonView.RPC("OtherPlayerDied", PhotonTargets.OthersBuffered);

        StartCoroutine(DisplayResult());

        yield return new WaitForFixedSeconds(0.5f);

        deathShow.Play();

        yield return new WaitForFixedSeconds(1f);

        LevelGenerator.pool.Destroy();
        RenderSettings.ambientEquatorColor = Color.white;
        RenderSettings.ambientSkyColor = Color.white;
        RenderSettings.ambientGroundColor = Color.white;
        RenderSettings.ambientIntensity = 1f;

        fadeTween.Play();
        clouds.SetActive(true);
    }

    /// <summary>
    /// Counts at most one win or loss for the friend record. With both players dead, the sign of
    /// WhoWon decides. If only the other player is dead, only a win can count; if only this player
    /// is dead, only a loss can. Example: this player dead, the other alive and WhoWon -1 adds a
    /// loss; WhoWon 0 changes nothing.
    /// </summary>
    void UpdateFriendStats()
    {
        if (FacebookManager.friend != null)
        {
            int whoWon = PlayerScore.WhoWon;
            int newWins = FacebookManager.friend.iWins;
            int newLoses = FacebookManager.friend.iLoses;
            if (imDead && otherIsDead)
            {
                if (whoWon > 0)
                    ++newWins;
                else if (whoWon < 0)
                    ++newLoses;
            }
            else if (otherIsDead)
            {
                if (whoWon > 0)
                    ++newWins;
            }
            else if (imDead)
            {
                if (whoWon < 0)
                    ++newLoses;
            }

            FacebookManager.friend.UpdateWL(newWins, newLoses);
        }
    }

    /// <summary>
    /// With both players dead, waits a second and shows win, lose or tie. Otherwise it shows a
    /// provisional text, then waits frame by frame until the other player dies or WhoWon turns
    /// negative. A loss replaces the text. The other player's death ends this coroutine and leaves
    /// the final text to the DisplayResult started by OtherPlayerDied.
    /// </summary>
    private System.Collections.IEnumerator DisplayResult()
    {
        string resultText = string.Empty;
        if (imDead && otherIsDead)
        {
            yield return new WaitForFixedSeconds(1f);
            int result = PlayerScore.WhoWon;
            if (result > 0)
            {
                resultText = Localization.Get("ResultWin");

                if (!Trollpants.CloudOnce.Achievements.WinAMatch.IsUnlocked)
                    Trollpants.CloudOnce.Achievements.WinAMatch.Unlock();
            }
            else if (result < 0)
            {
                resultText = Localization.Get("ResultLose");
            }
            else
            {
                resultText = Localization.Get("ResultTie");
            }
        }
        else
        {
            int result = PlayerScore.WhoWon;
            if (result > 0)
            {
                resultText = Localization.Get("ResultWinning");
            }
            else if (result < 0)
            {
                resultText = Localization.Get("ResultLose");
            }

            multiplayerResult.text = resultText;

            while (!otherIsDead && PlayerScore.WhoWon >= 0)
            {
                yield return null;
            }

            if (!otherIsDead && PlayerScore.WhoWon < 0)
            {
                resultText = Localization.Get("ResultLose");
            }
            else
                yield break;
        }

        multiplayerResult.text = resultText;
    }

    public void OnGameStart()
    {
        // Refills lives to 2 through the canRespawn setter at the start of every run.
        canRespawn = true;

        if (heartsAnim != null)
        {
            heartsAnim.Play("HeartIdle");
        }
    }

    public static void PlayEffect()
    {
        instance.StartCoroutine(instance.OnRespawn());
    }

    public static void ShowRespawnButton()
    {
        instance.StartCoroutine(instance.OnMyDeath());
    }

    /// <summary>
    /// Records the friend result, disconnects from Photon and stops the game, then reloads through
    /// OnAdFinished, either after a video or directly.
    /// </summary>
    public void Continue()
    {
        if (!enableButtons)
            return;

        enableButtons = false;
        UpdateFriendStats();
        if (PhotonNetwork.connected)
        {
            PhotonNetwork.Disconnect();
        }
        GameState.StopGame();

        // ShowAd is only asked when the video is ready, so its counter does not advance otherwise.
        if (Advertisement.IsReady("multiplayerVideo") && ShowAd())
            Advertisement.Show("multiplayerVideo", new ShowOptions { resultCallback = (result) => HandleMultiplayerShowResult(result) });
        else
            StartCoroutine(OnAdFinished());
    }

    /// <summary>
    /// Keeps a Vector2 counter in PlayerPrefs: x is the phase sign and y counts calls. Starting
    /// from (1,0), the third call reaches y 3, shows an ad and switches x to -1; in that phase the
    /// second call shows and switches back. Ads therefore alternate between every third and every
    /// second eligible continue. Scores below 50 leave the counter untouched.
    /// </summary>
    bool ShowAd()
    {
        if (PlayerScore.Score < 50f)
            return false;

        Vector2 adCounter = PlayerPrefsX.GetVector2("6dfebd9fc5e36a9fa75bf79090db66496c27a436", Vector2.right);

        adCounter.y++;

        bool show = false;
        if (adCounter.x > 0)
        {
            if (adCounter.y >= 2.9f)
            {
                adCounter.x = -1;
                adCounter.y = 0;
                show = true;
            }
        }
        else if (adCounter.x < 0)
        {
            if (adCounter.y >= 1.9f)
            {
                adCounter.x = 1;
                adCounter.y = 0;
                show = true;
            }
        }

        PlayerPrefsX.SetVector2("6dfebd9fc5e36a9fa75bf79090db66496c27a436", adCounter);

        return show;
    }

    #region IGameState Members

    public void OnGamePause()
    { }

    public void OnGameResume()
    { }

    public void OnGameStop()
    { }

    #endregion
}
