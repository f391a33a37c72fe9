/*
 * Shows a name tag over a player, turned each frame to the rotation of the main camera's parent.
 * With waitOnStartGame, game start turns the rotation on and, after showDelay, picks colour and
 * text by PhotonView ownership. It then waits until that player's score reaches 10 and fades the
 * text and indicator in over one second. Otherwise the name is set at once from the isMine flag
 * and Update stays off.
 */
using UnityEngine;
using System.Collections;

public class PlayerName : MonoBehaviour, IGameState {

    public UnityEngine.UI.Text nameText;
    public UnityEngine.UI.Image indicator;

    public Color mine;
    public Color other;

    public UILabel label;

    public bool isMine;
    public bool onAwake;

    /// <summary>
    /// Writes to whichever of the two labels is set.
    /// </summary>
    private string text {
        set {
            if (label != null) label.text = value;
            if (nameText != null) nameText.text = value;
        }
    }

    private PhotonView pView;
    private Transform cam;

    public float showDelay = 5f;
    public bool waitOnStartGame = true;

    private void Awake() {
        pView = GetComponentInParent<PhotonView>();

        GameState.AddListener(this);
        cam = Camera.main.transform.parent;

        enabled = false;
        // With onAwake, the immediate case runs here rather than waiting for GameState.
        if (onAwake && !waitOnStartGame) OnGameStart();
    }

    private IEnumerator Show() {
        yield return new WaitForFixedSeconds(showDelay);

        float alpha = 0f;
        Color c;

        if (pView.isMine) {
            c = mine;
            text = Localization.Get("You");

            while (PlayerScore.Score < 10f) yield return null;
        } else {
            c = other;
            text = FacebookManager.otherName;

            while (PlayerScore.OtherPlayerScore < 10f) yield return null;
        }

        while (alpha < 1f) {
            yield return null;
            alpha = Mathf.Min(1f, alpha + Time.deltaTime);

            c.a = alpha;
            if (nameText != null) nameText.color = c;
            if (indicator != null) indicator.color = c;
        }
    }

    private void Update() {
        transform.rotation = cam.rotation;
    }

    public void OnGameStart() {
        if (waitOnStartGame) {
            enabled = true;
            StartCoroutine(Show());
        } else {
            if (isMine) {
                text = FacebookManager.myName;
            } else {
                text = FacebookManager.otherName;
            }
        }
    }

    public void OnGamePause() {
    }

    public void OnGameResume() {
    }

    public void OnGameStop() {
    }
}
