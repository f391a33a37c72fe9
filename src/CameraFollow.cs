/*
 * Eases the follower toward this object plus its rotated offset, snapping it there on respawn.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour, IRespawn {
	public Transform follower;
	public Vector3 offset = new Vector3(0f, 5f, -10f);
	public float speed = 10f;

	private void Awake()
	{
		Respawn.AddToRespawnList(this);
	}

	private void LateUpdate()
	{
		Vector3 followDistance = transform.position + follower.TransformDirection(offset) - follower.position;
		// The gap closes by at most speed*deltaTime each frame: gap 3, speed 10, deltaTime 0.1
		// leaves 2.
		Vector3 addedDistance = Vector3.MoveTowards(followDistance, Vector3.zero, Time.deltaTime * speed);
		follower.position = transform.position + follower.TransformDirection(offset) - addedDistance;
	}

	public void OnRespawn()
	{
		if (!enabled) return;
		follower.position = transform.position + follower.TransformDirection(offset);
	}
}
