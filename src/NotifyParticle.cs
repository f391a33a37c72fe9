/*
 * Plays every stopped particle system in the list, and the sound controller if one is set, on a
 * start notification. It then stays enabled to poll them each frame, and once none is playing it
 * disables itself and stops the sound. Enabled doubles as the playing flag, so start notifications
 * that arrive during playback are ignored.
 */
using UnityEngine;

public class NotifyParticle : MonoBehaviour, INotify
{
    public ParticleSound SoundController;
    public ParticleSystem[] particles;

    void Reset()
    {
        enabled = false;
    }

    void Awake()
    {
        // Starting stopped and disabled keeps Update from running until a start notification.
        enabled = false;

        foreach (ParticleSystem p in particles)
        {
            p.Stop();
        }
    }

    void Update()
    {
        bool anyPlaying = false;

        foreach (ParticleSystem p in particles)
        {
            anyPlaying |= p.isPlaying;
        }

        enabled = anyPlaying;

        if (!enabled && SoundController)
            SoundController.StopSound();
    }

    #region INotify implementation

    public void OnStart()
    {
        if (enabled)
            return;

        foreach (ParticleSystem p in particles)
        {
            enabled = true;

            if (p.isStopped)
                p.Play();
        }

        if (SoundController)
            SoundController.PlaySound();
    }

    public void OnReturn()
    {
    }

    public void OnCancel()
    {
    }

    public void OnEnd()
    {
    }

	public void OnExit()
	{
	}

	#endregion
}
