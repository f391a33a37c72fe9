/*
 * Starts a roll when the animator lands while in this state. The local player calls StartRoll
 * once, and a remote network copy is cross-faded into the roll state instead.
 */
using UnityEngine;

public class RollBehaviour : StateMachineBehaviour
{
    bool enter;
    PhotonView photonView;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        enter = true;
        if (RunnerGeneralUIController.sceneView != null && photonView == null)
        {
            photonView = animator.GetComponent<PhotonView>();
        }
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (!enter)
        {
            return;
        }

        if (animator.GetBool(PlayerDot.HashPara.onGround))
        {

            // Without a PhotonView, or when this client owns it, the roll is started locally once;
            // remote copies keep cross-fading on each grounded update.
            if (photonView == null || photonView.isMine)
            {
                PlayerDot.instance.StartRoll();
                enter = false;
            }
            else
            {
                animator.CrossFadeInFixedTime(PlayerDot.HashPara.roll, .1f);
            }
        }
    }
}
