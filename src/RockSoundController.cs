/*
 * Loops a dragging clip while the rock slides sideways, and plays a falling clip when it lands on
 * ground.
 */
using UnityEngine;

public class RockSoundController : MonoBehaviour {

	[Range(0, 0.25f)]
	public float pauseAfterSeconds = 0.25f;
	public AudioClip draggingClip;
	public AudioClip fallingClip;
	
	private enum SoundState { PLAYING, STOPED }
	private Vector3 lastPosition;
	private AudioSource source;
	private SoundState currentState;
	private float pauseTimer;
	private Rigidbody rigid;
	private Vector3 lastVelocity;

	void Awake ()
	{
		lastPosition = transform.position;
		source = GetComponent<AudioSource>();
		// currentState starts as PLAYING, the enum's first value, so this call does pause the
		// source.
		setState(SoundState.STOPED);
		rigid = GetComponent<Rigidbody>();
		lastVelocity = rigid.velocity;
	}

	void LateUpdate()
	{
		if (rigid)
		{
			// Kept from the frame before, so a collision still sees the downward speed before
			// impact.
			lastVelocity = rigid.velocity;
		}

		float d = (transform.position.x - lastPosition.x);

		// More than 0.01 units of x per frame, while not falling faster than 0.5, counts as
		// dragging.
		if (Mathf.Abs(d) > 0.01 && rigid.velocity.y >= -0.5f)
		{
			setState(SoundState.PLAYING);
		}
		else
		{
			pauseTimer += Time.deltaTime;
			if (pauseTimer >= pauseAfterSeconds)
			{
				setState(SoundState.STOPED);
			}
		}

		lastPosition = transform.position;
	}

	private void setState(SoundState newState)
	{
		// Repeated states are ignored.
		if (currentState != newState)
		{
			if (newState == SoundState.PLAYING)
			{
				pauseTimer = 0f;
				source.loop = true;
				source.clip = draggingClip;
				source.Play();
			}
			else
			{
				source.Pause();
			}

			currentState = newState;
		}
	}

	public void OnCollisionEnter(Collision c)
	{
		if (lastVelocity.y < -0.5f && c.gameObject.layer == Layers.Ground)
		{
			source.loop = false;
			source.clip = fallingClip;
			source.Play();
		}
	}
}
