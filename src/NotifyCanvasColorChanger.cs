/*
 * Fades a UITexture's color to newColor over transitionDuration. The fade starts when the player
 * enters this trigger (only while isNotify is off) or on a start or end notification. The static
 * blocked flag is shared by every instance of this class, so only one fade runs at a time and
 * later ones wait in zero-second steps until it clears. With onlyOnce the component disables
 * itself, which stops later trigger entries, but notifications can still start fades.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class NotifyCanvasColorChanger : MonoBehaviour, INotify
{
    const float fps = 0f;

    static bool blocked = false;

    public UITexture canvasImage;
    public bool isNotify = false;
    public Color newColor = Color.white;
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

        // The color moves by a step scaled by each frame's elapsed time until those times add up
        // to transitionDuration.
        while (total < transitionDuration)
        {
            float currentTime = Time.time;
            float delta = currentTime - lastTime;
            total += delta;

            canvasImage.color = Utiles.MoveColorTowards(canvasImage.color, newColor, transitionDuration, delta);

            lastTime = currentTime;
            yield return new WaitForSeconds(fps);
        }

        // This snaps exactly to the target in case the last step fell short.
        canvasImage.color = newColor;
        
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

        // Draws the trigger box in its world pose, tinted with the target color.
        Gizmos.matrix = Matrix4x4.TRS(transform.position, transform.rotation, transform.lossyScale);
        Gizmos.DrawCube(Vector3.zero + b.center, b.size);
    }
}
