/*
 * Plays the slide sound while the slide state runs at full speed, and stops it on exit.
 */
using UnityEngine;

public class SlideCharacterSoundBehaviour : CustomBehaviour
{
    SoundCharacter soundPlayer;

    bool canPlaySound;

    public void SetSoundPlayer(SoundCharacter soundController)
    {
        soundPlayer = soundController;
    }

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        canPlaySound = true;
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Called on every update that meets the condition, not once; "Forward" at 1 or more means
        // full speed.
        if (canPlaySound && animator.GetFloat("Forward") >= 1 &&
            soundPlayer != null)
        {
            soundPlayer.PlaySlideSound();
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        canPlaySound = false;
        if (soundPlayer != null)
            soundPlayer.StopSlideSound();
    }
}
