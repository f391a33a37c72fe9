/*
 * CustomBehaviour keeps the Animator passed to Init for its subclasses. CustomState tracks whether
 * the animator is inside the "Custom States" sub-state machine.
 */
using UnityEngine;

public class CustomBehaviour : StateMachineBehaviour
{
    protected Animator anim;

    public void Init(Animator a)
    {
        anim = a;
    }
}

public class CustomState : CustomBehaviour
{
    int stateHash = Animator.StringToHash("Base Layer.Custom States");

    public bool inside;

    public override void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
    {
        // Entering any other sub-state machine also clears the flag.
        if (stateMachinePathHash == stateHash)
        {
            inside = true;
        }
        else
        {
            inside = false;
        }
    }

    public override void OnStateMachineExit(Animator animator, int stateMachinePathHash)
    {
        if (stateMachinePathHash == stateHash)
        {
            inside = false;
        }
    }
}
