/*
 * Handles the in-run pause menu. PauseGame opens the menu, pauses GameState and fades the mixer
 * out. ResumeGame closes the menu and runs a three-second countdown in WaitDelay. Only when that
 * countdown ends is menuOpen cleared and the game resumed, which also lets TransitionToPause fade
 * the sound back in. RestartGame asks for confirmation, and OnClickYes reloads the scene.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

public class RunnerIngameUIController : MonoBehaviour, IAlertYesNo
{
    public PlayGroup tweenMenuOpen;
    public PlayGroup tweenMenuClose;
    public UIPlayTween tweenBackground;
    public UIPlayTween tweenBackgroundSmall;

    public AudioMixer mainMixer;

    private bool menuOpen;

    AcelerometerCameraController controller;

    public UIPlayTween timeTween;
    public UILabel timerLabel;
    /// <summary>
    /// Seconds left in the resume countdown; above 0 while one runs.
    /// </summary>
    int timer;

    public UIPlayTween hideOnAlert;
    public AlertYesNo alert;
    private AlertYesNo.Alert alertDisplayed;
    void Awake()
    {
        controller = Camera.main.GetComponent<AcelerometerCameraController>();
    }

    System.Collections.IEnumerator LoadLevel(float delay, int levelIndex)
    {
        yield return new WaitForFixedSeconds(delay);
        LoadingScreen.instance.LoadLevel(levelIndex);
    }

    public void PauseGame()
    {
        // Does nothing while the menu is already open or the game is stopped.
        if (menuOpen || GameState.isStopped)
            return;

        // Stops a fade-in still running from the last resume before a new fade starts.
        StopAllCoroutines();

        if (mainMixer != null)
        {
            StartCoroutine(TransitionToPause());
        }

        tweenMenuOpen.Play();
        menuOpen = true;
        GameState.PauseGame();
    }

    /// <summary>
    /// Fades the three mixer volumes from their current values to -80 dB over 0.5 s of unscaled
    /// time, holds while the menu is open, then fades back over 0.25 s. Lerp clamps its factor, so
    /// the last frame lands exactly on the target. Example: MusicVol 0 dB is at -40 dB after 0.25
    /// s.
    /// </summary>
    System.Collections.IEnumerator TransitionToPause()
    {
        float ambientVol;
        mainMixer.GetFloat("AmbientVol", out ambientVol);

        float musicVol;
        mainMixer.GetFloat("MusicVol", out musicVol);

        float sfxVol;
        mainMixer.GetFloat("SfxVol", out sfxVol);

        float startTime = Time.unscaledTime;
        float time = 0;
        while (time < 0.5f)
        {
            yield return null;
            time = Time.unscaledTime - startTime;
            mainMixer.SetFloat("AmbientVol", Mathf.Lerp(ambientVol, -80f, time / 0.5f));
            mainMixer.SetFloat("MusicVol", Mathf.Lerp(musicVol, -80f, time / 0.5f));
            mainMixer.SetFloat("SfxVol", Mathf.Lerp(sfxVol, -80f, time / 0.5f));
        }

        while (menuOpen)
        {
            yield return null;
        }

        startTime = Time.unscaledTime;
        time = 0;
        while (time < 0.25f)
        {
            yield return null;
            time = Time.unscaledTime - startTime;
            mainMixer.SetFloat("AmbientVol", Mathf.Lerp(-80f, ambientVol, time / 0.25f));
            mainMixer.SetFloat("MusicVol", Mathf.Lerp(-80f, musicVol, time / 0.25f));
            mainMixer.SetFloat("SfxVol", Mathf.Lerp(-80f, sfxVol, time / 0.25f));
        }
    }

    public void ResumeGame()
    {
        // A countdown already running is not started again.
        if (!menuOpen || timer > 0)
            return;
        timer = 3;
        timeTween.Play();
        timerLabel.text = "" + timer;
        tweenMenuClose.Play();
        StartCoroutine(WaitDelay());
    }

    /// <summary>
    /// Counts 3, 2, 1, 0 one second apart and updates the label at each step; only after 0 is the
    /// menu treated as closed.
    /// </summary>
    System.Collections.IEnumerator WaitDelay()
    {
        while (timer > 0)
        {
            yield return new WaitForFixedSeconds(1f);
            timer--;
            timerLabel.text = "" + timer;
        }

        timeTween.Play(false);
        menuOpen = false;
        GameState.ResumeGame();
    }

    public void RestartGame()
    {
        alertDisplayed = AlertYesNo.Alert.RestartLevel;
        alert.OnShowAlert(alertDisplayed, this);
        hideOnAlert.Play();
    }

    /// <summary>
    /// Recentres the accelerometer camera, then starts the resume countdown.
    /// </summary>
    public void ResetPerspective()
    {
        controller.SetOriginal();
        ResumeGame();
    }

    #region IAlertYesNo Members

    public void OnClickYes()
    {
        // Only the restart alert is acted on; other alert kinds do nothing.
        switch (alertDisplayed)
        {
            case AlertYesNo.Alert.RestartLevel:
                SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
                break;
        }
    }

    public void OnClickNo()
    {
        hideOnAlert.Play();
    }

    #endregion
}
