/*
 * Moves an object from its start to a target and back in a timed loop, opening a gate animation or
 * particles just before each outward move and closing it on return. FixedUpdate counts down a
 * delay, then moves at a fixed speed and, on arrival, snaps into place and sets up the next leg,
 * its delay and speed. An activator toggles the component on or off, and a restart puts back its
 * first enabled state and starting values.
 */
using UnityEngine;

public class Trap : MonoBehaviour, IActivable
{
	public Transform target;
	public float moveSpeed;
	public float returnSpeed;
	public float startDelay;
	public float deactivatedTime;
	public float activatedTime;
	public bool returnInstantly;
	public bool disableAtEnd;

	// Animations
	public Animator animGate;
	[Tooltip("Numero uno, numero dos; Abrir, cerrar.")]
	public string[] animName;
	private int[] animInt;

	// Particles
	public ParticleSystem particles;

	// Open or closed
	private bool opened;

	public AudioClip OpenGroundClip;
	public AudioClip CloseGroundClip;

	// Hide these
	// Kept in the parent's space, so the trap's places move with the module it is in.
	private Vector3 initialLocal, targetLocal;
	private Vector3 initialPosition { get { return transform.parent ? transform.parent.TransformPoint(initialLocal) : initialLocal; } set { initialLocal = transform.parent ? transform.parent.InverseTransformPoint(value) : value; } }
	private Vector3 currentTarget { get { return transform.parent ? transform.parent.TransformPoint(targetLocal) : targetLocal; } set { targetLocal = transform.parent ? transform.parent.InverseTransformPoint(value) : value; } }
	private float currentSpeed;
	private float currentDelay;
	/// <summary>
	/// True while the trap is at the target or returning from it.
	/// </summary>
	private bool activated;
	private bool initialEnabledValue;
	private AudioSource source;
	
	private void Awake()
	{
		source = GetComponent<AudioSource>();
		animInt = new int[animName.Length];
		for(int i=0;i<animName.Length;i++)
		{
			animInt[i] = Animator.StringToHash(animName[i]);
		}
		initialPosition = transform.position;
		initialEnabledValue = enabled;
		InitialValues();
	}

	private void InitialValues()
	{
		transform.position = initialPosition;
		// The target is read once here and again after each return home, so a moving target is
		// followed only once per cycle.
		currentTarget = target.position;
		currentDelay = startDelay;
		currentSpeed = moveSpeed;
		activated = false;
		opened = false;
	}

	private void FixedUpdate()
	{
		currentDelay -= Time.deltaTime;
		if(currentDelay > 0f)
		{
			// Opens in the last 0.5 s of a wait before moving out; with startDelay 2 that is 1.5 s
			// in, and a delay under 0.5 s opens on the first step.
			if(!opened && !activated && currentDelay < 0.5f) // This "!activated" its a little bit hacky.
			{
				opened = true;
				if(source)
				{
					source.Stop();
					source.PlayOneShot(OpenGroundClip);
				}
				if(animGate) animGate.Play(animInt[0]);
				else if(particles) particles.enableEmission = true;
			}
			return;
		}
		float dist = (transform.position - currentTarget).magnitude;
		float frameMovement = currentSpeed * Time.deltaTime;
		// Arrival is when the rest of the way is shorter than one step; at speed 4 and a 0.02 s
		// step that is 0.08 units.
		if(dist < frameMovement)
		{
			if(disableAtEnd)
			{
				enabled = false;
			}
			else if(returnInstantly)
			{
				// Snaps home, closes and waits. The target and phase are unchanged, so the next
				// cycle opens and heads out again.
				transform.position = initialPosition;
				currentDelay = deactivatedTime;
				if(animGate) animGate.Play(animInt[1]);
				else if(particles) particles.enableEmission = false;
				opened = false;
				if(source)
				{
					source.Stop();
					source.PlayOneShot(CloseGroundClip);
				}
			}
			else
			{
				transform.position = currentTarget;
				if(activated)
				{
					currentTarget = target.position;
					currentDelay = deactivatedTime;
					currentSpeed = moveSpeed;
					if(animGate) animGate.Play(animInt[1]);
					else if(particles) particles.enableEmission = false;
					opened = false;
					if(source)
					{
						source.Stop();
						source.PlayOneShot(CloseGroundClip);
					}
				}
				else
				{
					// First arrival at the target: wait activatedTime, then head home at
					// returnSpeed.
					currentTarget = initialPosition;
					currentDelay = activatedTime;
					currentSpeed = returnSpeed;
				}
				activated = !activated;
			}
		}
		else
		{
			transform.position = Vector3.MoveTowards(transform.position, currentTarget, frameMovement);
		}
	}

	public void OnActivatorEnter()
	{
		// Each activator entry flips the trap between running and stopped.
		enabled = !enabled;
	}

	public void OnActivatorRestart()
	{
		enabled = initialEnabledValue;
		if(source)
			source.Stop();
		InitialValues();
	}
}
