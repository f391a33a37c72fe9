/*
 * Shows one modal notification at a time through a static instance. A message object and an action
 * object are picked by enum value as an index into messages and actions, while tweens play and a
 * ray blocker is raised. Replacing a notice that is still up tells its listener OnNoAction. Button
 * callbacks go through OnDismiss: with a listener, the listener decides and the panel stays up
 * until HideNotification; without one, it hides. StartingGame runs a countdown that hides the
 * panel itself.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class NotificationMenu : MonoBehaviour {

    /// <summary>
    /// Values from 0 upward index messages; NotShowing (-1) means none is shown.
    /// </summary>
    public enum NotificationMessage {
        NotShowing = -1,
        Connecting,
        NoConnection,
        StartingGame,
        WaitingQuick,
        WaitingCustom,
        ServerIsFull,
        Error
    }

    public enum NotificationAction {
        NotShowing = -1,
        Accept,
        Cancel,
        Retry
    }

    private static NotificationMenu instance;

    public bool showing;

    public string waitingCustomMsg;
    public UnityEngine.UI.Text waitingCustomLabel;
    public UILabel timerLabel;

    public GameObject[] messages;
    public GameObject[] actions;

    public UIPlayTween backgroundTweener;
    public GameObject rayBlocker;

    private UIPlayTween tweener;
    public NotificationMessage showingMessage = NotificationMessage.NotShowing;
    public NotificationAction showingAction = NotificationAction.NotShowing;
    private IMultiplayerNotification listner;

    private int timer;
    
    private void Awake() {
        tweener = GetComponent<UIPlayTween>();
        instance = this;
        if (!showing) rayBlocker.SetActive(false);
    }

    private void Show(NotificationMessage message, NotificationAction action, IMultiplayerNotification listener) {
        // A countdown left from an earlier notice, hidden or still up, must not hide this one.
        CancelInvoke();
        if (!showing) {
            tweener.Play(true);
            backgroundTweener.Play(true);
            rayBlocker.SetActive(true);
        } else {
            if (listner != null) listner.OnNoAction(showingMessage, showingAction);
        }
        listner = listener;

        if (message.Equals(NotificationMessage.WaitingCustom)) {
            // Appends a closing rich-text colour tag after the other player's name; for Japanese
            // the localized phrase goes after the name instead of before.
            if (!Localization.language.Equals("Japanese")) {
                waitingCustomLabel.text = Localization.Get("WaitingFor") + "  " + waitingCustomMsg + FacebookManager.otherName + " </color>";
            } else {
                waitingCustomLabel.text = waitingCustomMsg + FacebookManager.otherName + " </color> " + Localization.Get("WaitingFor");
            }
        }  else if (message.Equals(NotificationMessage.StartingGame)) {
            // Countdown: 3 now, 2 and 1 after one and two seconds, Go after three, hidden after
            // four.
            timer = 3;
            timerLabel.text = string.Empty+timer;
            Invoke("UpdateTimer", 1f);
        }

        SwitchMessage(message);
        SwitchAction(action);

        showing = true;
    }

    private void SwitchMessage(NotificationMessage message) {
        int index = (int)showingMessage;
        // Turns off the old message before showing the new one; out-of-range or unset entries are
        // skipped.
        if (index > -1 && index < messages.Length && messages[index] != null) messages[index].SetActive(false);

        showingMessage = message;

        index = (int)showingMessage;
        if (index > -1 && index < messages.Length && messages[index] != null) messages[index].SetActive(true);
    }

    private void SwitchAction(NotificationAction action) {
        if (showingAction != NotificationAction.NotShowing) actions[(int)showingAction].SetActive(false);

        showingAction = action;

        if (showingAction != NotificationAction.NotShowing)actions[(int)showingAction].SetActive(true);
    }

    private void UpdateTimer() {
        timer--;
        if (timer > 0) {
            timerLabel.text = string.Empty + timer;
            Invoke("UpdateTimer", 1f);
        } else if (timer == 0) {
            timerLabel.text = Localization.Get("Go");
            Invoke("UpdateTimer", 1f);
        } else {
            Hide();
        }
    }

    private void Hide() {
        if (!showing) return;

        showing = false;

        tweener.Play(false);
        backgroundTweener.Play(false);
        rayBlocker.SetActive(false);

        SwitchMessage(NotificationMessage.NotShowing);
        SwitchAction(NotificationAction.NotShowing);
    }

    /// <summary>
    /// The listener is cleared once told, so a second press with no new Show hides the panel.
    /// </summary>
    private void OnDismiss(NotificationAction action) {
        if (listner != null) { 
            listner.OnDismiss(showingMessage, action);
            listner = null;
        } else {
            Hide();
        }
    }
    
    public void OnCancel() {
        OnDismiss(NotificationAction.Cancel);
    }
    
    public void OnRetry() {
        OnDismiss(NotificationAction.Retry);
    }
    
    public void OnAccept() {
        OnDismiss(NotificationAction.Accept);
    }

    /// <summary>
    /// Uses the instance set by the most recent Awake.
    /// </summary>
    public static void ShowNotification(NotificationMessage message, NotificationAction action, IMultiplayerNotification listner = null) {
        instance.Show(message, action, listner);
    }

    public static void HideNotification() {
        instance.Hide();
    }

}
