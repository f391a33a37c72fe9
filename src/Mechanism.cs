/*
 * A piece dragged between a start and end point that can slide back to its start when released.
 * While isGrabbed, FixedUpdate stops it at the end in camera-space x, sets isAtLimit, primes the
 * return delay and drives the drag sound. Once released it waits returnDelay, returns, disables
 * itself and restores its platforms. LateUpdate keeps those platforms active only while the piece
 * rests exactly on its start.
 */
using UnityEngine;

public class Mechanism : MechanismBase {

	public bool isGrabbed = true;
	public bool returnToStart = true;
	public bool limitDisplacement = true;
	public float returnSpeed = 1;
	public Transform endTransform;
	public float pauseAfterSeconds = 0.25f;

	// Kept in the parent's space, so the limits move with the module the piece is in.
	private Vector3 startLocal, endLocal;
	public Vector3 startPosition { get { return transform.parent.TransformPoint(startLocal); } set { startLocal = transform.parent.InverseTransformPoint(value); } }
	public Vector3 endPosition { get { return transform.parent.TransformPoint(endLocal); } set { endLocal = transform.parent.InverseTransformPoint(value); } }

	public bool isAtLimit = false;
	public bool hasPlatform = false;
	public float returnDelay = 0f;
	public MechanismSoundPlayer SoundPlayer;

	private Platform[] platforms = new Platform[0];
	private float currentReturnDelay = 0f;
	private MechanismBase[] bases;

	private float lastPosX;
	private float timeToPause;

	/// <summary>
	/// Creates the end marker when none exists and places it on the piece as a child, so start and
	/// end begin equal.
	/// </summary>
	public void GenerateEndPoint()
	{
		if (!endTransform)
		{
			endTransform = new GameObject("EndPoint").transform;
		}

		endTransform.parent = transform;
		endTransform.position = transform.position;
	}

	void OnEnable()
	{
		Transform cam = Camera.main.transform;
		lastPosX = cam.InverseTransformPoint(transform.position).x;
		timeToPause = 0f;

		// bases holds every MechanismBase on this object, this one included, so enabling one piece
		// enables its companions too.
		foreach (MechanismBase mb in bases)
		{
			mb.enabled = true;
		}
	}

	void OnDisable()
	{
		if (platforms.Length > 0)
		{
			foreach (Platform p in platforms)
			{
				p.SetActive(false);
			}
		}
	}

	private void Awake()
	{
		startPosition = transform.position;
		endPosition = endTransform.position;

		if (hasPlatform)
		{
			platforms = GetComponentsInChildren<Platform>();
		}
		
		bases = GetComponents<MechanismBase>();
	}
	
	/// <summary>
	/// Keeps the stored x values but takes y and z from the piece and its end marker; the -1 delay
	/// lets a later release return at once.
	/// </summary>
	public void SetInitialPositions()
	{
		Vector3 aux = startPosition;
		aux.y = transform.position.y;
		aux.z = transform.position.z;
		startPosition = aux;

		aux = endPosition;
		aux.y = endTransform.position.y;
		aux.z = endTransform.position.z;
		endPosition = aux;

		currentReturnDelay = -1;
		isAtLimit = false;
	}

	public void MuteTimerSound()
	{
		if (SoundPlayer)
		{
			SoundPlayer.MuteTimerSound();
		}
	}
	
	private void FixedUpdate()
	{
		if (!isGrabbed)
		{
			// DelayEnded is only evaluated when returnToStart is set; a returnDelay of 0.5 holds
			// the piece 0.5 s after release.
			if (returnToStart && DelayEnded() )
			{
				if (SoundPlayer)
				{
					SoundPlayer.PlayTimingSound();
				}

				transform.position = Vector3.MoveTowards(transform.position, startPosition, returnSpeed * Time.deltaTime);
				isAtLimit = false;

				if ((transform.position - startPosition).sqrMagnitude == 0)
				{
					transform.position = startPosition;
					this.enabled = false;
					// OnDisable turned the platforms off, but they stand while the piece rests at its
					// start.
					foreach (Platform p in platforms)
					{
						p.SetActive(true);
					}
					if (SoundPlayer)
						SoundPlayer.StopSound();
				}
			}

			if (currentReturnDelay > 0f)
			{
				if (SoundPlayer)
				{
					SoundPlayer.PlayTimingSound();
				}
			}
		}
		else if (limitDisplacement)
		{
			Transform referenceCamera = Camera.main.transform;

			float startPointPosition = referenceCamera.InverseTransformPoint(startPosition).x;
			float endPointPosition = referenceCamera.InverseTransformPoint(endPosition).x;
			float newPositionXFromCamera = referenceCamera.InverseTransformPoint(transform.position).x;

			// End right of start in camera-space x: stop the piece past it rightward; otherwise
			// stop it past it leftward.
			if (endPointPosition > startPointPosition)
			{
				//Right

				if (endPointPosition < newPositionXFromCamera)
				{
					transform.position = endPosition;
					isAtLimit = true;

					if (SoundPlayer)
						SoundPlayer.StopSound();
				}

			}
			else if(endPointPosition > newPositionXFromCamera)
			{
				//left
				transform.position = endPosition;
				isAtLimit = true;

				if (SoundPlayer)
					SoundPlayer.StopSound();
			}

			// Refilled on every grabbed step, so the countdown only runs after release.
			currentReturnDelay = returnDelay;

			 float movement = Mathf.Abs(newPositionXFromCamera - lastPosX);
			// A camera-space x change above 0.02 per step counts as dragging; the sound stops
			// after pauseAfterSeconds of less.
			if (movement > 0.02f)
			{
				timeToPause = 0;

				if (SoundPlayer)
				{
					SoundPlayer.PlayGrabbedSound();
				}
			}
			else
			{
				timeToPause += Time.deltaTime;

				if (timeToPause >= pauseAfterSeconds)
				{
					if (SoundPlayer)
					{
						SoundPlayer.StopSound();
					}
				}
			}
			
			lastPosX = newPositionXFromCamera;
		}

		// Puts the end marker back on the stored end, which matters when it is parented to the
		// moving piece as GenerateEndPoint makes it.
		endTransform.position = endPosition;
	}

	private void LateUpdate()
	{
		if (platforms.Length > 0)
		{
			if ((startPosition - transform.position).sqrMagnitude > 0)
			{
				foreach (Platform p in platforms)
				{
					p.SetActive(false);
				}
			}
			else
			{
				foreach (Platform p in platforms)
				{
					p.SetActive(true);
				}
			}
		}
	}

	private bool DelayEnded()
	{
		currentReturnDelay -= Time.deltaTime;

		return currentReturnDelay <= 0;
	}
}
