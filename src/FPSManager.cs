/*
 * Measures frames per real-time second and pushes the count once a second to listeners in a static
 * list. The list is shared by every manager instance, so listeners can register before or without
 * a reference to one.
 */
using UnityEngine;
using System.Collections.Generic;

public class FPSManager : MonoBehaviour 
{
    private static List<IFPSListener> listeners = new List<IFPSListener>();
    public static void AddFPSListener(IFPSListener l)
    {
        // Duplicates are allowed, and a listener added twice is notified twice per second.
        listeners.Add(l);
    }
    public static void RemoveFPSListener(IFPSListener l)
    {
        listeners.Remove(l);
    }

    private int frames;
    private float timePassed;
    private float lastTime;

    // Deltas count from when the manager is enabled, not from the application's start.
    void OnEnable()
    {
        lastTime = Time.realtimeSinceStartup;
    }

    void Update()
    {
        float deltaTime = Time.realtimeSinceStartup - lastTime;
        timePassed += deltaTime;
        frames++;

        if (timePassed >= 1.0f)
        {
            for(int i = 0; i< listeners.Count; i++)
            {
                listeners[i].OnFPSUpdate(frames);
            }
            frames = 0;
            // The remainder past one second is carried over rather than dropped, keeping windows
            // aligned to real time.
            timePassed -= 1.0f;
        }
        lastTime = Time.realtimeSinceStartup;
    }
}
