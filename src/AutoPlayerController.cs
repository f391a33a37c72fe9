/*
 * Walks the player automatically along its current platform, or along the camera's right axis when
 * it has no platform, and swaps control with PlayerController while doing so. Activate and
 * Deactivate switch which of the two components is enabled. OnLoadEnd places the player on
 * startPlatform and activates; it is called by the loading screen, or by Start when there is none.
 * Update builds the move vector, and a jump set by a "Jump" trigger is held until the next
 * FixedUpdate uses it.
 */
using System.Collections;
using UnityEngine;

public class AutoPlayerController : MonoBehaviour, ILoadingScreen
{
    public bool startWalking;
    /// <summary>
    /// Scales the move vector and is passed to GetRightVector; -1 walks the other way.
    /// </summary>
    public float dir = 1;
    public Platform startPlatform;

    PlayerController controller;
    PlayerDot player;

    public bool enableJumping;

    /// <summary>
    /// Parent of the main camera, so Awake needs a main camera that has a parent.
    /// </summary>
    Transform cam;

    Vector3 move;
    bool jump;

    void Awake()
    {
        controller = GetComponent<PlayerController>();
        player = GetComponent<PlayerDot>();

        if (startWalking)
        {
            enabled = true;
            LoadingScreen.AddLoadingScreenListener(this);
        }
        cam = Camera.main.transform.parent;
    }

    /// <summary>
    /// Waits one frame before disabling itself, and with startWalking starts at once when there is
    /// no loading screen to signal the end of loading.
    /// </summary>
    IEnumerator Start()
    {
        yield return null;
        if (startWalking)
        {
            controller.enabled = false;
        }
        this.enabled = false;

        if (startWalking && !LoadingScreen.instance)
        {
            OnLoadEnd();
        }
    }

    void FixedUpdate()
    {
        player.Move(move, false, enableJumping ? jump : false);
        // Cleared after use, so one trigger contact gives a single jump.
        jump = false;
    }

    void Update()
    {
        Platform p = player.platform;
        if (p)
        {
            // On a platform the player follows that platform's own right direction at its current
            // position.
            move = dir * p.GetRightVector(transform.position, dir);
        }
        else
        {
            move = dir * cam.right;
        }
        // PlayerController is disabled while this runs, so its Update is called here by hand to
        // keep it ticking.
        controller.Update();
    }

    public void Activate()
    {
        controller.enabled = false;
        enabled = true;
    }

    public void Deactivate()
    {
        enabled = false;
        controller.enabled = true;
    }

    public void OnLoadEnd()
    {
        if (startPlatform)
        {
            player.platform = startPlatform;
        }
        Activate();
    }

    public void OnLoadStart()
    {
    }

    void OnTriggerEnter(Collider c)
    {
        // Trigger messages still reach a disabled behaviour, so this check stops jumps being
        // stored while inactive.
        if (!enabled || !enableJumping)
        {
            return;
        }

        if (c.CompareTag("Jump"))
        {
            jump = true;
        }
    }
}
