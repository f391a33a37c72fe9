/*
 * Sets ttg while layer 0 is in the transition named by PlayerDot.HashPara.ttg. It keeps that value
 * only while inside the custom-state machine.
 */
using UnityEngine;

public class TransitionToGround : CustomBehaviour
{
    public bool ttg;

    CustomState _custom;
    public CustomState custom
    {
        get
        {
            if (_custom == null)
            {
                _custom = anim.GetBehaviour<CustomState>();
            }
            return _custom;
        }
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Takes the animator from the callback when Init was not called, before the custom getter
        // needs it.
        if (anim == null)
        {
            anim = animator;
        }

        ttg = animator.IsInTransition(0) ? animator.GetAnimatorTransitionInfo(0).userNameHash == PlayerDot.HashPara.ttg : (custom.inside ? ttg : false);
    }
}
