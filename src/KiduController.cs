/*
 * Animates a character from two float parameters. At start its Y value rises to 1; after
 * nextStateDelay it follows the 3D camera's horizontal position. Holding the camera near center
 * longer than deadZoneTimer raises Y back to full and shows a subtitle, while moving out lowers Y
 * and hides it. Show and Hide switch the character by animator triggers and turn this update on
 * and off.
 */
using UnityEngine;

public class KiduController : MonoBehaviour {

    public string paramNameX;
    public string paramNameY;

    public string subtitleIn;
    public string subtitleOut;

    public float initialStateDuration = 3;
    public float nextStateDelay = 6;
    public float minYValue;
    public float deadZone;

    private int paramHashX;
    private int paramHashY;

    private int paramSubtitleIn;
    private int paramSubtitleOut;

    private int whiteHash;
    private int blackHash;

    /// <summary>
    /// These are seconds the camera must stay inside the dead zone before the character rises
    /// again.
    /// </summary>
    public float deadZoneTimer;

    public Animator kidu;
    public Animator subtitle;

    public Camera3D cam;

    /// <summary>
    /// This is the direction Y moves at one unit per second: 1 rises and -1 falls. It keeps its
    /// last value while the dead-zone timer is still running.
    /// </summary>
    private float centerYValue = 1f;
    private float currentYValue;

    private bool initialState = true;

    private float inDeadZoneTime = 0f;

    private bool subtitleOn = false;

    void Start ()
    {
        paramHashX = Animator.StringToHash(paramNameX);
        paramHashY = Animator.StringToHash(paramNameY);

        paramSubtitleIn = Animator.StringToHash(subtitleIn);
        paramSubtitleOut = Animator.StringToHash(subtitleOut);

        whiteHash = Animator.StringToHash("White");
        blackHash = Animator.StringToHash("Black");

        // The Y parameter starts at minYValue, but currentYValue itself starts at 0 and is what
        // Update raises.
        kidu.SetFloat(paramHashY, minYValue);

        // After nextStateDelay seconds, control passes from the timed rise to camera tracking.
        Invoke("InitialStateEnd", nextStateDelay);
	}
	
	void Update () 
    {
	    float clampedX = 0;
        if (initialState)
        {
            // Y climbs by deltaTime/initialStateDuration each frame, so with the default 3 s it
            // reaches 1 after 3 seconds of rise and stays there.
            currentYValue = Mathf.Min(currentYValue + (Time.deltaTime / initialStateDuration), 1);
        }
        else
        {
            clampedX = cam.normalPosition.x;
            if (Mathf.Abs(clampedX) < deadZone)
            {
                inDeadZoneTime += Time.deltaTime;
                if (inDeadZoneTime > deadZoneTimer)
                {
                    centerYValue = 1;
                    // Once the dead-zone timer expires, the horizontal input is ignored and Y
                    // starts rising.
                    clampedX = 0;
                }
            }
            else
            {
                inDeadZoneTime = 0;
                centerYValue = -1;
                HideSubtitle();
            }
            // With centerYValue -1, Y falls from 1 to minYValue in (1 - minYValue) seconds, and
            // then X takes effect.
            currentYValue = Mathf.Clamp(currentYValue + Time.deltaTime * centerYValue, minYValue, 1);

            if (currentYValue > minYValue)
            {
                // X is held at 0 until Y has fully dropped to minYValue, so the character turns
                // only after it has finished lowering.
                clampedX = 0;
                if(currentYValue >= 0.99f)
                {
                    ShowSubtitle();
                }
            }
        }
        // Both parameters are damped over 0.1 s, which smooths sudden changes such as X snapping
        // to 0.
        kidu.SetFloat(paramHashX, clampedX, 0.1f, Time.deltaTime);
        kidu.SetFloat(paramHashY, currentYValue, 0.1f, Time.deltaTime);
	}

    void ShowSubtitle()
    {
        // The subtitleOn flag makes Show and Hide idempotent, so the animation is not restarted
        // every frame.
        if (subtitleOn)
            return;

        subtitleOn = true;

        subtitle.Play(paramSubtitleIn);
    }
    void HideSubtitle()
    {
        if (!subtitleOn)
            return;

        subtitleOn = false;

        subtitle.Play(paramSubtitleOut);
    }

    void InitialStateEnd()
    {
        initialState = false;
    }

    public void Hide()
    {
        kidu.SetTrigger(blackHash);
        enabled = false;

        HideSubtitle();
    }

    public void Show()
    {
        // Showing is delayed by 0.9 s; Update stays disabled until the white trigger fires.
        Invoke("ShowWithDelay", 0.9f);
    }

    void ShowWithDelay()
    {
        kidu.SetTrigger(whiteHash);
        enabled = true;
    }
}
