/*
 * Fades this renderer's material through the colors in order, each step over fadeTime seconds
 * starting from whatever color it shows; Play restarts the sequence, while ResetColor stops it and
 * restores the color read in Awake.
 */
using UnityEngine;
using System.Collections;

public class ColorChanger : MonoBehaviour
{
    public Color[] colors;
    public float fadeTime = 0.5f;

    Material material;
    Color startColor;

    void Awake()
    {
        material = GetComponent<Renderer>().material;
        startColor = material.color;
    }

    public void Play()
    {
        StopAllCoroutines();
        StartCoroutine(Fade());
    }

    public void ResetColor()
    {
        StopAllCoroutines();
        material.color = startColor;
    }

    IEnumerator Fade()
    {
        foreach (Color target in colors)
        {
            Color from = material.color;
            for (float t = 0; t < fadeTime; t += Time.deltaTime)
            {
                material.color = Color.Lerp(from, target, t / fadeTime);
                yield return null;
            }
            // The loop ends before t reaches fadeTime, so the target is set exactly here.
            material.color = target;
        }
    }
}
