/*
 * Fades a Light's color to newColor and its intensity to the target over transitionDuration. The
 * fade starts when the player enters this trigger (unless isNotify is set) or on a start or end
 * notification. The static blocked flag is shared by all instances of this class but is separate
 * from the canvas changer's. It makes these fades run one at a time, with waiting ones retrying in
 * zero-second steps. With onlyOnce the component disables itself, which blocks later trigger
 * entries.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class NotifyLightColorChanger : MonoBehaviour, INotify
{
    const float fps = 0f;

    static bool blocked = false;

    public new Light light;
    public bool isNotify = false;
    public Color newColor = Color.white;
    public float intensity = 1f;
    public float transitionDuration = 1f;
    public bool onlyOnce = true;
    public bool onEnd = true;

    void OnTriggerEnter(Collider c)
    {
        if (!enabled || isNotify)
            return;

        if(c.gameObject.layer == Layers.Player)
        {
            StartChanger();
        }
    }

    void StartChanger()
    {
        if(onlyOnce)
            enabled = false;

        StartCoroutine(CrossFadeColor());
    }

    IEnumerator CrossFadeColor()
    {
        // Wait while over blocked
        while (blocked)
            yield return new WaitForSeconds(fps);
        
        blocked = true;

        float total = 0f;
        float lastTime = Time.time;
        // This is captured once, after the wait for the block, so the intensity rate stays fixed
        // for the whole fade.
        float intensityChange = Mathf.Abs(intensity - light.intensity);

        while (total < transitionDuration)
        {
            float currentTime = Time.time;
            float delta = currentTime - lastTime;
            total += delta;

            light.color = Utiles.MoveColorTowards(light.color, newColor, transitionDuration, delta);
            // Intensity moves by its whole change times delta/transitionDuration per step, e.g. 2
            // units per second for a change of 2 over a 1 second fade.
            light.intensity = Mathf.MoveTowards(light.intensity, intensity, intensityChange * delta / transitionDuration);

            lastTime = currentTime;
            yield return new WaitForSeconds(fps);
        }

        // Both values snap to their targets, since the elapsed times may stop short of a full
        // move.
        light.color = newColor;
        light.intensity = intensity;
        
        blocked = false;
        
    }

    #region INotify implementation

    public void OnEnd()
    {
        if(onEnd)
            StartChanger();
    }

    public void OnStart()
    {
        if(!onEnd)
            StartChanger();
    }

    public void OnReturn()
    {
    }

    public void OnCancel()
    {
    }

	public void OnExit()
	{
	}

    #endregion

    void OnDrawGizmos()
    {
        BoxCollider b = GetComponent<BoxCollider>();

        if (!b)
            return;

        Color c = newColor;
        c.a = 0.8f;
        Gizmos.color = c;

        Gizmos.matrix = Matrix4x4.TRS(transform.position, transform.rotation, transform.lossyScale);
        Gizmos.DrawCube(Vector3.zero + b.center, b.size);
    }
}
