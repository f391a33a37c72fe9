/*
 * Drives the camera rig, the main camera's parent, while the player is inside this trigger, and
 * can store the player's position as the respawn point. OnEnable records the gap between the rig
 * and the player-plus-offset spot. LateUpdate shrinks that gap by speed*deltaTime, places the rig,
 * and can turn it toward the player's platform.
 */
using UnityEngine;

public class FollowArea : MonoBehaviour, IRespawn {
	public bool cameraFollow;
	public bool savePlayerPosition;
	public bool followPlatformRotation;
	public bool lerp;
	public Vector3 offset = new Vector3(0f, 5f, -10f);
	public float speed = 10f;
	private Transform cam;
	private Vector3 position;
	private Vector3 lastOffset;

	private void Awake()
	{
		cam = Camera.main.transform.parent;
		Respawn.AddToRespawnList(this);
		// Starts off; only trigger entry enables it, and only when cameraFollow is set.
		enabled = false;
		lastOffset = offset;
	}

	private void OnEnable()
	{
		position = PlayerDot.instance.transform.position + cam.TransformDirection(offset) - cam.position;
	}

	private void Update()
	{
		// Re-measures the gap every frame when lerp is set, or once after the offset changes.
		if (lerp || (enabled && lastOffset != offset))
		{
			position = PlayerDot.instance.transform.position + cam.TransformDirection(offset) - cam.position;
			lastOffset = offset;
		}
	}

	private void LateUpdate()
	{
		Platform platform = PlayerDot.instance.platform;
		if (followPlatformRotation && platform)
		{
			cam.rotation = Quaternion.RotateTowards(cam.rotation, Quaternion.LookRotation(platform.transform.forward, Vector3.up), Time.deltaTime * speed);
		}
		position = Vector3.MoveTowards(position, Vector3.zero, Time.deltaTime * speed);

		cam.position = PlayerDot.instance.transform.position + cam.TransformDirection(offset) - position;
	}

	public void OnRespawn()
	{
		if (!enabled) return;
		cam.position = PlayerDot.instance.transform.position + offset;
	}

	void OnTriggerEnter(Collider c)
	{
		if (c.gameObject.layer == Layers.Player)
		{
			if (cameraFollow)
				enabled = true;

			if (savePlayerPosition)
			{
				Respawn.initialPosition = PlayerDot.instance.transform.position;
			}
		}
	}

	void OnTriggerExit(Collider c)
	{
		if (c.gameObject.layer == Layers.Player)
		{
			if (cameraFollow)
				enabled = false;
		}
	}
}
