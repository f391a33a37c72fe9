/*
 * Shows a frame-rate readout and a scrolling bar graph. The readout counts frames per real-time
 * second and colors a background by the yellow and red thresholds. The graph moves every bar right
 * each frame and recycles the oldest bar from a queue at the origin, sized and colored by that
 * frame's instant rate. A hidden button toggles the display after three quick taps, and the choice
 * is saved through GlobalConfig.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FPSCounter : MonoBehaviour 
{
    /// <summary>
    /// The queue order is the recycle order: the head is always the bar that has been scrolling
    /// longest.
    /// </summary>
    private Queue<UITexture> barQueue = new Queue<UITexture>();

    private int frames;
    private float timePassed;
    private float lastTime;
	public GameObject[] fpsDisplayers;

    public UITexture background;
    public UILabel fps;
    public UITexture[] textures;

    public int yellow = 45;
    public int red = 24;

    public UIButton hiddenButton;

    void Awake()
    {
        foreach (UITexture t in textures)
        {
            barQueue.Enqueue(t);
        }
        ShowFPS();
    }
	void Update ()
    {
        float deltaTime = Time.realtimeSinceStartup - lastTime;
		timePassed += deltaTime;
		frames++;

		if (timePassed >= 1.0f)
		{
            fps.text = string.Empty + frames;
            if(frames < red)
            {
                background.color = Color.red;
            }
            else if(frames < yellow)
            {
                background.color = Color.yellow;
            }
            else
            {
                background.color = Color.green;
            }
			frames = 0;
			// Subtracting one second instead of zeroing carries any overshoot into the next
			// window.
			timePassed -= 1.0f;
		}

        // This is the instant rate from this frame's real-time delta, not the one-second average;
        // a 0.02 s frame gives 50.
        int averageFrames = (int)(1.0f / (deltaTime));

        lastTime = Time.realtimeSinceStartup;

        foreach(UITexture t in textures)
        {
            t.transform.localPosition += Vector3.right * 10;
        }
        UITexture bar = barQueue.Dequeue();
        // The dequeued bar restarts at the origin, then goes to the back of the queue while the
        // others keep shifting 10 units a frame.
        bar.transform.localPosition = Vector3.zero;
        if (averageFrames < red)
        {
            bar.color = Color.red;
        }
        else if (averageFrames < yellow)
        {
            bar.color = Color.yellow;
        }
        else
        {
            bar.color = Color.green;
        }
        // The height scale maps 24 fps to 40 units, so 60 fps gives 100.
        bar.height = (int)(averageFrames * (40f / 24f));

        barQueue.Enqueue(bar);
	}

    public void ToggleFPS()
    {
        GlobalConfig.SaveFPS(!GlobalConfig.DisplayFPS());
        ShowFPS();
    }

    private float startTouchTime = 0;
    private int touches = 0;

    public void RevealFPS()
    {
        // A tap more than one second after the first tap of the current series starts a new count,
        // so three taps must fall within one second.
        if(Time.time - startTouchTime > 1f)
        {
            startTouchTime = Time.time;
            touches = 0;
        }
        touches++;

        if(touches >= 3)
        {
            ToggleFPS();
            hiddenButton.gameObject.SetActive(false);
        }
    }

    void ShowFPS()
    {
        bool value = GlobalConfig.DisplayFPS();
        foreach(GameObject g in fpsDisplayers)
        {
            g.SetActive(value);
        }
        // Disabling the component stops Update while hidden. lastTime is reset so the first delta
        // after showing does not include the hidden time.
        enabled = value;
        lastTime = Time.realtimeSinceStartup;
    }
}
