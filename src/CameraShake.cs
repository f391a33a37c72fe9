/*
 * Shakes the camera by moving all of this object's children into a container that gets a random
 * offset and rotation each frame. OnActivatorEnter, or the static Shake helpers using the instance
 * set in Awake, builds the container once, moves the children in, enables Update and starts a
 * vibration. Update shrinks the jitter linearly as currentShakeTime runs out, then calls
 * OnActivatorRestart. OnActivatorRestart zeroes the container, moves the children back, stops the
 * vibration and disables the component. enabled doubles as the shaking flag, so a running shake is
 * not restarted.
 */
using UnityEngine;

[RequireComponent(typeof(VibrationController))]
public class CameraShake : MonoBehaviour, IActivable, IRespawn
{
    static CameraShake instance;
    
    Transform shakeContainer;

    float currentShakeTime;
    public float shakeIntensity = 0.5f;
    public float shakeDuration = 0.5f;

    void Awake()
    {
        instance = this;
        Respawn.AddToPreRespawnList(this);
    }

    void Update()
    {
        if (currentShakeTime > 0)
        {
            // Example: with intensity 0.5, duration 0.5 and 0.25 s left, i = 0.25. That is the
            // radius of the position jitter and the range of each quaternion component.
            float i=(currentShakeTime/shakeDuration)*shakeIntensity;
            shakeContainer.localPosition = Random.insideUnitSphere * i;
            shakeContainer.localRotation = new Quaternion(Random.Range(-i, i), Random.Range(-i, i), Random.Range(-i, i), 1 + Random.Range(-i, i));
            currentShakeTime -= Time.deltaTime;
        }
        else
        {
            OnActivatorRestart();
        }
    }

    public void OnActivatorEnter()
    {
        if(!enabled)
        {
            if(!shakeContainer)
            {
                shakeContainer=new GameObject("CameraShakeContainer").transform;
                shakeContainer.parent=RuntimeObjectHolder.instance;
            }

            shakeContainer.position=transform.position;
            shakeContainer.rotation=transform.rotation;

            // Always takes child 0, because each reparent shrinks the child list.
            while(transform.childCount>0)
            {
                transform.GetChild(0).parent=shakeContainer;
            }

            // Parented last, so the container sits at this object's pose while the children keep
            // their world placement.
            shakeContainer.parent=transform;
            currentShakeTime = shakeDuration;
            enabled = true;

			VibrationController.Vibrate (0.3f, 1, 0);
        }
    }

    public void OnActivatorRestart()
    {
        if (!enabled) return;

        enabled = false;
        
        
        if(shakeContainer)
        {
            shakeContainer.localPosition = Vector3.zero;
            shakeContainer.localRotation = Quaternion.identity;

			VibrationController.Stop ();
            while(shakeContainer.childCount>0)
            {
                shakeContainer.GetChild(0).parent=transform;
            }

            // The empty container stays under RuntimeObjectHolder for reuse by the next shake.
            shakeContainer.parent=RuntimeObjectHolder.instance;
        }
    }

    /// <summary>
    /// The new duration persists for later shakes. It is ignored while a shake runs, because
    /// OnActivatorEnter returns when enabled.
    /// </summary>
    public static void Shake(float seconds)
    {
        instance.shakeDuration = seconds;
        instance.OnActivatorEnter();
    }

	public static void Shake(float duration, float intensity)
	{
		instance.shakeDuration = duration;
		instance.shakeIntensity = intensity;
		instance.OnActivatorEnter();
	}

    public void OnRespawn()
    {
        OnActivatorRestart();
    }
}
