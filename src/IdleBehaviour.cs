/*
 * Picks a random idle variant by writing IdleInt on entry and resets it to 0 on exit. Update
 * counts time outside the idle state and, after waitForIdle seconds, triggers a new pick.
 * RestartIdle restarts the timer.
 */
using UnityEngine;

public class IdleBehaviour : CustomBehaviour
{
    float idleTime;
    bool inside;
    int lastIdle = -1;
    readonly int m_HashRandomIdlePara = Animator.StringToHash("IdleInt");
    public int numberOfStates = 6;
    public float waitForIdle = 5;

    public override void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
    {
        // Stops a second pick while one idle is already running, which also stops the timer in
        // Update.
        if (inside)
        {
            return;
        }

        inside = true;

        // The upper bound is exclusive for ints, so with 6 states this gives 1 to 6.
        int newIdle = Random.Range(1, numberOfStates + 1);
        // With a single state, that state is chosen again.
        while (newIdle == lastIdle && numberOfStates > 1)
        {
            newIdle = Random.Range(1, numberOfStates + 1);
        }
        anim.SetInteger(m_HashRandomIdlePara, newIdle);
        lastIdle = newIdle;
    }

    public override void OnStateMachineExit(Animator animator, int stateMachinePathHash)
    {
        inside = false;
        idleTime = 0;
        anim.SetInteger(m_HashRandomIdlePara, 0);
    }

    public void Update()
    {
        if (!inside)
        {
            idleTime += Time.deltaTime;
            if (idleTime >= waitForIdle)
            {
                // -1 only fills the unused hash argument.
                OnStateMachineEnter(anim, -1);
            }
        }
    }

    public void RestartIdle()
    {
        // Writing a parameter to an animator that is not yet initialised is skipped.
        if (!anim.isInitialized)
        {
            return;
        }

        inside = false;
        idleTime = 0;
        anim.SetInteger(m_HashRandomIdlePara, 0);
    }
}
