/*
 * Plays the roll sound on every entry into the state, but only after SetSoundPlayer has supplied a
 * player.
 */
using UnityEngine;

public class RollCharacterSoundBehaviour : CustomBehaviour
{
    SoundCharacter soundPlayer;

    public void SetSoundPlayer(SoundCharacter soundController)
    {
        soundPlayer = soundController;
    }

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (soundPlayer)
        {
            soundPlayer.PlayRollSound();
        }
    }
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
}
