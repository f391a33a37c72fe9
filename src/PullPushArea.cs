/*
 * Moves the parent object on request, blocking the move when the parent's rigidbody would sweep
 * into a solid non-player collider, and can roll it as it slides.
 */
using UnityEngine;

public class PullPushArea : MonoBehaviour {

	public bool rotate = false;
	public float rotationSpeed = 0f;
	public Vector3 axis;
	public bool canGrab = true;
	public bool canPush = true;
	[HideInInspector]
	public Mechanism mechanism;

	private Rigidbody rig;

	public Vector3 position
	{
		get
		{
			return transform.parent.position;
		}
	}

	void Awake()
	{
		mechanism = transform.GetComponentInParent<Mechanism>();
		rig = transform.GetComponentInParent<Rigidbody>();
	}

	public void Translate(Vector3 translation, Space space)
	{
		bool canPass = true;
		float d = 0;

		if (rig)
		{
			// Without a rigidbody the move always passes and d stays 0, so no rotation is applied.
			d = translation.magnitude;
			RaycastHit[] hits = rig.SweepTestAll(translation, d);

			foreach (RaycastHit hit in hits)
			{
				if (hit.collider.isTrigger)
					continue;
				if (hit.collider.gameObject.layer == Layers.Player)
					continue;
				canPass = false;
				break;
			}
		}

		if (canPass )
		{
			if (rotate)
			{
				float sign = -Mathf.Sign(Vector3.Dot(translation, transform.right));
				transform.parent.Rotate(axis, sign * d * rotationSpeed * Time.deltaTime, Space.World);
			}

			transform.parent.Translate(translation, space);

			// Enabling the mechanism lets it clamp the piece and run its return.
			if (mechanism)
			{
				mechanism.enabled = true;
			}
		}
	}
}
