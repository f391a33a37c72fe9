/*
 * Plays the player's movement sounds based on animator state. Awake finds the slide, climb and
 * roll state behaviours on the animator and gives them this component so they can call its Play
 * methods. Update plays land or takeoff sounds when the animator's onGround flag changes from the
 * previous frame. On the ground it plays walk or run footsteps each time jumpLeg changes sign, and
 * lastStep alternates the feet. All clips come from soundsSet, which ChangeSoundSet can replace.
 */
using UnityEngine;

public class SoundCharacter : MonoBehaviour
{
    public AudioMaterial soundsSet;

    private Animator animator;
    private SlideCharacterSoundBehaviour slideController;
    private ClimbCharacterSoundBehaviour climbController;
    private RollCharacterSoundBehaviour rollController;
    private LastStep lastStep;
    private AudioSource source;
    
    private enum LastStep
    {
        None,
        Left,
        Right
    }
    private bool grounded;
    private bool sliding;

    [Range(0.0f, 2.0f)]
    public float minPitch = 0.75f;
    [Range(0.0f, 2.0f)]
    public float maxPitch = 1.25f;


    private void Awake()
    {
        animator = GetComponentInChildren<Animator>();
        // If the animator has no behaviour of a given type, GetBehaviour returns null and the
        // following SetSoundPlayer call throws.
        slideController = animator.GetBehaviour<SlideCharacterSoundBehaviour>();
        slideController.SetSoundPlayer(this);

        climbController = animator.GetBehaviour<ClimbCharacterSoundBehaviour>();
        climbController.SetSoundPlayer(this);

        rollController = animator.GetBehaviour<RollCharacterSoundBehaviour>();
        rollController.SetSoundPlayer(this);

        source = GetComponentInChildren<AudioSource>();
        sliding = false;
    }

    public void ChangeSoundSet(AudioMaterial newSoundSet)
    {
        // A null set is ignored, so the previous set stays in use.
        if (newSoundSet != null)
        {
            soundsSet = newSoundSet;
        }
    }


    private void Update()
    {
        // Nothing plays until the animator is initialised and has a controller.
        if (!animator.isInitialized || animator.runtimeAnimatorController == null)
        {
            return;
        }

        // grounded holds the animator's onGround flag from the previous frame.
        bool onGround = animator.GetBool(PlayerDot.HashPara.onGround);

        // A false-to-true change of onGround plays a landing, and a true-to-false change plays a
        // takeoff, each at volume 0.5.
        if (!grounded && onGround)
        {
            if (soundsSet.LandSounds.Length > 0)
            {
                source.PlayOneShotWithRandomPitch(soundsSet.GetLandSounds(), 0.5f, minPitch, maxPitch);
            }
        }
        else if (grounded && !onGround)
        {
            if (soundsSet.TakeoffSounds.Length > 0)
            {
                source.PlayOneShotWithRandomPitch(soundsSet.GetTakeoffSounds(), 0.5f, minPitch, maxPitch);
            }

        }


        // No footsteps play while the player is immune.
        if (onGround && !PlayerDot.IsInmune)
        {
            float forward = Mathf.Abs(animator.GetFloat(PlayerDot.HashPara.forward));
            if (forward > 0)
            {
				float jumpLeg = animator.GetFloat(PlayerDot.HashPara.jumpLeg);
                // Forward values up to 0.5 use walk clips and larger values use run clips. Volume
                // is half of forward, so 0.8 plays at 0.4.
                if (forward <= 0.5f)
                {
                    if (soundsSet.WalkSounds.Length > 0)
                    {
                        // A step sounds only when jumpLeg's sign differs from the last foot
                        // played, and a jumpLeg of exactly 0 plays nothing. Because lastStep
                        // starts as None, the first step can be either foot.
                        if (lastStep != LastStep.Left && jumpLeg < 0)
                        {
                            lastStep = LastStep.Left;
                            source.PlayOneShotWithRandomPitch(soundsSet.GetWalkSound(), forward*0.5f, minPitch, maxPitch);
                        }
                        else if (lastStep != LastStep.Right && jumpLeg > 0)
                        {
                            lastStep = LastStep.Right;
                            source.PlayOneShotWithRandomPitch(soundsSet.GetWalkSound(), forward * 0.5f, minPitch, maxPitch);
                        }
                    }


                }
                else
                {

                    if (soundsSet.RunSounds.Length > 0)
                    {
                        if (lastStep != LastStep.Left && jumpLeg < 0)
                        {
                            lastStep = LastStep.Left;
                            source.PlayOneShotWithRandomPitch(soundsSet.GetRunSounds(), forward * 0.5f, minPitch, maxPitch);
                        }
                        else if (lastStep != LastStep.Right && jumpLeg > 0)
                        {
                            lastStep = LastStep.Right;
                            source.PlayOneShotWithRandomPitch(soundsSet.GetRunSounds(), forward * 0.5f, minPitch, maxPitch);
                        }
                    }

                }
            }
        }

        // Saved last so that the next frame can detect the change in onGround.
        grounded = onGround;



    }


    public void PlaySlideSound()
    {
        // The sliding flag stops repeated calls from restarting the loop, and StopSlideSound
        // clears it.
        if (!sliding)
        {
            source.loop = true;
            // Random.Range with int bounds excludes the upper bound, so the pick needs at least
            // one clip in the array.
            source.clip = soundsSet.SlideSounds[Random.Range(0, soundsSet.SlideSounds.Length)];
            source.Play();
            sliding = true;
        }
    }
    public void StopSlideSound()
    {
        source.loop = false;
        source.Stop();
        sliding = false;
    }


    public void PlayClimbSound()
    {
        source.PlayOneShot(soundsSet.ClimbSounds[Random.Range(0, soundsSet.ClimbSounds.Length)], 1);
    }


    public void PlayClimbGrab()
    {
        source.PlayOneShot(soundsSet.GrabSounds[Random.Range(0, soundsSet.GrabSounds.Length)], 0.9f);
    }

    public void PlayRollSound()
    {
        source.PlayOneShot(soundsSet.RollSounds[Random.Range(0, soundsSet.RollSounds.Length)], 0.9f);
    }


}
