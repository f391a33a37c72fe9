/*
 * When the player has passed the left or right marker in camera-space x, casts from the opposite
 * marker, away from the passed one, for one player diameter. On a non-trigger hit on the mask it
 * places itself one radius beyond that marker and one radius down; otherwise it returns to its
 * original local position. While the player is between the markers it stays put.
 */
using UnityEngine;

public class PreventInfinityFalling : MonoBehaviour {

	private const float playerDiameter = 1.2f;

	private Transform cam;
	private Transform player;
	private float playerRadious = 0.6f;
	private Vector3 originalPosition;
	public LayerMask mask;

	public Transform left;
	public Transform right;

	void Start ()
	{
		cam = Camera.main.transform;
		player = PlayerDot.instance.transform;
		originalPosition = transform.localPosition;
		Transform parent = transform.parent;
		// Detaching first makes the scale a world size of playerDiameter, and reparenting keeps
		// that world scale.
		transform.parent = null;
		transform.localScale = Vector3.one * playerDiameter;
		transform.parent = parent;
	}

	void LateUpdate()
	{
		float playerPosition = cam.InverseTransformPoint(player.position).x;
		float leftPosition = cam.InverseTransformPoint(left.position).x;
		float rightPosition = cam.InverseTransformPoint(right.position).x;

		if (playerPosition < leftPosition)
		{
			Vector3 dir = (right.position - left.position).normalized;
			RaycastHit[] hits = Physics.RaycastAll(right.position, dir, playerDiameter, mask);

			foreach (RaycastHit hit in hits)
			{
				// Trigger hits are skipped; the first solid one decides the placement.
				if (hit.collider.isTrigger)
					continue;
				else
				{
					transform.position = right.position + dir * playerRadious - Vector3.up * playerRadious;
					return;
				}
			}

			transform.localPosition = originalPosition;
		}
		else if (playerPosition > rightPosition)
		{
			Vector3 dir = (left.position - right.position).normalized;
			RaycastHit[] hits = Physics.RaycastAll(left.position, dir, playerDiameter, mask);

			foreach (RaycastHit hit  in hits)
			{
				if (hit.collider.isTrigger)
					continue;
				else
				{
					transform.position = left.position + dir * playerRadious - Vector3.up * playerRadious;
					return;
				}
			}

			transform.localPosition = originalPosition;
		}

		return;
	}
}
