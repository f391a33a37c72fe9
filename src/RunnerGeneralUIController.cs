/*
 * Drives the main menu around a run. StartGame plays the capsule intro and calls
 * GameState.StartGame after the capsule delay. StopGame shows the prize screen and turns the
 * camera, and the other handlers open menus or change saved settings. Awake publishes this object
 * through static fields, so OnStartGame and other code can reach it without a reference.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class RunnerGeneralUIController : Photon.MonoBehaviour, IAlertYesNo
{
    /// <summary>
    /// Static copy of this object's PhotonView, set in Awake; StartGame tells the two kinds of
    /// start apart by whether it is null.
    /// </summary>
    public new static PhotonView sceneView;
    private static RunnerGeneralUIController instance;

    public PlayGroup startGroup;
    public PlayGroup stopGroup;
    public PlayGroup prizeShowGroup;
    public PlayGroup prizeHideGroup;
    public PlayGroup modelsShowGroup;
    public PlayGroup modelsHideGroup;
    public UITweener configTween;
    public UITweener configMenuTween;
    public UIPlayTween configTweener;
    public UIToggle autoJumpToggle;

    public SpawnCapsule spawnCapsule;
    public UIButton multiplayerButton;

    private bool configShowing;

    CameraRotateAround rotateCamera;

    void Awake()
    {
        rotateCamera = Camera.main.GetComponentInParent<CameraRotateAround>();
        sceneView = photonView;
        instance = this;
    }

    private void Start()
    {
        bool autoJumpBool = GlobalConfig.GetAutoJump();
        autoJumpToggle.value = autoJumpBool;
        autoJumpToggle.enabled = true;
        // Applies the saved landscape side at startup.
        Screen.orientation = GlobalConfig.GetOrientationRight() ? ScreenOrientation.LandscapeRight : ScreenOrientation.LandscapeLeft;

        // The multiplayer button stays off while the tutorial is pending.
        if (multiplayerButton != null && GlobalConfig.Tutorial())
        {
            multiplayerButton.isEnabled = false;
        }
    }

    public void StartGame()
    {
        // With a view, the tutorial is marked done; without one, a new random level seed is drawn.
        if (sceneView != null)
        {
            GlobalConfig.SaveTutorial(false);
        }
        else
            Utiles.seed = Random.Range(int.MinValue, int.MaxValue);

        PlayerDot.instance.autoJump = autoJumpToggle.value;

        spawnCapsule.StartAnimation();
        startGroup.Play();
        // Closes the settings panel if it was left open.
        if (configShowing)
            ToggleConfig();
        StartCoroutine(WaitToStart());
    }

    System.Collections.IEnumerator WaitToStart()
    {
        // GameState starts only after the capsule animation's delay.
        yield return new WaitForSeconds(spawnCapsule.capsuleDelay);
        GameState.StartGame();
    }

    public void StopGame()
    {
        GameState.StopGame();
        prizeShowGroup.Play();
        rotateCamera.OnMachine();
        if (multiplayerButton != null)
        {
            // Turned back on unless the tutorial is still pending.
            multiplayerButton.isEnabled = !GlobalConfig.Tutorial();
        }
    }

    public void ShowMain()
    {
        prizeHideGroup.Play();
    }

    public void ShowModelSelection()
    {
        modelsShowGroup.Play();
    }

    public void HideModelSelection()
    {
        modelsHideGroup.Play();
    }

    public void ToggleConfig()
    {
        configTweener.Play();
        // Tracks the panel state so StartGame knows whether to close it.
        configShowing = !configShowing;
    }

    public void ResetTutorial()
    {
        AlertYesNo.ShowAlert(AlertYesNo.Alert.Tutorial, this);
    }

    public void AutoJump()
    {
        GlobalConfig.SaveAutoJump(autoJumpToggle.value);
    }

    public void SwitchLandscapeOrientation()
    {
        bool landscapeRight = !GlobalConfig.GetOrientationRight();
        Screen.orientation = landscapeRight ? ScreenOrientation.LandscapeRight : ScreenOrientation.LandscapeLeft;
        GlobalConfig.SaveOrientationRight(landscapeRight);
    }

    public void OnClickYes()
    {
        // Marks the tutorial pending, keeps multiplayer off until it is done, and closes the
        // settings panel.
        GlobalConfig.SaveTutorial(true);
        if (multiplayerButton != null)
        {
            multiplayerButton.isEnabled = false;
        }
        ToggleConfig();
    }

    public void OnClickNo()
    { }

    public void LoadMultiplayer()
    {
        SceneManager.LoadScene("KiduRunnerMatch");
    }

    public void FBLogOut()
    {
        FacebookManager.LogOut();
    }


    public static void OnStartGame()
    {
        // Invoke finds StartGame by name after three seconds, so renaming that method breaks this
        // call; instance must already be set by Awake.
        instance.Invoke("StartGame", 3f);
    }
}
