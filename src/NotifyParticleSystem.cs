/*
 * On the end notification, either plays or stops every listed particle system as emitParticles
 * says. This happens after delay, or at once when the delay is below 0.01. A respawn does the
 * opposite, returning the systems to their state before the notification. With emiter set, the
 * emission module is switched as well: playing restarts the system with emission on, and stopping
 * turns emission off after Stop. Registration goes to the pre-respawn list rather than the plain
 * one.
 */
using UnityEngine;

public class NotifyParticleSystem : MonoBehaviour, IRespawn, INotify
{
    public ParticleSystem[] particles;
    public bool emitParticles = false;
    public bool emiter = false;
    public float delay;
    public bool respawnable;
    private ParticleSystem.EmissionModule em;

    void Awake()
    {
        if (respawnable)
            Respawn.AddToPreRespawnList(this);
    }

    #region INotify implementation

    public void OnEnd()
    {
        if (delay < 0.01f)
            Emit();
        else
            Invoke("Emit", delay);
    }

    void Emit()
    {
        if (emiter)
        {
            foreach (ParticleSystem p in particles)
            {
                // EmissionModule is a struct view onto the system, so setting enabled through this
                // copy still changes the system.
                em = p.emission;
                if (emitParticles)
                {
                    em.enabled = false;
                    p.Stop();
                    em.enabled = true;
                    p.Play();
                }
                else
                {
                    p.Stop();
                    em.enabled = false;
                }
            }
        }
        else
        {
            foreach (ParticleSystem p in particles)
            {
                if (emitParticles)
                {
                    p.Play();
                }
                else
                {
                    p.Stop();
                }
            }
        }
    }

    #endregion

    #region IRespawn implementation

    public void OnRespawn()
    {
        // Cancelling a pending Emit keeps it from undoing the respawn state afterwards.
        CancelInvoke();

        // This mirrors Emit with emitParticles inverted.
        if (emiter)
        {
            foreach (ParticleSystem p in particles)
            {
                em = p.emission;
                if (!emitParticles)
                {
                    em.enabled = false;
                    p.Stop();
                    em.enabled = true;
                    p.Play();
                }
                else
                {
                    p.Stop();
                    em.enabled = false;
                }
            }
        }
        else
        {
            foreach (ParticleSystem p in particles)
            {
                if (!emitParticles)
                {
                    p.Play();
                }
                else
                {
                    p.Stop();
                }
            }
        }
    }

    #endregion

    #region INotify implementation


    public void OnStart()
    {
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
}
