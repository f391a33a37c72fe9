/*
 * Vibrates the device once after a delay, through static calls on the last instance woken.
 */
using UnityEngine;
using System.Collections;

public class VibrationController : MonoBehaviour
{
    static VibrationController instance;

    void Awake()
    {
        instance = this;
    }

    public static void Vibrate(float duration, float intensity, float delay)
    {
        // Cancels any vibration still waiting, so only the latest call fires.
        instance.StopAllCoroutines();
        instance.StartCoroutine(instance.Vibration(duration, intensity, delay));
    }

    public static void Stop()
    {
        instance.StopAllCoroutines();
    }

    IEnumerator Vibration(float duration, float intensity, float delay)
    {
        // Counts scaled time, so it stalls while timeScale is 0.
        yield return new WaitForSeconds(delay);
        // Handheld vibrates for a fixed time at a fixed strength.
        if (duration > 0 && intensity > 0)
            Handheld.Vibrate();
    }
}
