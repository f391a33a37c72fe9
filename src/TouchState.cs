/*
 * Player state for touching something. On enable it sets the animator flags, turns any upward
 * motion into a slow fall and freezes X/Z position and rotation, saving the previous constraints.
 * OnDisable puts those constraints back. Move hands control back through
 * PlayerController.OnTouchExit once the forward input magnitude exceeds forwardExit.
 */
using UnityEngine;

public class TouchState : MonoBehaviour, IPlayerState
{

    public float forwardExit = 0.1f;

    private Animator anim;
    private Rigidbody rig;

    private RigidbodyConstraints constrains;
    
    private PlayerController controller;




    private void Awake()
    {
        anim = GetComponent<Animator>();
        rig = GetComponent<Rigidbody>();
        controller = GetComponent<PlayerController>();
    }

    private void OnEnable()
    {
        anim.speed = 1;
        anim.SetBool(PlayerDot.HashPara.customState, true);
        anim.SetBool(PlayerDot.HashPara.touch, true);
        anim.SetFloat(PlayerDot.HashPara.forward, 0);

        rig.isKinematic = false;
        rig.useGravity = true;

        // Upward motion is replaced by a fall of one unit per second.
        if (rig.velocity.y > 0)
            rig.velocity = Vector3.down;

        constrains = rig.constraints;
        rig.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
    }

    private void OnDisable()
    {
        anim.SetBool(PlayerDot.HashPara.customState, false);
        anim.SetBool(PlayerDot.HashPara.touch, false);
        // The value left is just above the exit threshold, 0.11 with the default 0.1.
        anim.SetFloat(PlayerDot.HashPara.forward, forwardExit + 0.01f);
        rig.constraints = constrains;

    }

    public void Move(Vector3 move, bool crouch, bool jump)
    {

        // The absolute value lets backward input end the state too.
        float forward = Mathf.Abs(transform.InverseTransformDirection(move).z);
        if (forward > forwardExit)
        {
            anim.SetFloat(PlayerDot.HashPara.forward, forward);
			controller.OnTouchExit();
        }
    }

}
