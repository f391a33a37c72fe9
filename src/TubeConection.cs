/*
 * Keeps steam, a collider, a looped vapour sound and tube animators on until the two tube ends
 * line up on screen, and off while they stay lined up. Each frame CheckConnection updates the
 * state and CheckEmision applies it only when it changes.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class TubeConection : MonoBehaviour
{
	public Transform point1;
	public Transform point2;
	public float connectDistance = 2f;
	public float disconnectDistance = 4f;

	public Collider killCollider;

	public ParticleSystem particle;
	private ParticleSystem.EmissionModule em;

	public AudioClip VaporClip;
	private AudioSource source;

	public Animator[] tubesAnimations;

	private Camera cam;

	private bool connected;
	
	private void Awake()
	{
		em = particle.emission;
		em.enabled = true;
		source = GetComponent<AudioSource>();
		source.loop = true;
		source.clip = VaporClip;
		// The tube starts disconnected, steaming, so its vapour sounds from the start.
		source.Play();
		cam = Camera.main;
	}

	private void Update()
	{
		CheckConnection();
		CheckEmision();
	}

	private void CheckConnection()
	{
		Vector3 screenPoint1 = cam.WorldToScreenPoint(point1.position);
		// Projecting point1 back to point2's camera depth compares the ends as seen from the
		// camera; Vector2.Distance then uses only x and y.
		screenPoint1.z = cam.transform.InverseTransformPoint(point2.position).z;
		Vector3 screenToWorld = cam.ScreenToWorldPoint(screenPoint1);
		float distance = Vector2.Distance(screenToWorld, point2.position);

		// Connect within connectDistance, disconnect beyond disconnectDistance: with 2 and 4, a
		// distance of 3 keeps whichever state is current.
		if((!connected && distance > connectDistance) || (connected && distance > disconnectDistance))
		{
			connected = false;
		}
		else
		{
			connected = true;
		}
	}

	private void CheckEmision()
	{
		if(connected)
		{
			// em.enabled is read back as the last applied state.
			if(em.enabled)
			{
				em.enabled = false;
				killCollider.enabled = false;
				source.Stop();
				foreach(Animator anim in tubesAnimations) { anim.enabled = false; }
			}
		}
		else
		{
			if(!em.enabled)
			{
				em.enabled = true;
				killCollider.enabled = true;
				source.Play();
				foreach(Animator anim in tubesAnimations) { anim.enabled = true; }
			}
		}
	}
}
