/*
 * Eases the camera rig onto this transform's position and rotation each time the component is
 * enabled. SetFollow records the starting distance and angle. Update turns the share already
 * covered into a curve input, so speed follows the curve from 0 at the start to 1 at arrival.
 */
using UnityEngine;

public class Follower : MonoBehaviour, IRespawn
{
	public AnimationCurve curve;
	public float rotSpeed = 5f;
	public float movSpeed = 5f;
	public bool resetOnDeath = false;
	public float setFolowDelay = 0f;
	public bool hasQueue = false;
	
	/// <summary>
	/// Set once both distance and angle are within 0.1; after that Update does nothing until the
	/// component is enabled again.
	/// </summary>
	private bool llego = false;
	private float baseDistance = 0f;
	private float baseRotation = 0f;
	
	private Transform cameraContainer;
	
	private void Awake()
	{
		cameraContainer = Camera.main.transform.parent;
		Respawn.AddToRespawnList(this, 10);
	}

	private void Update()
	{
		if (!llego)
		{
			float dist = (cameraContainer.position - transform.position).magnitude;
			float rotation = Quaternion.Angle(cameraContainer.rotation, transform.rotation);

			if (dist <= 0.1f && rotation <= 0.1f)
			{
				llego = true;
			}
			else
			{
				float curveIndex;
				float vel;

				if (dist > 0.1f)
				{
					// Distance 4 of a starting 10 gives curve input 0.6 and speed
					// curve(0.6)*movSpeed.
					curveIndex = 1f - dist / baseDistance;
					vel = curve.Evaluate(curveIndex) * movSpeed;
					cameraContainer.position = Vector3.MoveTowards(cameraContainer.position, transform.position, vel * Time.deltaTime);
				}

				if (rotation > 0.1f)
				{
					curveIndex = 1f - rotation / baseRotation;
					vel = curve.Evaluate(curveIndex) * rotSpeed;
					cameraContainer.rotation = Quaternion.RotateTowards(cameraContainer.rotation, transform.rotation, vel * Time.deltaTime);
				}
			}
		}
	}

	private void OnEnable()
	{
		SetFollow();
	}

	private void SetFollow()
	{
		llego = false;
		baseDistance = (cameraContainer.position - transform.position).magnitude;
		baseRotation = Quaternion.Angle(cameraContainer.rotation, transform.rotation);
	}

	public void OnRespawn()
	{
		if (resetOnDeath && gameObject.activeSelf)
		{
			cameraContainer.position = transform.position;
		}
	}
}
