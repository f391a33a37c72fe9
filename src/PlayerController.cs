/*
 * Drives a networked player character by reading keyboard and axis input or touch input, turning
 * it into a movement vector plus edge-triggered jump and roll flags, and passing them each physics
 * step to the active movement component. Each movement mode is its own component, and a
 * requested-then-applied Type field picks which one is enabled. Trigger volumes tagged Fall,
 * Slide, Climb, PushPull and Touch request mode changes, and overlapping areas are queued so
 * leaving one can hand over to the next. GameState start and stop events enable the controller, or
 * return it to the default mode and its start position.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
/// <summary>
/// These attributes make sure every state type has a component on the object, so the GetComponent
/// calls in SetState() find one.
/// </summary>
[RequireComponent(typeof(TouchState))]
[RequireComponent(typeof(Climb))]
[RequireComponent(typeof(Slide))]
[RequireComponent(typeof(Fall))]
[RequireComponent(typeof(PlayerDot))]
[RequireComponent(typeof(PushPull))]
public class PlayerController : Photon.MonoBehaviour, IGameState {
    #region state
    /// <summary>
    /// Each Type is the component class used as a state key; switching to a state enables the
    /// component of that type.
    /// </summary>
    public class PlayerState {
        public static Type PlayerDotState = typeof(PlayerDot);
        public static Type FallState = typeof(Fall);
        public static Type PullState = typeof(PushPull);
        public static Type SlideState = typeof(Slide);
        public static Type ClimbState = typeof(Climb);
        public static Type TouchState = typeof(TouchState);
    }
    /// <summary>
    /// state is the mode whose component is currently enabled; newState is the requested mode,
    /// applied later by SetState().
    /// </summary>
    Type state = PlayerState.PlayerDotState;
    Type newState = PlayerState.PlayerDotState;
    /// <summary>
    /// Only records the request; nothing is enabled or disabled until the parameterless SetState()
    /// runs.
    /// </summary>
    void SetState(Type newState) {
        this.newState = newState;
    }
    void SetState() {
        if (newState != state) {
            // A switch only happens to or from PlayerDot, so Slide requested while Climb is active
            // stays pending and is retried each FixedUpdate.
            if (state == PlayerState.PlayerDotState || newState == PlayerState.PlayerDotState) {
                MonoBehaviour next = (MonoBehaviour)GetComponent(state);
                next.enabled = false;
                state = newState;
                next = (MonoBehaviour)GetComponent(state);
                next.enabled = true;
                // characterState has to follow the enabled component because FixedUpdate forwards
                // Move to it.
                characterState = (IPlayerState)next;
            }
        }
    }
    #endregion state


    public bool walkByDefault = false;
    public bool useMobileInput = false;
    private Transform cam;
    private Vector3 move;
    /// <summary>
    /// These are true when the button was up during the previous fixed step, which makes jump and
    /// roll edge-triggered.
    /// </summary>
    bool hasReleasedJump = true;
    bool hasReleasedCrouch = true;
    private bool jump;
    private bool roll;
    public bool autoRun;
    [HideInInspector]
    public bool grab;
    private bool pushPull;
    private IPlayerState characterState;
    private Collider currentArea;
    /// <summary>
    /// Areas entered while another area is current, kept in entry order and without duplicates.
    /// </summary>
    private List<Collider> nextArea = new List<Collider>();
    private Action InputAction;

    #region buttons
    public enum ScreenButtons {
        noButton = -1, left = 0, right = 1, jump = 2, crouch = 3, grab = 4, movement = 5
    }
    public class Puntero {
        public Vector2 pos;
        public int id;
    }
    Puntero leftFinger;
    Puntero rightFinger;
    #endregion

    private Vector3 startPos;

    void Awake() {
        // The controller starts disabled, so no input or Move runs until OnGameStart enables it.
        // Remote copies return before registering, so game events never enable them.
        enabled = false;
        if (photonView != null && !photonView.isMine)
            return;        
        GameState.AddListener(this);
    }
    void Start() {
        // The parent of the main camera supplies the move direction when the player is not on a
        // platform.
        cam = Camera.main.transform.parent;
        characterState = GetComponent<PlayerDot>();
        if (GlobalConfig.IsPc && !useMobileInput)
            InputAction = ControllerInput;
        else
            InputAction = UpdateMobileInput;
    }
    void FixedUpdate() {
        InputAction();
        // Pull is requested only inside a PushPull area with grab set, on the ground and not
        // rolling. Losing any of these while in Pull drops back to PlayerDot.
        if (pushPull && grab && PlayerDot.instance.onGround)
        {
            if (!roll)
                SetState(PlayerState.PullState);
        }
        else if(state == PlayerState.PullState)
        {
            SetState(PlayerState.PlayerDotState);
        }
        if(state != newState)
            SetState();
        // Because the release flags are updated after this call, a jump held for three steps
        // reaches Move as true, false, false.
        characterState.Move(move, roll && hasReleasedCrouch, jump && hasReleasedJump);
        hasReleasedJump = !jump;
        hasReleasedCrouch = !roll;
    }
    void OnTriggerEnter(Collider c) {
        // Fall changes mode directly and leaves the area bookkeeping alone.
        if (c.CompareTag("Fall")) {
            SetState(PlayerState.FallState);
        } else if (c.CompareTag("PushPull")) {
            // The first area entered becomes currentArea, and later overlapping areas wait in
            // nextArea.
            if (!currentArea) {
                currentArea = c;
                pushPull = true;
            } else if (c != currentArea && !nextArea.Contains(c)) {
                nextArea.Add(c);
            }
        } else if (c.CompareTag("Touch")) {
            if (!currentArea) {
                currentArea = c;
            } else if (c != currentArea && !nextArea.Contains(c)) {
                nextArea.Add(c);
            }
        } else if (c.CompareTag("Slide")) {
            if (!currentArea) {
                currentArea = c;
                SetState(PlayerState.SlideState);
            } else if (c != currentArea && !nextArea.Contains(c)) {
                nextArea.Add(c);
            }
        } else if (c.CompareTag("Climb")) {
            if (!currentArea) {
                currentArea = c;
                SetState(PlayerState.ClimbState);
            } else if (c != currentArea && !nextArea.Contains(c)) {
                nextArea.Add(c);
            }
        }
    }
    void OnTriggerExit(Collider c) {
        // Exiting a Find volume resets the mode without touching the area list.
        if (c.CompareTag("Fall") || c.CompareTag("Find"))
            SetState(PlayerState.PlayerDotState);
        else if (c.CompareTag("Slide")) {
            if (c.Equals(currentArea)) {
                // When the current area is left and others are queued, the oldest one becomes
                // current. This path makes no SetState call.
                if (nextArea.Count > 0) {
                    currentArea = nextArea[0];
                    nextArea.RemoveAt(0);
                } else {
                    SetState(PlayerState.PlayerDotState);
                    currentArea = null;
                }
            } else {
                nextArea.Remove(c);
            }
        } else if (c.CompareTag("PushPull")) {
            // The reset is requested before the area bookkeeping; pushPull is cleared only when no
            // queued area remains.
            SetState(PlayerState.PlayerDotState);
            if (c.Equals(currentArea)) {
                if (nextArea.Count > 0) {
                    currentArea = nextArea[0];
                    nextArea.RemoveAt(0);
                } else {
                    pushPull = false;
                    SetState(PlayerState.PlayerDotState);
                    currentArea = null;
                }
            } else {
                nextArea.Remove(c);
            }
        } else if (c.CompareTag("Climb")) {
            if (c.Equals(currentArea)) {
                if (nextArea.Count > 0) {
                    currentArea = nextArea[0];
                    nextArea.RemoveAt(0);
                } else {
                    SetState(PlayerState.PlayerDotState);
                    currentArea = null;
                }
            } else {
                nextArea.Remove(c);
            }
        } else if (c.CompareTag("Touch")) {
            SetState(PlayerState.PlayerDotState);
            if (c.Equals(currentArea)) {
                if (nextArea.Count > 0) {
                    currentArea = nextArea[0];
                    nextArea.RemoveAt(0);
                } else {
                    SetState(PlayerState.PlayerDotState);
                    currentArea = null;
                }
            } else {
                nextArea.Remove(c);
            }
        } 
    }
    public void OnTouchEnter() {
        SetState(PlayerState.TouchState);
    }
    public void OnTouchExit() {
        SetState(PlayerState.PlayerDotState);
    }
    public void Update() {
        // Input is also polled every rendered frame, and F5 toggles autoRun.
        InputAction();
        if (Input.GetKeyDown(KeyCode.F5))
            autoRun = !autoRun;
    }
    void ControllerInput() {
        // Dividing by 0.7071 makes an axis value near 0.7071 count as full speed: 0.5 becomes
        // about 0.707, and 0.8 clamps to 1. The magY test below means a raw vertical value under
        // about -0.354 rolls.
        float mag = autoRun ? 1 : Mathf.Clamp(Input.GetAxis("Horizontal") / 0.7071f, -1f, 1f);
        float magY = Mathf.Min(Input.GetAxis("Vertical") / 0.7071f, 1f);
        roll = Input.GetKey(KeyCode.C) || magY < -0.5f || Input.GetKey(KeyCode.Q);
        jump = Input.GetAxis("Jump") != 0 || Input.GetKey(KeyCode.E);
        if (PlayerDot.instance.platform) {
            Vector3 rightVector = PlayerDot.instance.platform.GetRightVector(transform.position, mag);
            move = mag * rightVector;
        } else {
            move = mag * cam.right;
        }
    }   
    public void ResetInput() {
        Input.ResetInputAxes();
    }
    void UpdateMobileInput() {
        // On touch input the player always moves at full magnitude along the platform or camera
        // right vector; touches only drive roll and jump.
        int mag = 1;
        if (PlayerDot.instance.platform) {
            move = PlayerDot.instance.platform.GetRightVector(transform.position, mag);
        } else {
            move = cam.right;
        }
        foreach (var touch in Input.touches) {
            switch (touch.phase) {
                case TouchPhase.Began:
                    // Touches in the top sixth of the screen are ignored, since touch y is
                    // measured from the bottom. Screen.width / 2 is integer division.
                    if (touch.position.y < Screen.height * 0.8333333f) {
                        // Only one finger is tracked per half; a second finger on the same side is
                        // ignored while the first is held.
                        if (leftFinger == null) {
                            if (touch.position.x < Screen.width / 2) {
                                leftFinger = new Puntero();
                                leftFinger.id = touch.fingerId;
                                roll = true;
                            }
                        }
                        if (rightFinger == null) {
                            if (touch.position.x >= Screen.width / 2) {
                                rightFinger = new Puntero();
                                rightFinger.id = touch.fingerId;
                                jump = true;
                            }
                        }
                    }
                    break;
                case TouchPhase.Canceled:
                case TouchPhase.Ended:
                    // A touch ends roll or jump only when its fingerId matches a tracked finger.
                    if (leftFinger != null && leftFinger.id == touch.fingerId) {
                        leftFinger = null;
                        roll = false;
                    } else if (rightFinger != null && rightFinger.id == touch.fingerId) {
                        rightFinger = null;
                        jump = false;
                    }
                    break;
                default:
                    break;
            }
        }
    }
    #region IGameState
    public void OnGameStart() {
        if (!GlobalConfig.Tutorial())
            enabled = true;
        // The position is recorded at every game start, and OnGameStop returns the player to it.
        startPos = transform.position;
    }
    public void OnGameStop() {
        enabled = false;
        // Both overloads are called so the switch to PlayerDot takes effect now, because
        // FixedUpdate stops running once the controller is disabled.
        SetState(PlayerState.PlayerDotState);
        SetState();
        PlayerDot.instance.Reposition(startPos);
    }
    public void OnGamePause() {
        return;
    }
    public void OnGameResume() {
        return;
    }
    #endregion IGameState
}
