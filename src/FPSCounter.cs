using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FPSCounter : MonoBehaviour 
{
    private Queue<UITexture> textStack = new Queue<UITexture>();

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
            textStack.Enqueue(t);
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
			timePassed -= 1.0f;
		}

        int averageFrames = (int)(1.0f / (deltaTime));

        lastTime = Time.realtimeSinceStartup;

        foreach(UITexture t in textures)
        {
            t.transform.localPosition += Vector3.right * 10;
        }
        UITexture lastText = textStack.Dequeue();
        lastText.transform.localPosition = Vector3.zero;
        if (averageFrames < red)
        {
            lastText.color = Color.red;
        }
        else if (averageFrames < yellow)
        {
            lastText.color = Color.yellow;
        }
        else
        {
            lastText.color = Color.green;
        }
        lastText.height = (int)(averageFrames * (40f / 24f));

        textStack.Enqueue(lastText);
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
        enabled = value;
        lastTime = Time.realtimeSinceStartup;
    }
}
