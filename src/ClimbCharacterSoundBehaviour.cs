/*
 * Plays climbing sounds from animator callbacks. Entering the Climb state plays a grab sound once,
 * and leaving Climb allows the next grab. Entering HangJump right after a sub-state machine entry
 * turns on step sounds. The step sounds stay on until a sub-state machine exit.
 */
using UnityEngine;

public class ClimbCharacterSoundBehaviour : CustomBehaviour
{
    readonly int m_ClimbHash = Animator.StringToHash("Climb");
    readonly int m_HangJumpHash = Animator.StringToHash("HangJump");

    SoundCharacter soundPlayer;

    bool canPlayClimbSound;
    bool stateEnabled;

    enum LastPlayed
    {
        None,
        Middle,
        Last
    }

    /// <summary>
    /// Records which half of the loop last played a sound, so each half plays at most once per
    /// cycle.
    /// </summary>
    LastPlayed last;

    bool ignoreState;

    public void SetSoundPlayer(SoundCharacter soundController)
    {
        soundPlayer = soundController;
    }


    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (stateInfo.shortNameHash == m_ClimbHash)
        {
            // The flag stays set until Climb exits, so re-entering during the same climb plays no
            // second grab.
            if (!canPlayClimbSound)
            {
                canPlayClimbSound = true;
                soundPlayer.PlayClimbGrab();
            }
        }
        else if (stateInfo.shortNameHash == m_HangJumpHash)
        {
            // Only the first HangJump after a state machine entry arms step sounds.
            if (ignoreState)
            {
                ignoreState = false;
                stateEnabled = true;
                return;
            }
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (stateInfo.shortNameHash == m_ClimbHash)
        {
            canPlayClimbSound = false;
        }
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (stateEnabled)
        {
            // No steps are played while layer 0 is blending between states.
            if (animator.IsInTransition(0))
            {
                return;
            }

            if (canPlayClimbSound)
            {
                float absForward = Mathf.Abs(animator.GetFloat(PlayerDot.HashPara.forward));

                // Steps are played only at almost full climb speed, either up or down.
                if (absForward > 0.95f)
                {
                    // Wraps looping time into 0..1, e.g. normalizedTime 2.6 becomes 0.6, which
                    // plays the "Last" step if the previous one was "Middle".
                    float currentTime = Mathf.Repeat(stateInfo.normalizedTime, 1);

                    if (currentTime <= 0.2f && last != LastPlayed.Middle)
                    {
                        last = LastPlayed.Middle;
                        soundPlayer.PlayClimbSound();
                    }
                    else if (currentTime >= 0.5f && last != LastPlayed.Last)
                    {
                        last = LastPlayed.Last;
                        soundPlayer.PlayClimbSound();
                    }
                }
            }
        }
    }

    public override void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
    {
        ignoreState = true;
    }

    public override void OnStateMachineExit(Animator animator, int stateMachinePathHash)
    {
        stateEnabled = false;
    }

}
