/*
 * Player state for sliding down an area tagged "Slide". OnTriggerEnter stores that area, turns the
 * player to face its horizontal right axis and may take the platform under the feet, and
 * OnTriggerExit clears it. While an area is set, Move adds extra gravity in the air. On the ground
 * it turns gravity off and drives velocity along the area's right axis, with a jump allowed within
 * the grace time. Several properties read and write PlayerDot's own fields, so the ground time,
 * ground flag and platform are shared with the main controller.
 */
using UnityEngine;

public class Slide : MonoBehaviour, IPlayerState
{
    public PhysicMaterial zeroFriction;
    private Animator animator;
    
    private Transform slideArea;
    private CapsuleCollider col;
    private Rigidbody rig;
    private SoundCharacter sound;
    private PlayerDot player;

    public LayerMask mask;

    public float gravity = -9.81f;
    public float forwardSpeed = 1;

    private float forward;

    private Vector3 velocity;


    private float lastGroundTime
    {
        get { return player.LastGroundTime; }
        set { player.LastGroundTime = value; }
    }

    private float jumpGraceTime { get { return player.advancedSettings.jumpGraceTime; } }

    private float jumpPower { get { return player.jumpPower; } }

    private float gravityMultiplier { get { return player.gravityMultiplier; } }

    private bool onGround { get { return player.onGround; } set { player.onGround = value; } }

    private Platform platform
    {
        get { return player.platform; }
        set { player.platform = value; }
    } 


    private void Awake()
    {
        animator = GetComponent<Animator>();
        col = GetComponent<CapsuleCollider>();
        rig = GetComponent<Rigidbody>();
        sound = GetComponent<SoundCharacter>();
        player = GetComponent<PlayerDot>();
    }

    
    private void OnEnable()
    {
        // The slide starts from the current forward animation value, with negative values clamped
        // to 0.
        forward = Mathf.Max(animator.GetFloat(PlayerDot.HashPara.forward),0);

        animator.speed = 1;
        animator.SetBool(PlayerDot.HashPara.customState, true);
        animator.SetBool(PlayerDot.HashPara.slide, true);
        animator.SetBool(PlayerDot.HashPara.onGround, true);
        animator.SetFloat(PlayerDot.HashPara.forward, forward);
        col.material = zeroFriction;
        sound.enabled = false;
    }


    private void OnDisable()
    {
        animator.SetBool(PlayerDot.HashPara.customState, false);
        animator.SetBool(PlayerDot.HashPara.slide, false);
        sound.enabled = true;
    }
    

    public void Move(Vector3 move, bool crouch, bool jump)
    {
        if (slideArea)
        {
            // The current velocity is captured so the air branch keeps it when Jump changes only
            // its y component.
            velocity = rig.velocity;

            if(!GroundCheck())
            {
                rig.useGravity = true;
                // The Rigidbody already applies normal gravity, so only the extra part is added: a
                // multiplier of 2 adds one more Physics.gravity.
                Vector3 extraGravityForce = (Physics.gravity * gravityMultiplier) - Physics.gravity;
                rig.AddForce(extraGravityForce);
                if (TryJump(jump))
                {
                    Jump();
					rig.velocity = velocity;
                }
                return;
            }

			rig.useGravity = false;


            // forward grows without limit: with forwardSpeed 1 it rises by 1 per second of
            // sliding.
            forward += Time.deltaTime * forwardSpeed;
            animator.SetFloat(PlayerDot.HashPara.forward, forward);
            // The gravity field is used as a speed along the area's right axis: with -9.81 the
            // player moves at 9.81 units/s along the negative right axis.
            velocity = slideArea.right * gravity;

            if (TryJump(jump))
            {
                Jump();
            }

            // Set after Jump so that the jump's vertical speed goes into the Rigidbody.
            rig.velocity = velocity;


            //keep player at the center of the slideArea
            Vector3 s = slideArea.InverseTransformPoint(rig.position);
            // Zeroing local z removes any sideways offset across the area, which holds the player
            // on its centre line.
            s.z = 0;
            rig.position = slideArea.TransformPoint(s);

        }
    }


    private bool GroundCheck()
    {
        // The check is skipped while rising faster than half of jumpPower, so a fresh jump is not
        // counted as ground. With jumpPower 8, it runs only below 4 units/s upward.
        if (rig.velocity.y < jumpPower * 0.5f)
        {
            
            // The ray starts 0.5 above the pivot and reaches 3 units. A hit farther than 0.8 (feet
            // more than 0.3 above the surface) eases the player toward it at a rate of 5 times
            // deltaTime.
            Ray ray = new Ray(transform.position + Vector3.up * 0.5f, Vector3.down);
            
            RaycastHit[] hits = Physics.RaycastAll(ray, 3, mask);

            foreach (RaycastHit r in hits)
            {

                // The first non-trigger hit in the returned array counts as ground, and trigger
                // hits are ignored.
                if (!r.collider.isTrigger)
                {

                    if (r.distance > 0.8f)
                    {
                        transform.position = Vector3.Lerp(transform.position, r.point, Time.deltaTime * 5);
                    }


                    Platform platform = r.collider.GetComponentInParent<Platform>();
                    if (platform)
                    {
                        this.platform = platform;
                    }

                    lastGroundTime = Time.time;
                    return true;
                }
                
            }
        }
        return false;

    }


    private bool TryJump(bool jump)
    {

        // Example: grace 0.2 and last ground at 3.0 s allow a jump until 3.2 s.
        if (!jump || Time.time > (lastGroundTime + jumpGraceTime))
            return false;


        return true;
    }

    private void Jump()
    {
        onGround = false;

        player.ActionsValues();

        animator.SetBool(PlayerDot.HashPara.customState, false);
        animator.SetBool(PlayerDot.HashPara.slide, false);
        animator.SetBool(PlayerDot.HashPara.onGround, false);
        animator.SetFloat(PlayerDot.HashPara.jump, 5);
        animator.SetFloat(PlayerDot.HashPara.jumpLeg, 1);

        velocity.y = jumpPower;
        // Moving the stored ground time back by the grace time closes the jump window at the
        // original ground time, so a second press fails until GroundCheck refreshes it.
        lastGroundTime -= jumpGraceTime;

        

    }



    private void OnTriggerEnter(Collider c)
    {
        if (c.CompareTag("Slide"))
        {
            slideArea = c.transform;
            Vector3 f = slideArea.right;
            f.y = 0;

            // The feet are projected to screen space, and the probe runs 100 screen pixels
            // straight down from there.
            Vector3 feetPos = Camera.main.WorldToScreenPoint(transform.position);
            Vector2 triggerHitPoint;
            Platform platform = Platform.GetPlatformPlane(feetPos, (feetPos + Vector3.down * 100), out triggerHitPoint);

            if (platform)
            {
                this.platform = platform;
                // Forward input is set to 1 only when a platform was found.
                player.forwardInput = 1;
            }


            transform.rotation = Quaternion.LookRotation(f.normalized, Vector3.up);
        }

    }


    private void OnTriggerExit(Collider c)
    {
        // Only leaving the current area clears it, so exiting an overlapping slide area does
        // nothing.
        if (c.transform.Equals(slideArea) && c.CompareTag("Slide"))
        {
            slideArea = null;
        }
    }

}
