/*
 * Resets a pushable rock to its original pose when it falls below repositionFall or, if
 * registered, on respawn. Its push collider is turned each frame to face along the camera rig's
 * forward. When activated, that collider is dropped 1000 units down and the player is told it left
 * it; restart puts it back.
 */
using UnityEngine;

public class Rock : MonoBehaviour, IActivable, IRespawn {
	public bool isRespawnable = false;
	public bool respawnAfterFall = true;
	public float repositionFall = -25;
	public bool isActivable = true;

	// Kept in the parent's space, so the place moves with the module it is in.
	private Vector3 originalLocal;
	private Vector3 originalPosition { get { return transform.parent.TransformPoint(originalLocal); } set { originalLocal = transform.parent.InverseTransformPoint(value); } }
	private Vector3 originalRotation;
	private Rigidbody rig;
	private Transform pushArea;
	private Vector3 pushPos;

	private void Awake()
	{
		originalPosition = transform.position;
		originalRotation = transform.eulerAngles;
		rig = GetComponent<Rigidbody>();
		// Requires a child named Push Collider, whose local position is read a few lines below.
		pushArea = transform.FindChild("Push Collider");
		if (isRespawnable)
		{
			Respawn.AddToRespawnList(this);
		}
		pushPos = pushArea.localPosition;
	}

	private void LateUpdate()
	{
		if (respawnAfterFall)
		{
			if (transform.position.y < repositionFall)
			{
				transform.position = originalPosition;
				transform.eulerAngles = originalRotation;
				rig.velocity = Vector3.zero;
				rig.angularVelocity = Vector3.zero;
			}
		}

		pushArea.forward = Camera.main.transform.parent.forward;
	}

	public void OnRespawn()
	{
		transform.position = originalPosition;
		transform.eulerAngles = originalRotation;
		pushArea.localPosition = pushPos;
	}

	public void OnActivatorEnter()
	{
		if (!isActivable) return;
		pushPos = pushArea.localPosition;
		pushArea.position += Vector3.down * 1000;

		// Calls the player's OnTriggerExit handler with the push collider, if it has one.
		PlayerDot.instance.SendMessage("OnTriggerExit", pushArea.GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
	}

	public void OnActivatorRestart()
	{
		if (!isActivable) return;
		pushArea.localPosition = pushPos;
	}
}
