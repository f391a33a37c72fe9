/*
 * Player state that pushes or pulls an object sideways along the platform. Trigger callbacks keep
 * a current area (ppArea) and a queue of further areas (nextArea). Move, called each frame while
 * enabled, turns input along the player's facing into a world step that is applied to both the
 * player and the area. The first Move with an area calls Rotate, which fixes the push direction
 * and facing; OnDisable resets that. When the last area is exited, the component disables itself,
 * which runs OnDisable to release the mechanism and clear PlayerDot's pushPull flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class PushPull : MonoBehaviour, IPlayerState
	{
		private Animator animator;

		private Rigidbody rig;

		private Collider col;

		private Transform cam;

		private bool rotated;

		private float currentForward;

		public float rootSpeed = 2.0f;

		public float speed = 1;

		private float pushDir;

		private PullPushArea ppArea;

		private List<PullPushArea> nextArea = new List<PullPushArea>();

		public PhysicMaterial friction;
		
		
		private void Awake()
		{
			cam = Camera.main.transform;
			animator = GetComponent<Animator>();
			rig = GetComponent<Rigidbody>();
			col = GetComponent<Collider>();
		}
		
		
		private void OnEnable()
		{
			animator.SetFloat(PlayerDot.HashPara.forward, 0);
			animator.speed = 1;
			animator.SetBool(PlayerDot.HashPara.pushpull, true);
			animator.SetBool(PlayerDot.HashPara.customState, true);
			rig.isKinematic = false;
			rig.useGravity = true;
			rig.velocity = Vector3.zero;
			col.material = friction;
		}


		private void OnDisable()
		{
			animator.speed = 1;
			animator.SetBool(PlayerDot.HashPara.pushpull, false);
			animator.SetBool(PlayerDot.HashPara.customState, false);
			rotated = false;

			if(ppArea && ppArea.mechanism)
				ppArea.mechanism.isGrabbed = false;

			PlayerDot.instance.pushPull = false;
		}


		public void Move(Vector3 move, bool crouch, bool jump)
		{
			if (!enabled)
				return;

			if (ppArea)
			{
				float forward = transform.InverseTransformDirection(move).z;
				// Blocked directions are zeroed: with canPush false, an input of 0.6 becomes 0,
				// while -0.6 still pulls if canGrab is true.
				forward = (!ppArea.canPush && forward > 0) || (!ppArea.canGrab && forward < 0) ? 0 : forward;
				
				if (!rotated)
					Rotate();

				// Example: pushDir -1, rootSpeed 2, forward 0.5 and a 0.02 s frame give a step of
				// 0.02 units along the platform's negative right axis.
				Vector3 step = PlayerDot.instance.platform.transform.right * pushDir * rootSpeed * forward * Time.deltaTime;

				if(ppArea.mechanism && !ppArea.mechanism.isGrabbed)
					ppArea.mechanism.isGrabbed = true;

				// An area without a mechanism always moves; a mechanism that reports isAtLimit
				// stops both the movement and the walk animation.
				if (!ppArea.mechanism || (ppArea.mechanism && !ppArea.mechanism.isAtLimit))
				{
					transform.Translate(step, Space.World);
					ppArea.Translate(step, Space.World);

					animator.SetFloat(PlayerDot.HashPara.forward, forward);
					// Inputs below 0.1 in magnitude keep the playback rate at 1 instead of nearly
					// freezing the animation.
					animator.speed = Mathf.Abs(forward) < 0.1f ? 1 : Mathf.Abs(forward);
				}
				else
				{
					animator.SetFloat(PlayerDot.HashPara.forward, 0);
					animator.speed = 1;
				}
			}
		}


		private void Rotate()
		{
			rotated = true;
			// pushDir is +1 when the area lies to the camera's right of the player and -1
			// otherwise; Mathf.Sign returns +1 for an exact tie.
			pushDir = Mathf.Sign(cam.InverseTransformPoint(ppArea.position).x - cam.InverseTransformPoint(transform.position).x);
			transform.rotation = Quaternion.LookRotation(cam.right*pushDir);
		}
		
		
		private void OnTriggerEnter(Collider c)
		{
			if (c.CompareTag("PushPull"))
			{
				PullPushArea p = c.GetComponent<PullPushArea>();
				// The first area entered becomes current, and later ones wait in entry order
				// without duplicates.
				if (!ppArea)
				{
					ppArea = p;
				}
				else if (p != ppArea && !nextArea.Contains(p))
				{
					nextArea.Add(p);
				}
			}
		}


	    private void OnTriggerExit(Collider c)
	    {
		    if (c.CompareTag("PushPull"))
		    {
			    PullPushArea p = c.GetComponent<PullPushArea>();
				if (p.Equals(ppArea))
			    {
					// The mechanism left behind is released, as OnDisable would release it.
					if (ppArea.mechanism)
						ppArea.mechanism.isGrabbed = false;
					// The queued area takes over, but rotated stays true, so the pushDir and
					// facing from the earlier area are kept.
					if (nextArea.Count > 0)
				    {
					    ppArea = nextArea[0];
					    nextArea.RemoveAt(0);
				    }
				    else
				    {
					    ppArea = null;
					    // Disabling runs OnDisable, which clears the animator flags and tells
					    // PlayerDot that pushing has ended.
					    enabled = false;
				    }
			    }
				else
					nextArea.Remove(p);
		    }
	    }
	}
